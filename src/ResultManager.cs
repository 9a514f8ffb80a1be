/*
 * Builds the Result scene. Start copies this round's stats from GameManager and shows them. It
 * then updates the best and total records in PlayerPrefs for time, enemies and missile hits, and
 * derives a rank grade from the lifetime missile total, stored as "ClassGrade". The best keys are
 * usually present already, because PlayerMove writes them during play. The class-panel button
 * fades in an overlay, slides the panels in, places the grade pointer and scrolls the list to the
 * grade. The close button reverses the slide and fade and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Firebase.Analytics;

public class ResultManager : MonoBehaviour {

    public Text time_now;
    public Text time_best;
    public Text time_total;

    public Text enemy_now;
    public Text enemy_best;
    public Text enemy_total;

    public Text missile_now;
    public Text missile_best;
    public Text missile_total;

    private float now_time;
    private int now_enemy;
    private int now_missile;

    public Image fade_class;
    public Transform panel_class;
    public Transform panel_zero;

    public Transform btn_close_class_panel;

    public Transform class_match_pointer;
    public Transform zero_content;

    /// <summary>
    /// Ascending thresholds whose gaps grow by 10 each step (20, 30, 40 and so on); with 18 entries
    /// the grade ranges from 0 to 18.
    /// </summary>
    public int[] grade_point = { 10, 30, 60, 100, 150, 210, 280, 360, 450, 550, 660, 780, 910, 1050, 1200, 1360, 1530, 1710 };

    // Use this for initialization
    IEnumerator Start()
    {
        now_time = GameManager.life_time;
        now_enemy = GameManager.hit_Enemy;
        now_missile = GameManager.hit_Missile;

        time_now.text = GameManager.life_time.ToString("N2");
        enemy_now.text = GameManager.hit_Enemy.ToString();
        missile_now.text = GameManager.hit_Missile.ToString();

        TimeBest();
        TimeTotal();

        EnemyBest();
        EnemyTotal();

        MissileBest();
        MissileTotal();

        // The rank grade is how many grade_point thresholds the missile total has reached.
        int nClassGrade = 0;
        // Runs after MissileTotal so that it reads the updated total. For example, a total of 65
        // passes 10, 30 and 60, giving grade 3.
        while (nClassGrade < grade_point.Length && PlayerPrefs.GetInt("MHit_Total") >= grade_point[nClassGrade])
        {
            nClassGrade++;
        }
        PlayerPrefs.SetInt("ClassGrade", nClassGrade);

        yield return null;
    }

    void TimeBest()
    {
        if (!PlayerPrefs.HasKey("Life_Best"))
        {
            PlayerPrefs.SetFloat("Life_Best", float.Parse(time_now.text));
        }
        else
        {
            // Compares against the parsed two-decimal text, so the stored best is the rounded
            // value.
            if (PlayerPrefs.GetFloat("Life_Best") < float.Parse(time_now.text))
            {
                PlayerPrefs.SetFloat("Life_Best", float.Parse(time_now.text));
            }
        }

        // GPGS
        try
        {
            if (Social.localUser != null && Social.localUser.authenticated)
                Social.ReportScore((long)(GameManager.life_time * 100), "YOUR_LEADERBOARD_ID", success => { return; });
        }
        catch (System.Exception)
        {
            Debug.Log("GPGS Score Report Error");
        }

        time_best.text = PlayerPrefs.GetFloat("Life_Best").ToString("N2");
    }

    void TimeTotal()
    {
        if (!PlayerPrefs.HasKey("Life_Total"))
        {
            PlayerPrefs.SetFloat("Life_Total", 0);
        }
        // Adds this round to the running total each time the scene's Start runs.
        PlayerPrefs.SetFloat("Life_Total", PlayerPrefs.GetFloat("Life_Total") + GameManager.life_time);
        time_total.text = PlayerPrefs.GetFloat("Life_Total").ToString("N2");
    }

    void EnemyBest()
    {
        if (!PlayerPrefs.HasKey("Enemy_Best"))
        {
            PlayerPrefs.SetInt("Enemy_Best", int.Parse(enemy_now.text));
        }
        else
        {
            if (PlayerPrefs.GetInt("Enemy_Best") < int.Parse(enemy_now.text))
            {
                PlayerPrefs.SetInt("Enemy_Best", int.Parse(enemy_now.text));
            }
        }
        enemy_best.text = PlayerPrefs.GetInt("Enemy_Best").ToString();
    }

    void EnemyTotal()
    {
        if (!PlayerPrefs.HasKey("Enemy_Total"))
        {
            PlayerPrefs.SetInt("Enemy_Total", 0);
        }
        // The enemy and missile totals accumulate in the same way as the time total.
        PlayerPrefs.SetInt("Enemy_Total", PlayerPrefs.GetInt("Enemy_Total") + GameManager.hit_Enemy);
        enemy_total.text = PlayerPrefs.GetInt("Enemy_Total").ToString();
    }

    void MissileBest()
    {
        if (!PlayerPrefs.HasKey("MHit_Best"))
        {
            PlayerPrefs.SetInt("MHit_Best", int.Parse(missile_now.text));
        }
        else
        {
            if (PlayerPrefs.GetInt("MHit_Best") < int.Parse(missile_now.text))
            {
                PlayerPrefs.SetInt("MHit_Best", int.Parse(missile_now.text));
            }
        }
        missile_best.text = PlayerPrefs.GetInt("MHit_Best").ToString();
    }

    void MissileTotal()
    {
        if (!PlayerPrefs.HasKey("MHit_Total"))
        {
            PlayerPrefs.SetInt("MHit_Total", 0);
        }
        PlayerPrefs.SetInt("MHit_Total", PlayerPrefs.GetInt("MHit_Total") + GameManager.hit_Missile);
        missile_total.text = PlayerPrefs.GetInt("MHit_Total").ToString();
    }

    public void onClick_ClassPanel()
    {
        FirebaseAnalytics.LogEvent("result_btn_class");
        StartCoroutine(_onClick_ClassPanel());
    }

    /// <summary>
    /// Panels are parked first: the zero panel off-screen at x 1000 and the class panel at 0. The
    /// overlay fades toward alpha 0.855 at 20 per second, taking about 0.05 s, before anything
    /// slides.
    /// </summary>
    public IEnumerator _onClick_ClassPanel()
    {
        panel_zero.localPosition        = new Vector3(1000, 0f, 0f);
        btn_close_class_panel.localPosition = new Vector3(500, 0f, 0f);
        panel_class.localPosition       = new Vector3(0, 0f, 0f);

        if (!panel_class.gameObject.activeSelf)
        {
            panel_class.gameObject.SetActive(true);
            fade_class.color = new Color(0, 0, 0, 0);
        }
        float count = 0;
        while (count < 1)   // fade in
        {
            yield return null;
            count += Time.deltaTime * 20;
            fade_class.color = new Color(0, 0, 0, count * 0.855f);
        }

        // The list is reset far below, so each open starts scrolling from the same place.
        zero_content.transform.localPosition = new Vector3(-20, -5000, 0);
        StartCoroutine(move_left());

        count = 0;
        while (count < 1)
        {
            yield return null;
            count += Time.deltaTime * 20;
            panel_zero.localPosition = new Vector3(1000 - 1000 * count, 0f, 0f);
        }
        panel_zero.localPosition = new Vector3(0, 0f, 0f);

        int nClassGrade = PlayerPrefs.GetInt("ClassGrade", 0);
        // The pointer's y is 680 − 80 × grade; for example, grade 3 gives 440.
        class_match_pointer.transform.localPosition = new Vector3(0f, 680f - nClassGrade * 80, 0f);


        // Pauses so that the slide and button animation finish before the list scrolls.
        yield return new WaitForSeconds(0.9f);
        StartCoroutine(moveToMatchClassGrade(nClassGrade));
    }

    /// <summary>
    /// Takes nClassGrade steps of 80 units, each after 1/(grade × 5) s, so the scroll lasts about
    /// 0.2 s for any grade. At grade 0 the loop does not run, so the division is never made.
    /// </summary>
    public IEnumerator moveToMatchClassGrade(int nClassGrade)
    {
        for (int i = 0; i < nClassGrade; i++)
        {
            yield return new WaitForSeconds(1f / (nClassGrade * 5f));
            zero_content.transform.localPosition = zero_content.transform.localPosition + new Vector3(0f, 80f, 0f);
        }
    }
    /// <summary>
    /// Waits one frame, then slides the close button from x 710 toward 210 over about 0.1 s and
    /// settles it at 213.
    /// </summary>
    public IEnumerator move_left()
    {
        yield return null;
        float count = 0;
        while (count < 1)
        {
            yield return null;
            count += Time.deltaTime * 10;
            btn_close_class_panel.localPosition = new Vector3(710 - 500 * count, -415f, 0f);
        }
        btn_close_class_panel.localPosition = new Vector3(213f, -415f, 0f);
    }

    public void onClick_Close_ClassPanel()
    {
        StartCoroutine(_onClick_Close_ClassPanel());
    }


    /// <summary>
    /// Slides the zero panel from 0 to −1000 over about 0.05 s, then fades the overlay from 0.855
    /// to 0 over about 0.1 s, then hides the class panel.
    /// </summary>
    public IEnumerator _onClick_Close_ClassPanel()
    {
        float count = 0;
        while (count < 1)
        {
            yield return null;
            count += Time.deltaTime * 20;
            panel_zero.localPosition = new Vector3(-1000*count, 0f, 0f);
        }
        panel_zero.localPosition = new Vector3(-1000, 0f, 0f);

        yield return null;
        count = 0;
        while (count < 1)   // fade out
        {
            yield return null;
            count += Time.deltaTime * 10;
            fade_class.color = new Color(0, 0, 0, (1 - count) * 0.855f);
        }
        fade_class.color = new Color(0, 0, 0, 0);

        if (panel_class.gameObject.activeSelf)
        {
            panel_class.gameObject.SetActive(false);
        }
    }
}
