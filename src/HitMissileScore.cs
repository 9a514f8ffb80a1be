/*
 * Does the same as the enemy score screen for missile hits, using separate saved best and total
 * keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitMissileScore : MonoBehaviour
{
    public Text nowScore;
    public Text BestScore;
    public Text totalScore;

    // Start is called before the first frame update
    void Start()
    {
        nowScore.text = GameManager.hit_Missile.ToString();
        Best();
        Total();
    }

    void Best()
    {
        if(!PlayerPrefs.HasKey("MHit_Best"))
        {
            PlayerPrefs.SetInt("MHit_Best", 0);
        }
        // Reads the count back from nowScore, so Best works only after Start has filled that
        // label.
        if (PlayerPrefs.GetInt("MHit_Best") < int.Parse(nowScore.text))
        {
            PlayerPrefs.SetInt("MHit_Best", int.Parse(nowScore.text));
        }
        BestScore.text = PlayerPrefs.GetInt("MHit_Best").ToString();
    }

    void Total()
    {
        if(!PlayerPrefs.HasKey("MHit_Total"))
        {
            PlayerPrefs.SetInt("MHit_Total", 0);
        }
        // The sum is saved before display, so a stored 5 plus 2 missile hits shows and keeps 7.
        PlayerPrefs.SetInt("MHit_Total", PlayerPrefs.GetInt("MHit_Total") + GameManager.hit_Missile);
        totalScore.text = PlayerPrefs.GetInt("MHit_Total").ToString();
    }
}
