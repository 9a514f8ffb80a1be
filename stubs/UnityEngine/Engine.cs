// Stand-in for the Unity engine's player loop, which is not rebuilt: MonoBehaviour, coroutines, Time, and the
// one call (Engine.RunFrame) with which the host runs a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);

        internal object Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Runs at once to its first yield, then on the frames after: null waits a frame, WaitForSeconds scaled
    // seconds, a Coroutine its end. It stops when its object is destroyed.
    public class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private object wait;
        private float left;
        private int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            Engine.coroutines.Add(this);
            Step();
        }

        private void Step()
        {
            frame = Engine.frameCount;
            done = !routine.MoveNext();
            wait = routine.Current;
            if (wait is WaitForSeconds w)
                left = w.seconds;
        }

        internal void Resume()
        {
            if (done || frame == Engine.frameCount)
                return;
            if (owner == null)
                done = true;
            else if (wait is WaitForSeconds)
            {
                left -= Time.deltaTime;
                if (left <= 0)
                    Step();
            }
            else if (!(wait is Coroutine c) || c.done)
                Step();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime => deltaTime;
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static string loading;
        public static int frameCount { get; private set; }

        internal static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        // One frame of the given seconds: Start for new behaviours, FixedUpdate, Update, the coroutines, then
        // the frame's destroys and scene load.
        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> behaviours = Live().Where(g => !destroying.Contains(g)).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                if (b.Call("Start") is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            foreach (string method in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
                    b.Call(method);
            foreach (Coroutine c in coroutines.ToList())
                c.Resume();
            coroutines.RemoveAll(c => c.done);

            Remove(destroying);
            if (loading != null)
            {
                string scene = loading;
                loading = null;
                Remove(objects.Where(g => g.transform.parent is null && !g.kept).ToList());
                SceneManager.Loaded(scene);
            }
        }

        // Destroys every object, kept ones too, and stops all coroutines: a clean start for a test.
        public static void Clear()
        {
            Remove(objects.ToList());
            coroutines.Clear();
            loading = null;
            Time.timeScale = 1;
        }

        private static void Remove(List<GameObject> roots)
        {
            foreach (GameObject g in roots.SelectMany(r => r.Tree()).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
            }
            foreach (GameObject g in roots.ToList())
                g.transform.Attach(null);
            roots.Clear();
        }
    }
}
