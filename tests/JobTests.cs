// One test a job of shared/JOBS.md, run through the scenes that example/ builds, with frames run by the stand-in's
// loop. The tests share statics and the PlayerPrefs file, so they stand in one class and run one at a time.
using UnityEngine;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        GameManager.life_time = 0;
        GameManager.hit_Enemy = 0;
        GameManager.hit_Missile = 0;
        GameManager.isDead = false;
        GameManager.bContinue = false;
    }

    [Fact]
    public void Flight_counts_life_time_on_the_hud_and_saves_the_best()
    {
        PlayerMove pm = Scenes.BuildGame();
        Scenes.Run(3f);

        Assert.Equal(3f, GameManager.life_time, 0.01);
        Assert.Equal(GameManager.life_time.ToString("N2"), pm.lifeScore.text);
        Assert.Equal(GameManager.life_time, PlayerPrefs.GetFloat("Life_Best"));
        Assert.Equal(9f, pm.transform.position.y, 0.05);
        Assert.Equal(0f, pm.player_img.transform.localPosition.y);
        Assert.Equal(0.05f, pm.radar_range.color.a, 0.001);
        Assert.All(pm.player_img.GetComponentsInChildren<ParticleSystem>(), p => Assert.False(p.isPlaying));
        Assert.Equal(0f, GameManager.Instance.fade.color.a);
    }
}
