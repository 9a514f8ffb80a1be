/*
 * On scene start, shows this run's enemy hit count from GameManager, saves it as the best if
 * higher, and adds it to a saved running total.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitEnemyScore : MonoBehaviour
{
    public Text nowScore;
    public Text BestScore;
    public Text totalScore;

    // Start is called before the first frame update
    void Start()
    {
        nowScore.text = GameManager.hit_Enemy.ToString();
        Best();
        Total();
    }

    void Best()
    {
        if(!PlayerPrefs.HasKey("Enemy_Best"))
        {
            PlayerPrefs.SetInt("Enemy_Best", 0);
        }
        // The best is checked against the parsed label text, so Start must set nowScore before
        // calling Best.
        if (PlayerPrefs.GetInt("Enemy_Best") < int.Parse(nowScore.text))
        {
            PlayerPrefs.SetInt("Enemy_Best", int.Parse(nowScore.text));
        }
        BestScore.text = PlayerPrefs.GetInt("Enemy_Best").ToString();
    }

    void Total()
    {
        if(!PlayerPrefs.HasKey("Enemy_Total"))
        {
            PlayerPrefs.SetInt("Enemy_Total", 0);
        }
        // Each Start call adds this run again: a stored total of 10 plus 3 hits saves 13.
        PlayerPrefs.SetInt("Enemy_Total", PlayerPrefs.GetInt("Enemy_Total") + GameManager.hit_Enemy);
        totalScore.text = PlayerPrefs.GetInt("Enemy_Total").ToString();
    }
}
