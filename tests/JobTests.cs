// One test a job of shared/JOBS.md, run through the scenes that example/ builds, with frames run by the stand-in's
// loop, then the rules the jobs rest on. The tests share statics and the PlayerPrefs file, so they stand in one
// class, which xunit runs one test at a time, each from a clean start.
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xunit creates a new instance for each test, so this reset runs before every test. Clear
    /// destroys even objects kept across scenes, and DeleteAll removes the prefs file.
    /// </summary>
    public JobTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        // GameManager's statics outlive every object and are not reset by Clear, so they are
        // cleared here by hand.
        GameManager.life_time = 0;
        GameManager.hit_Enemy = 0;
        GameManager.hit_Missile = 0;
        GameManager.isDead = false;
        GameManager.bContinue = false;
    }

    /// <summary>
    /// This is the first live object with the tag in creation order, which is the scene's missile
    /// unless it is gone or inactive.
    /// </summary>
    static Collider2D Missile() => GameObject.FindGameObjectWithTag("EnemyMissile").GetComponent<Collider2D>();

    /// <summary>
    /// Icons are counted by their own activeSelf, like Show in Program.
    /// </summary>
    static int Icons(PlayerMove pm) => System.Array.FindAll(pm.elist, e => e.gameObject.activeSelf).Length;

    // Asks for an EMP n times, a frame each, and counts the EMP effects that appear.
    static int Fire(PlayerMove pm, int n)
    {
        // This counts the Animators in the player's active tree. An inactive EMP effect is left
        // out, so the difference after the frames is the number of effects that appeared.
        int before = pm.gameObject.GetComponentsInChildren<Animator>().Length;
        for (int i = 0; i < n; i++)
        {
            // The request flag is set anew before each frame, one request per frame.
            GameManager.Instance.isEMP = true;
            Engine.RunFrame(1f / 60);
        }
        return pm.gameObject.GetComponentsInChildren<Animator>().Length - before;
    }

    // Bests and totals kept from earlier runs.
    static void Stored(float lifeBest, float lifeTotal, int enemyBest, int enemyTotal, int missileBest, int missileTotal)
    {
        PlayerPrefs.SetFloat("Life_Best", lifeBest);
        PlayerPrefs.SetFloat("Life_Total", lifeTotal);
        PlayerPrefs.SetInt("Enemy_Best", enemyBest);
        PlayerPrefs.SetInt("Enemy_Total", enemyTotal);
        PlayerPrefs.SetInt("MHit_Best", missileBest);
        PlayerPrefs.SetInt("MHit_Total", missileTotal);
    }

    [Fact]
    public void Flight_counts_life_time_on_the_hud_and_warns_of_the_nearest_missile()
    {
        PlayerMove pm = Scenes.BuildGame();
        // 180 frames of 1/60 s add up to about 3 s of life time.
        Scenes.Run(3f);

        Assert.Equal(3f, GameManager.life_time, 0.01);
        // The HUD shows the life time with two decimals, so 3 s reads "3.00".
        Assert.Equal(GameManager.life_time.ToString("N2"), pm.lifeScore.text);
        Assert.Equal(GameManager.life_time, PlayerPrefs.GetFloat("Life_Best"));
        // The jet is expected to climb 3 units a second, so it reaches y 9 after 3 s from 0.
        Assert.Equal(9f, pm.transform.position.y, 0.05);
        Assert.Equal(0f, pm.player_img.transform.localPosition.y);
        Assert.Equal(0.05f, pm.radar_range.color.a, 0.001);
        Assert.All(pm.player_img.GetComponentsInChildren<ParticleSystem>(), p => Assert.False(p.isPlaying));
        // The fade is expected to have reached an alpha of exactly 0, which fade_in sets once
        // about a second has counted up.
        Assert.Equal(0f, GameManager.Instance.fade.color.a);

        // The scene's missile, found first, is far; a second one closes in.
        Missile().transform.position = pm.transform.position + new Vector3(30, 0, 0);
        GameObject near = new GameObject("near") { tag = "EnemyMissile" };
        // The second missile is put 12 units ahead, a squared distance of 144, so it is the
        // nearest.
        near.transform.position = pm.transform.position + new Vector3(0, 12, 0);
        Engine.RunFrame(1f / 60);
        // The expected volume is 100 over the squared distance after the frame. The jet moves
        // about 0.05 in that frame, giving 100 / 11.95² ≈ 0.70. At distances under 10 the
        // AudioSource would clamp it to 1.
        Assert.Equal(100 / (near.transform.position - pm.transform.position).sqrMagnitude, pm.missile_e.volume, 0.001);
    }

    [Fact]
    public void Steer_left_turns_and_banks_the_jet_and_levels_it_after_release()
    {
        PlayerMove pm = Scenes.BuildGame();
        LeftButton left = GameObject.Find("LeftButton").GetComponent<LeftButton>();
        Scenes.Run(0.5f);
        left.OnPointerDown(new PointerEventData());
        Scenes.Run(1f);

        float z = pm.transform.localEulerAngles.z;
        Assert.InRange(z, 60f, 90f);
        Assert.True(pm.transform.position.x < -0.5f);
        // The radar is expected to turn by the heading times 3/3.4. For example, a heading of 75°
        // gives about 66.2°.
        Assert.Equal(z * 3 / 3.4f, pm.radar_inner.transform.localEulerAngles.z, 0.5);
        // The base is expected to turn the opposite way, and localEulerAngles keeps it in 0..360,
        // so -66.2° reads as 293.8°.
        Assert.Equal(360 - z * 3 / 3.4f, pm.radar_base.transform.localEulerAngles.z, 0.5);
        Assert.Same(pm.r[2].sprite, pm.spr.sprite);

        left.OnMouseUp();
        // Release is expected to show the middle bank sprite at once, with the level sprite r[0]
        // following within 0.2 s, or 12 frames.
        Assert.Same(pm.r[1].sprite, pm.spr.sprite);
        Scenes.Run(0.2f);
        Assert.Same(pm.r[0].sprite, pm.spr.sprite);
        Assert.True(pm.transform.localEulerAngles.z > z);
    }

    [Fact]
    public void EMP_fires_once_a_charge_and_auto_protection_spends_one_for_a_hit()
    {
        PlayerMove pm = Scenes.BuildGame();
        Scenes.Run(0.5f);
        Assert.Equal(3, Icons(pm));

        GameManager.Instance.isAutoEMP = true;
        // With auto protection on, the hit is expected to spend one charge instead of killing the
        // jet.
        pm.OnTriggerEnter2D(Missile());
        Scenes.Run(0.5f);
        Assert.False(GameManager.isDead);
        Assert.Equal(2, Icons(pm));
        // These are 181 frames of a whole second each, far longer than the auto protection is
        // expected to last.
        for (int i = 0; i < 181; i++)
        {
            Engine.RunFrame(1f);
        }
        Assert.False(GameManager.Instance.isAutoEMP);

        // Only the two charges left can fire, so three requests are expected to give two effects.
        Assert.Equal(2, Fire(pm, 3));
        Assert.Equal(0, Icons(pm));
        Assert.True(SoundSFX.me.snd_emp.isPlaying);
    }

    [Fact]
    public void Extra_charges_come_at_10_30_60_and_100_missile_hits()
    {
        PlayerMove pm = Scenes.BuildGame();
        Scenes.Run(0.5f);
        // The three starting charges are used up first, so the fourth request fires nothing.
        Assert.Equal(3, Fire(pm, 4));
        foreach (int hits in new[] { 10, 30, 60, 100 })
        {
            // One hit short of the mark, a request fires nothing. At the mark, two requests are
            // expected to fire once. For example, 9 hits give 0 and 10 give 1.
            GameManager.hit_Missile = hits - 1;
            Assert.Equal(0, Fire(pm, 1));
            GameManager.hit_Missile = hits;
            Assert.Equal(1, Fire(pm, 2));
        }
    }

    [Fact]
    public void Crash_with_the_continue_declined_fades_to_the_result_scene()
    {
        PlayerMove pm = Scenes.BuildGame();
        Scenes.Run(2f);
        pm.OnTriggerEnter2D(Missile());
        Scenes.Run(0.1f);
        // BuildGame put the camera at y 0, so any other y shows it shaking.
        Assert.NotEqual(0f, pm._camera.localPosition.y);
        Assert.True(GameManager.isDead);
        Assert.True(GameManager.Instance.continue_panel.activeSelf);

        float life = GameManager.life_time;
        Scenes.Run(1f);
        // The life time is expected to stay frozen while the jet is dead and the panel waits.
        Assert.Equal(life, GameManager.life_time);
        // Instantiate names copies with "(Clone)", so this finds an explosion made from the
        // template.
        Assert.NotNull(GameObject.Find("explosion(Clone)"));

        GameManager.Instance.onClick_Continue(false);
        Scenes.Run(1f);
        // One second after declining, the fade is expected to be nearly black.
        Assert.InRange(GameObject.Find("Fade").GetComponent<Image>().color.a, 0.9f, 1f);
        Scenes.Run(0.2f);
        // By now the scene load has removed the Player root, which was not kept, and Loaded has
        // built the result objects.
        Assert.Null(GameObject.Find("Player"));
        Assert.NotNull(GameObject.Find("ResultManager"));
    }

    [Fact]
    public void Continue_is_offered_once_a_run()
    {
        PlayerMove pm = Scenes.BuildGame();
        Scenes.Run(1f);
        pm.OnTriggerEnter2D(Missile());
        Scenes.Run(0.5f);
        GameManager.Instance.onClick_Continue(true);
        Scenes.Run(1f);
        Assert.False(GameManager.isDead);
        // One second before the hit plus one after continuing gives 2 s. The half second spent
        // dead is not counted.
        Assert.Equal(2f, GameManager.life_time, 0.05);
        Assert.NotNull(GameObject.Find("Player"));

        pm.OnTriggerEnter2D(Missile());
        Scenes.Run(0.5f);
        // The offer has already been used, so the panel is not shown again and the run goes on to
        // the result.
        Assert.False(GameManager.Instance.continue_panel.activeSelf);
        Scenes.Run(1f);
        Assert.NotNull(GameObject.Find("ResultManager"));
    }

    [Fact]
    public void Pause_stops_time_and_a_second_press_runs_it()
    {
        PlayerMove pm = Scenes.BuildGame();
        Pause pause = GameObject.Find("Pause").GetComponent<Pause>();
        Scenes.Run(1f);
        pause.PressPause();
        float y = pm.transform.position.y;
        float life = GameManager.life_time;
        Scenes.Run(1f);
        // With timeScale 0, RunFrame's deltaTime is 0. Movement and life time are therefore
        // expected to stand still.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(y, pm.transform.position.y);
        Assert.Equal(life, GameManager.life_time);

        pause.PressPause();
        Scenes.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        // Resuming gives one second at the jet's 3 units a second.
        Assert.Equal(y + 3, pm.transform.position.y, 0.05);
    }

    [Fact]
    public void Map_drifts_toward_the_jet_at_its_speed_and_keeps_its_depth()
    {
        Scenes.BuildGame();
        Transform map = GameObject.Find("Map").transform;
        Scenes.Run(1f);
        // The map starts at (0, 20, -1), right ahead of the jet.
        Assert.Equal(0f, map.position.x, 0.001);
        // After a second the map is expected one unit lower, still straight ahead of the jet and
        // at its depth of -1.
        Assert.Equal(19f, map.position.y, 0.01);
        Assert.Equal(-1f, map.position.z);
    }

    [Fact]
    public void Result_shows_run_best_and_total_and_reports_the_time_when_signed_in()
    {
        // The earlier runs hold a best of 20 s and a total of 100 s, enemies 2 and 10, and
        // missiles 9 and 20.
        Stored(20f, 100f, 2, 10, 9, 20);
        GameManager.life_time = 12.345f;
        GameManager.hit_Enemy = 4;
        GameManager.hit_Missile = 7;
        ResultManager rm = Scenes.BuildResult();
        Scenes.Run(0.1f);

        // The totals are 100 + 12.345 = 112.35, 10 + 4 = 14 and 20 + 7 = 27. Only the enemy best
        // changes, since 4 beats 2, while 12.345 < 20 and 7 < 9 leave the other bests as they
        // were.
        Assert.Equal(new[] { "12.35", "20.00", "112.35", "4", "4", "14", "7", "9", "27" }, new[] {
            rm.time_now.text, rm.time_best.text, rm.time_total.text, rm.enemy_now.text, rm.enemy_best.text,
            rm.enemy_total.text, rm.missile_now.text, rm.missile_best.text, rm.missile_total.text });
        // No one is signed in yet, so no score is expected on the leaderboard.
        Assert.False(Social.scores.ContainsKey("YOUR_LEADERBOARD_ID"));

        Social.localUser.Authenticate(ok => { });
        // A second result screen after sign-in adds the run's counts again, so the missile total
        // goes from 27 to 34.
        Scenes.BuildResult();
        Scenes.Run(0.1f);
        // The test expects the 12.345 s as 1234 hundredths, with the fraction dropped.
        Assert.Equal(1234, Social.scores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal(34, PlayerPrefs.GetInt("MHit_Total"));

        // The first game ever: no bests are kept yet, so this run's are the bests.
        PlayerPrefs.DeleteAll();
        rm = Scenes.BuildResult();
        Scenes.Run(0.1f);
        Assert.Equal(new[] { "12.35", "4", "7" }, new[] { rm.time_best.text, rm.enemy_best.text, rm.missile_best.text });
    }

    [Fact]
    public void Rank_panel_opens_at_the_grade_of_the_missile_total_and_closes()
    {
        PlayerPrefs.SetInt("MHit_Total", 25);
        GameManager.hit_Missile = 5;
        ResultManager rm = Scenes.BuildResult();
        Scenes.Run(0.1f);
        rm.onClick_ClassPanel();
        Scenes.Run(1.5f);

        // FirebaseAnalytics.events is static and keeps events from earlier tests too, so only its
        // presence is checked.
        Assert.Contains("result_btn_class", FirebaseAnalytics.events);
        Assert.True(rm.panel_class.gameObject.activeSelf);
        Assert.Equal(0.855f, rm.fade_class.color.a, 0.01);
        Assert.Equal(0f, rm.panel_zero.localPosition.x);
        // 30 missiles reach the thresholds 10 and 30: grade 2.
        Assert.Equal(680f - 2 * 80, rm.class_match_pointer.localPosition.y);
        // Grade 2 also scrolls the list up by two rows, from -5000 to -4840.
        Assert.Equal(-5000f + 2 * 80, rm.zero_content.localPosition.y);

        rm.onClick_Close_ClassPanel();
        Scenes.Run(0.5f);
        // Closing is expected to slide the panel back out to x = -1000 and clear the fade.
        Assert.Equal(-1000f, rm.panel_zero.localPosition.x);
        Assert.Equal(0f, rm.fade_class.color.a);
        Assert.False(rm.panel_class.gameObject.activeSelf);
    }

    [Fact]
    public void Score_panels_show_each_stat_and_keep_best_and_total()
    {
        Stored(9f, 1f, 1, 10, 5, 4);
        GameManager.life_time = 5.5f;
        GameManager.hit_Enemy = 3;
        GameManager.hit_Missile = 2;
        // A GameManager is present, as in the game scene, with its Awake setting Instance.
        Scenes.Add<GameManager>("GameManager");
        Component[] panels = { Scenes.Add<LifeTimeScore>("life"), Scenes.Add<HitEnemyScore>("enemy"), Scenes.Add<HitMissileScore>("missile") };
        foreach (Component panel in panels)
        {
            Scenes.Fill<Text>(panel);
        }
        Scenes.Run(0.1f);

        string[] shown = System.Array.ConvertAll(panels, p => string.Join(" ", System.Array.ConvertAll(
            p.gameObject.GetComponentsInChildren<Text>(), t => t.text)));
        // Life reads 5.50 now, a best of 9.00 that stays, and a total of 1 + 5.5 = 6.50. Enemies
        // read 3, a best of 3 that beats 1, and a total of 13. Missiles read 2, a best of 5, and a
        // total of 6.
        Assert.Equal(new[] { "5.50 9.00 6.50", "3 3 13", "2 5 6" }, shown);
        Assert.Equal(13, PlayerPrefs.GetInt("Enemy_Total"));

        PlayerPrefs.DeleteAll();
        LifeTimeScore first = Scenes.Add<LifeTimeScore>("first");
        Scenes.Fill<Text>(first);
        Scenes.Run(0.1f);
        // With nothing stored, the first panel is expected to take the run's 5.50 as its best.
        Assert.Equal("5.50", first.BestScore.text);
    }

    [Fact]
    public void Sound_manager_lives_across_scenes_and_plays_its_sounds()
    {
        Scenes.BuildGame();
        Scenes.Run(0.1f);
        SoundManager kept = SoundManager.Instance;
        // The load takes effect at the end of the next frame, destroying every root object that
        // was not kept.
        SceneManager.LoadScene("Result");
        Scenes.Run(0.1f);
        // Unity's == treats a destroyed object as null, so this passes only if the manager's
        // object was kept through the load.
        Assert.True(kept != null);
        Scenes.BuildGame();
        Scenes.Run(0.1f);
        // The second scene brings its own SoundManager, yet Instance is expected to still be the
        // kept one.
        Assert.Same(kept, SoundManager.Instance);
        Assert.Same(kept.soundSFX, SoundSFX.me);

        kept.PlayExplisionSFX();
        kept.PlayMissileSFX();
        kept.PlayResultSFX();
        kept.PlayDeadSFX();
        SoundSFX sfx = kept.soundSFX;
        Assert.All(new[] { sfx.explo_effect, sfx.missile, sfx.result, sfx.snd_destroyed }, s => Assert.True(s.isPlaying));
    }
}
