/*
 * get returns sin(π/2·per): 0 gives 0, 1 gives 1, 2 gives 0, 3 gives −1.
 */
using UnityEngine;

public class xMath : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public static float get(float per)
    {
        return Mathf.Sin(0.5f * Mathf.PI * per);
    }
}
