/*
 * Each physics step moves this object in x and y toward PlayerMove.me at speed units per second,
 * keeping its own z.
 */
using UnityEngine;

public class MoveMap : MonoBehaviour {

    public float z = -1;
    public float speed = 1f;
    // Use this for initialization
    void Start () {
		
	}

	void FixedUpdate () {

        Vector3 step = (PlayerMove.me.transform.position - transform.position).normalized * Time.deltaTime * speed;
        
        transform.position = transform.position + new Vector3(step.x, step.y, 0);
    }    
    
}
