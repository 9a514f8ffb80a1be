/*
 * PressPause toggles the game between frozen (timeScale 0) and normal speed (timeScale 1), using
 * pause to remember which.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    private bool pause;
    // Use this for initialization
    void Start()
    {
        pause = false;
    }

    public void PressPause()
    {
        if (pause == false)
        {
            Time.timeScale = 0;
            pause = true;
        }
        else if (pause == true)
        {
            Time.timeScale = 1;
            pause = false;
        }
    }
}
