/*
 * Controls the player ship, and acts through the static me as the shared reference that the turn
 * buttons, sounds and camera shake use. The Start coroutine sets up EMP charges, silent looping
 * proximity sounds and score texts, then slides the ship image into place over about 2 s. Update
 * blinks the jet, earns and spends EMP charges, times auto-EMP, and, while alive, adds to
 * life_time, writes best records, moves forward and sets proximity volumes. A hit from an enemy
 * missile while bRealCrash is set either starts Die or, under auto-EMP, uses up a charge. Die
 * hands off to GameManager's continue UI, and if there is no continue it fades out and loads the
 * Result scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMove : MonoBehaviour
{
    public SpriteRenderer img_jet;

    public Transform _camera;
    public GameObject base_explosion;

    private float curve_speed = 10f;
    public float angle;

    /// <summary>
    /// Banking frames indexed 0 to 2 (neutral, slight, full); LeftButton copies one of them into
    /// spr.
    /// </summary>
    public SpriteRenderer[] r;
    public SpriteRenderer spr;

    /// <summary>
    /// Assigned at the start of Start, so Shake and the other scripts that use it need Start to
    /// have run first.
    /// </summary>
    public static PlayerMove me;
    public SpriteRenderer radar_base;
    public SpriteRenderer radar_inner;
    public SpriteRenderer radar_range;
    
    public GameObject pointer_e_base;
    public GameObject pointer_m_base;
    public GameObject player_img;
    private Animator player_anim;

    public Text lifeScore;
    public Text enemyScore;
    public Text missileScore;

    public static int MAX_ECOUNT = 32;
    public static int MAX_MCOUNT = 5;
    
    public GameObject eff_EMP;
    /// <summary>
    /// Seconds of auto-EMP so far; after it passes 180 it resets and auto-EMP turns off.
    /// </summary>
    private float autoCNT;
    /// <summary>
    /// emp_cnt is the number of charges used, emp_max the number earned so far, and emp_next_hit
    /// the missile-hit total that earns the next charge.
    /// </summary>
    private int emp_cnt;
    private int emp_max;
    private int emp_next_hit;

    /// <summary>
    /// Charge icons; CheckEMP shows the first emp_max − emp_cnt of them.
    /// </summary>
    public SpriteRenderer[] elist;
    [HideInInspector]
    public int scr_cnt;
    [HideInInspector]
    public float time_cnt;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    private bool isCrash;

    [HideInInspector]
    public List<GameObject> target_enemy;

    public AudioSource missile_e;
    public AudioSource enemy_s;

    private float curve_max;
    private float curve_pow;

    private string result;

    /// <summary>
    /// Alternates between white and fully transparent on every call, so the jet flickers once per
    /// frame.
    /// </summary>
    public void eff_jet_engine()
    {
        if (img_jet.color == Color.white)
        {
            img_jet.color = new Color(0, 0, 0, 0);
        }
        else
        {
            img_jet.color = Color.white;
        }
    }
    /// <summary>
    /// Runs the coroutine on me, so this works only after a PlayerMove has started.
    /// </summary>
    public static void Shake()
    {
        me.StartCoroutine(me._Shake());
    }
    public bool bRealCrash = false;
    /// <summary>
    /// count rises by 30 per second, so the shake lasts about 0.2 s. xMath.get(count) =
    /// sin(π/2·count) swings once every 4 units, and the amplitude steps down from 0.2 to 0.12 to
    /// 0.08. Because count is tested before it is increased, the last frame can land at 6 or above
    /// and use the 0.04 band.
    /// </summary>
    public IEnumerator _Shake()
    {
        Transform c = me._camera;

        float count = 0;
        while (count < 6)
        {
            yield return null;
            count += Time.deltaTime * 30f;
            if (count < 2)
                c.transform.localPosition = new Vector3(0, xMath.get(count) * 0.2f, -10);
            else if (count < 4)
                c.transform.localPosition = new Vector3(0, xMath.get(count) * 0.12f, -10);
            else if (count < 6)
                c.transform.localPosition = new Vector3(0, xMath.get(count) * 0.08f, -10);
            else if (count < 8)
                c.transform.localPosition = new Vector3(0, xMath.get(count) * 0.04f, -10);
        }
    }
    /// <summary>
    /// Five explosions, 0.2 s apart. Each is spawned at the ship and then unparented so that it
    /// stays where it was spawned while the ship moves on.
    /// </summary>
    public IEnumerator showDieExplosion()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.2f);
            GameObject aniExp = Instantiate(base_explosion, transform);
            aniExp.transform.parent = null;
            aniExp.SetActive(true);
        }
    }
    public void setAnimation(string anim_name)
    {
        player_anim.Play(anim_name);
    }

    /// <summary>
    /// For example, with emp_max 3 and emp_cnt 1, nCount is 2, so elist[0] and elist[1] are shown
    /// and the rest are hidden. SetActive is called only when the state changes.
    /// </summary>
    public void CheckEMP()
    {
        int nCount = emp_max - emp_cnt;
        for (int i = 1; i <= elist.Length; i++)
        {
            if (nCount < i)
            {
                if (elist[i - 1].gameObject.activeSelf)
                {
                    elist[i - 1].gameObject.SetActive(false);
                }
            }
            else
            {
                if (!elist[i - 1].gameObject.activeSelf)
                {
                    elist[i - 1].gameObject.SetActive(true);
                }
            }

        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        me = this;

        emp_cnt = 0;
        emp_max = 3;
        CheckEMP();

        emp_next_hit = 10;

        eff_EMP.gameObject.SetActive(false);
        autoCNT = 0;
        StartCoroutine(GameManager.Instance.fade_in());

        GameManager.isDead = false;
        GameManager.Instance.isAutoEMP = false;

        missile_e.volume = 0;
        enemy_s.volume = 0;
        missile_e.loop = true;
        enemy_s.loop = true;
        missile_e.Play();
        enemy_s.Play();

        lifeScore.text = GameManager.life_time.ToString("N2");
        enemyScore.text = GameManager.hit_Enemy.ToString();
        missileScore.text = GameManager.hit_Missile.ToString();
        time_cnt = 0;
        scr_cnt = 0;
        speed = 3f;

        curve_max = 2.5f;
        curve_pow = 0;

        player_anim = player_img.GetComponent<Animator>();
        float count = 0;

        // count rises by 0.5 per second, so this loop takes about 2 s. Over that time the radar
        // range fades to alpha 0.05 and the ship image rises from y −10 to 0 before snapping
        // exactly to zero.
        while (count < 1)
        {
            count += Time.deltaTime * 0.5f;
            yield return null;
            radar_range.color = new Color(0f, 0f, 0f, 0.05f * count);

            player_img.transform.localPosition = new Vector3(0, -(10f - (10f * count)), 0);
        }
        player_img.transform.localPosition = Vector3.zero;

        player_img.GetComponentsInChildren<ParticleSystem>()[0].Stop();
        player_img.GetComponentsInChildren<ParticleSystem>()[1].Stop();
    }

    // Update is called once per frame    
    void Update()
    {
        eff_jet_engine();
        // With the starting values (3 charges, next at 10), 10 hits gives 4 charges and a next
        // target of 10 + 2×10 = 30. Hitting 30 gives 5 charges and a next target of 60. At most
        // one charge is earned per frame.
        if (GameManager.hit_Missile >= emp_next_hit)
        {
            emp_max++;
            emp_next_hit = emp_next_hit + ((emp_max - 2) * 10);
        }

        // isEMP is a one-shot request: it is cleared whether or not a charge was left to spend.
        if (GameManager.Instance.isEMP)
        {
            if (emp_cnt < emp_max)
            {
                // The effect is parented to the ship, so it follows the ship.
                GameObject EMPeff = Instantiate(eff_EMP, gameObject.transform);
                emp_cnt++;
                CheckEMP();
                EMPeff.gameObject.SetActive(true);
                SoundSFX.me.snd_emp.Play();
            }

            GameManager.Instance.isEMP = false;
        }

        if (GameManager.Instance.isAutoEMP)
        {
            if (autoCNT <= 180)
            {
                autoCNT += Time.smoothDeltaTime;
            }
            else
            {
                autoCNT = 0;
                GameManager.Instance.isAutoEMP = false;
            }
        }

        // Best records are written every frame while alive. PlayerPrefs reads of missing keys
        // return 0, so the first run still records.
        if (!GameManager.isDead)
        {
            GameManager.life_time += Time.smoothDeltaTime;

            if (PlayerPrefs.GetFloat("Life_Best") < GameManager.life_time)
            {
                PlayerPrefs.SetFloat("Life_Best", GameManager.life_time);
            }

            if (PlayerPrefs.GetInt("Enemy_Best") < GameManager.hit_Enemy)
            {
                PlayerPrefs.SetInt("Enemy_Best", GameManager.hit_Enemy);
            }

            if (PlayerPrefs.GetInt("MHit_Best") < GameManager.hit_Missile)
            {
                PlayerPrefs.SetInt("MHit_Best", GameManager.hit_Missile);
            }

            lifeScore.text = GameManager.life_time.ToString("N2");
            enemyScore.text = GameManager.hit_Enemy.ToString();
            missileScore.text = GameManager.hit_Missile.ToString();

            // 항시 전진
            gameObject.transform.Translate(Vector2.up * Time.smoothDeltaTime * speed);

            // Cycles from 0 to just over 1 s, then wraps back to 0.
            if (time_cnt <= 1f)
            {
                time_cnt += Time.smoothDeltaTime;
            }
            else
                time_cnt = 0f;

            // Sets the two looping sounds' volumes from how close the nearest enemy and the
            // nearest enemy missile are.
            FindClosestEnemy();
            FindClosestEnemyMissile();
        }
        else
        {
            // 항시 전진
            gameObject.transform.Translate(Vector2.up * Time.smoothDeltaTime * speed);
        }
    }

    public void ForeverLeft()
    {
        player_img.GetComponent<Animator>().SetTrigger("ForeverLeft");
    }

    public void ForeverRight()
    {
        player_img.GetComponent<Animator>().SetTrigger("ForeverRight");
    }

    /// <summary>
    /// Only enemy missiles count, and only while bRealCrash is set and the player is alive. Shake
    /// and explosions run whether the hit kills or is absorbed.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (bRealCrash)
        {
            if (col.tag == "EnemyMissile" && GameManager.isDead == false)
            {
                if (!GameManager.Instance.isAutoEMP)
                    StartCoroutine(Die());

                // Under auto-EMP the hit uses up a charge instead of killing. emp_cnt can go past
                // emp_max, which leaves every charge icon hidden.
                if (GameManager.Instance.isAutoEMP)
                {
                    eff_EMP.SetActive(true);
                    emp_cnt++;
                    CheckEMP();
                    SoundManager.Instance.soundSFX.snd_emp.Play();
                }

                Shake();
                StartCoroutine(showDieExplosion());
            }
        }
    }

    /// <summary>
    /// isDead is set first, which stops Update's scoring and blocks further collisions. The press
    /// flags and enemy counters are then cleared before the continue UI is awaited.
    /// </summary>
    public IEnumerator Die()
    {
        spr.transform.localPosition += new Vector3(0, 0.15f, 0);
        GameManager.isDead = true;
        GameManager.Instance.leftPress = false;
        GameManager.Instance.rightPress = false;
        GameManager.Instance.enemy_cnt = 0;
        GameManager.Instance.enemy_missile_cnt = 0;
        
        yield return StartCoroutine(GameManager.Instance._check_and_show_continue_ui());

        yield return null;
        // Without a continue, the object named "Fade" goes to opaque black over about 1 s, then
        // the Result scene loads.
        if (!GameManager.bContinue)
        {
            Image fade = GameObject.Find("Fade").GetComponent<Image>();

            if (fade != null)
            {
                GameManager.Instance.fade = fade;
                float count = 0;
                while (count < 1)
                {
                    count += Time.deltaTime * 1;
                    yield return null;
                    fade.color = new Color(0f, 0f, 0f, count);
                }
            }

            target_enemy.Clear();

            SceneManager.LoadScene("Result");
        }
    }

    private void FindClosestEnemyMissile()
    {
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go_missle in GameObject.FindGameObjectsWithTag("EnemyMissile"))
        {
            Vector3 diff = go_missle.transform.position - position;
            // Squared distance is enough for finding the minimum and avoids a square root.
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go_missle;
                distance = curDistance;
            }
        }
        if (closest != null)
        {
            // Volume is 100 over the squared distance: a missile 20 units away gives 100/400 =
            // 0.25, and one 10 units away gives 1. With no missiles present, the volume keeps its
            // last value.
            missile_e.volume = 100 / distance;
        }
    }

    private void FindClosestEnemy()
    {
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go_enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Vector3 diff = go_enemy.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go_enemy;
                distance = curDistance;
            }
        }
        if (closest != null)
        {
            // Uses the same 100-over-squared-distance rule as for missiles, here for the nearest
            // enemy.
            enemy_s.volume = 100 / distance;
        }
    }
}
