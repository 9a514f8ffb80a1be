// The engine's part of the two scenes: builds each scene's objects from the real classes and sets their fields as
// the scene's inspector would. Sprites are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// SetActive also wakes behaviours. An object made inactive here gets no Awake until it or its
    /// parent is activated.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// T's Awake runs inside AddComponent, before the caller assigns any fields. Start waits for
    /// the next RunFrame, by which time the fields are set.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    // Sets each public field of type T that is still empty to a new child object named after the field.
    public static void Fill<T>(Component owner) where T : Component, new()
    {
        // GetFields without flags returns public fields only. The null test compares plain object
        // references, so a destroyed component still counts as filled.
        foreach (FieldInfo f in owner.GetType().GetFields())
        {
            if (f.FieldType == typeof(T) && f.GetValue(owner) == null)
            {
                GameObject go = Obj(f.Name, owner.transform);
                // A Transform cannot be added as a second component, so the child's own transform
                // is used. Each child hangs under the owner, which puts it in the owner's tree for
                // GetComponentsInChildren.
                f.SetValue(owner, typeof(T) == typeof(Transform) ? (Component)go.transform : go.AddComponent<T>());
            }
        }
    }

    // Runs frames of 1/60 s for the given seconds.
    public static void Run(float seconds)
    {
        // The frame count is rounded, so 1.5 s gives 90 frames and 0.1 s gives 6.
        for (int i = 0; i < System.Math.Round(seconds * 60); i++)
        {
            // The frame length is always 1/60 s. RunFrame scales it by Time.timeScale, so while
            // paused the frames still pass with a deltaTime of 0.
            Engine.RunFrame(1f / 60);
        }
    }

    public static PlayerMove BuildGame()
    {
        // Removing before adding keeps one subscription when BuildGame runs more than once. A
        // double subscription would build the Result scene twice.
        SceneManager.sceneLoaded -= Loaded;
        SceneManager.sceneLoaded += Loaded;

        GameManager gm = Add<GameManager>("GameManager");
        gm.fade = Add<Image>("Fade");
        // The continue panel starts hidden, so its activeSelf tells whether the offer is showing.
        gm.continue_panel = Obj("ContinuePanel", null, false);

        SoundManager sound = Add<SoundManager>("SoundManager");
        // SoundSFX sits on the SoundManager's own object, so whatever keeps that object across
        // scenes keeps it too.
        sound.soundSFX = sound.gameObject.AddComponent<SoundSFX>();
        Fill<AudioSource>(sound.soundSFX);

        GameObject player = Obj("Player");
        player.AddComponent<Rigidbody2D>();
        PlayerMove pm = player.AddComponent<PlayerMove>();
        // These fills run after PlayerMove's Awake, which therefore saw these fields empty. Its
        // Start, on the first frame, sees them filled.
        Fill<SpriteRenderer>(pm);
        Fill<Text>(pm);
        Fill<AudioSource>(pm);
        Fill<Transform>(pm);
        // The camera sits 10 units behind the jet with a y of 0. Tests read any other y as the
        // camera shaking.
        pm._camera.localPosition = new Vector3(0, 0, -10);
        // There are three bank sprites, r0 to r2, as children of the player. The three EMP icons
        // are roots, outside the player's tree.
        pm.r = new SpriteRenderer[3];
        pm.elist = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            pm.r[i] = Add<SpriteRenderer>("r" + i, player.transform);
            pm.r[i].sprite = new Sprite { name = "r" + i };
            pm.elist[i] = Add<SpriteRenderer>("emp_icon" + i);
        }
        pm.player_img = Obj("player_img", player.transform);
        pm.player_img.AddComponent<Animator>();
        Add<ParticleSystem>("smoke", pm.player_img.transform);
        Add<ParticleSystem>("flare", pm.player_img.transform);
        // The explosion is an inactive root object that only serves to be copied.
        pm.base_explosion = Obj("explosion", null, false);
        pm.base_explosion.AddComponent<Animator>();
        // The EMP effect is an inactive child of the player. GetComponentsInChildren skips
        // inactive objects, so its Animator is not counted until a copy or the effect itself is
        // active.
        pm.eff_EMP = Obj("EMP", player.transform, false);
        pm.eff_EMP.AddComponent<Animator>();
        pm.target_enemy = new List<GameObject>();
        pm.bRealCrash = true;

        Add<LeftButton>("LeftButton").player = player;
        Add<Pause>("Pause");
        // The map starts 20 units ahead of the jet and one unit toward the camera.
        Add<MoveMap>("Map").transform.position = new Vector3(0, 20, -1);
        GameObject enemy = Obj("Enemy");
        enemy.tag = "Enemy";
        enemy.transform.position = new Vector3(6, 8, 0);
        GameObject missile = Add<Collider2D>("EnemyMissile").gameObject;
        missile.tag = "EnemyMissile";
        missile.transform.position = new Vector3(-4, 14, 0);
        return pm;
    }

    /// <summary>
    /// Both Loaded and the tests call this directly. Each call adds one more ResultManager.
    /// </summary>
    public static ResultManager BuildResult()
    {
        ResultManager rm = Add<ResultManager>("ResultManager");
        Fill<Text>(rm);
        Fill<Image>(rm);
        Fill<Transform>(rm);
        // The rank panel, created by the Transform fill, stays hidden until onClick_ClassPanel.
        rm.panel_class.gameObject.SetActive(false);
        return rm;
    }

    public static void Loaded(Scene scene, LoadSceneMode mode)
    {
        // Only the Result scene has objects to build. A load of any other name leaves the scene
        // empty.
        if (scene.name == "Result")
        {
            BuildResult();
        }
    }
}
