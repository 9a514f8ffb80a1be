/*
 * Shows the time survived this round and updates the stored best and cumulative times. Start fills
 * nowScore from GameManager.life_time, then calls Best and Total. Best keeps "Life_Best" as the
 * larger of the stored value and the displayed two-decimal time, and reports the time to the
 * Social leaderboard in hundredths. Total adds this round to "Life_Total".
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeTimeScore : MonoBehaviour {

    public Text nowScore;
    public Text BestScore;
    public Text totalScore;
    
    // Use this for initialization
    void Start () {
        if (GameManager.Instance != null)
        {
            nowScore.text = GameManager.life_time.ToString("N2");
        }
        Best();
        Total();
    }

    void Best()
    {
        if (!PlayerPrefs.HasKey("Life_Best"))
        {
            // The first game's time is the first best.
            PlayerPrefs.SetFloat("Life_Best", GameManager.life_time);
        }
        else
        {
            // Compares against the parsed N2 text, so the stored best is rounded; for example,
            // 12.345 is shown and stored as 12.35.
            if (PlayerPrefs.GetFloat("Life_Best") < float.Parse(nowScore.text))
            {
                PlayerPrefs.SetFloat("Life_Best", float.Parse(nowScore.text));
            }
        }

        // GPGS
        try
        {
            // The score is sent in hundredths: 12.345 × 100 = 1234.5, which truncates to 1234.
            if (Social.localUser != null && Social.localUser.authenticated)
                Social.ReportScore((long)(GameManager.life_time * 100), "YOUR_LEADERBOARD_ID", success => { return; });
        }
        catch (System.Exception)
        {
            Debug.Log("GPGS Score Report Error");
        }
        BestScore.text = PlayerPrefs.GetFloat("Life_Best").ToString("N2");
    }

    void Total()
    {
        if (!PlayerPrefs.HasKey("Life_Total"))
        {
            PlayerPrefs.SetFloat("Life_Total", 0);
        }
        // Adds the round to the total each time Start runs.
        PlayerPrefs.SetFloat("Life_Total", PlayerPrefs.GetFloat("Life_Total") + GameManager.life_time);
        totalScore.text = PlayerPrefs.GetFloat("Life_Total").ToString("N2");
    }
}
