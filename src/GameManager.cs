using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the run's counters and the input flags, fades the game scene in and offers one continue per run.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static float life_time;
    public static int hit_Enemy;
    public static int hit_Missile;
    public static bool isDead;
    public static bool bContinue;

    public bool leftPress;
    public bool rightPress;
    public bool isEMP;
    public bool isAutoEMP;
    public int enemy_cnt;
    public int enemy_missile_cnt;

    public Image fade;
    public GameObject continue_panel;
    private bool continue_used;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Fades from black to clear over about a second.
    /// </summary>
    public IEnumerator fade_in()
    {
        float count = 0;
        while (count < 1)
        {
            fade.color = new Color(0f, 0f, 0f, 1 - count);
            yield return null;
            count += Time.deltaTime;
        }
        fade.color = new Color(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// Shows the continue panel the first time in a run and waits for the answer; after that bContinue stays
    /// false, so the run ends.
    /// </summary>
    public IEnumerator _check_and_show_continue_ui()
    {
        bContinue = false;
        if (continue_used)
        {
            yield break;
        }
        continue_used = true;
        continue_panel.SetActive(true);
        while (continue_panel.activeSelf)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The continue panel's buttons: yes plays on with the jet alive again, no goes on to the result.
    /// </summary>
    public void onClick_Continue(bool yes)
    {
        bContinue = yes;
        if (yes)
        {
            isDead = false;
        }
        continue_panel.SetActive(false);
    }
}
