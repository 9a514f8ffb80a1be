// The start: plays one short run as the Unity engine would, in frames of 1/60 s, handing on the player's input,
// and prints after each step what the player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// The jet's controller, set once by Main from the object BuildGame returns and read by every
    /// call to Show.
    /// </summary>
    static PlayerMove pm;

    static void Show(string step)
    {
        // This is the index of the bank sprite in r that the jet's renderer now shows.
        // Array.FindIndex gives -1 when none matches. The comparison goes through Object's ==, so
        // the three placeholder sprites are told apart by reference.
        int bank = Array.FindIndex(pm.r, r => r.sprite == pm.spr.sprite);
        // This counts only the icons whose own object is active (activeSelf), not whether a parent
        // hides them.
        int icons = pm.elist.Count(e => e.gameObject.activeSelf);
        // The step label is padded to 28 characters so that the columns of successive lines stay
        // aligned.
        Console.WriteLine($"{step,-28} life {pm.lifeScore.text}  enemies {pm.enemyScore.text}  missiles {pm.missileScore.text}"
            + $" | jet {pm.transform.position} heading {pm.transform.localEulerAngles.z:F1} bank r[{bank}]"
            + $" | EMP icons {icons} | timeScale {Time.timeScale}");
    }

    static void Main()
    {
        // BuildGame also subscribes Scenes.Loaded to sceneLoaded. That is what makes the Result
        // scene's objects exist after the run ends.
        pm = Scenes.BuildGame();
        // Instance is already set here, because GameManager's Awake ran inside AddComponent during
        // BuildGame.
        GameManager gm = GameManager.Instance;
        // Run(3f) is 180 frames of 1/60 s.
        Scenes.Run(3f);
        Show("flight 3 s");

        LeftButton left = GameObject.Find("LeftButton").GetComponent<LeftButton>();
        // The button stays held from this pointer-down until OnMouseUp below. The event data is
        // empty.
        left.OnPointerDown(new PointerEventData());
        Scenes.Run(1f);
        Show("left held 1 s");
        left.OnMouseUp();
        Show("left released");
        Scenes.Run(1f);
        Show("1 s after release");

        // The flag is set directly, as a button would set it, and is read during the frames that
        // follow.
        gm.isEMP = true;
        Scenes.Run(0.5f);
        Show("EMP fired");

        Pause pause = GameObject.Find("Pause").GetComponent<Pause>();
        pause.PressPause();
        Scenes.Run(1f);
        Show("paused 1 s");
        pause.PressPause();
        Scenes.Run(1f);
        Show("resumed 1 s");

        // The lookup only finds live objects, so the tagged missile must still be active in the
        // scene.
        Collider2D missile = GameObject.FindGameObjectWithTag("EnemyMissile").GetComponent<Collider2D>();
        // The trigger handler is called by hand, because nothing in these frames raises
        // collisions.
        pm.OnTriggerEnter2D(missile);
        Scenes.Run(0.5f);
        Show("missile hit");
        // The panel was shown by _check_and_show_continue_ui on this first death.
        // onClick_Continue(true) clears isDead and hides it.
        Console.WriteLine($"continue offered: {gm.continue_panel.activeSelf}; taken");
        gm.onClick_Continue(true);
        Scenes.Run(1f);
        Show("continued 1 s");

        // continue_used is already set, so the coroutine ends at once with bContinue false and the
        // panel stays hidden.
        pm.OnTriggerEnter2D(missile);
        Scenes.Run(0.5f);
        Show("second hit");
        Console.WriteLine($"continue offered: {gm.continue_panel.activeSelf}");
        // This gives the run time to finish and request the Result scene. The load happens at a
        // frame's end, and sceneLoaded then builds ResultManager.
        Scenes.Run(1.5f);

        ResultManager rm = GameObject.Find("ResultManager").GetComponent<ResultManager>();
        Console.WriteLine($"Result  time now {rm.time_now.text} best {rm.time_best.text} total {rm.time_total.text}"
            + $" | enemies now {rm.enemy_now.text} best {rm.enemy_best.text} total {rm.enemy_total.text}"
            + $" | missiles now {rm.missile_now.text} best {rm.missile_best.text} total {rm.missile_total.text}");
        rm.onClick_ClassPanel();
        Scenes.Run(1.5f);
        Console.WriteLine($"rank panel open: {rm.panel_class.gameObject.activeSelf}, pointer at {rm.class_match_pointer.localPosition},"
            + $" list at {rm.zero_content.localPosition}");
        rm.onClick_Close_ClassPanel();
        Scenes.Run(0.5f);
        Console.WriteLine($"rank panel closed: open {rm.panel_class.gameObject.activeSelf}");
    }
}
