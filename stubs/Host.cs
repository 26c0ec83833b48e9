// Stand-in for the engine's host (the engine can't run here): the build list of scenes, the frame
// loop that calls the scripts' own methods by name, coroutines, time, input, the display and the
// other engine services that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's part: what the engine's player would do around the scripts.</summary>
    public static class Host
    {
        /// <summary>Game time of one frame at time scale 1.</summary>
        public const float Step = 0.02f;

        /// <summary>The scenes in build order, each with its name and the code that builds its objects.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();

        /// <summary>The keys and mouse buttons held now, and where the mouse is in screen pixels.</summary>
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        public static Vector3 Mouse;

        public static bool QuitCalled;
        public static readonly List<string> Logs = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>(), now = new HashSet<KeyCode>();
        internal static readonly Queue<int> pending = new Queue<int>();
        internal static int scene, frame;
        internal static double time;
        internal static AsyncOperation loading;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public double wake;
        }

        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Clears everything, as a fresh start of the player, and builds scene index.</summary>
        public static void Start(int index)
        {
            foreach (var g in objects.ToList()) Kill(g);
            doomed.Clear();
            routines.Clear();
            pending.Clear();
            loading = null;
            Physics.touching.Clear();
            Held.Clear();
            before.Clear();
            now.Clear();
            Logs.Clear();
            Mouse = Vector3.zero;
            QuitCalled = false;
            time = frame = 0;
            Time.timeScale = 1;
            Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
            Screen.resolutions = new[] { Screen.currentResolution };
            Screen.fullScreen = true;
            QualitySettings.SetQualityLevel(0);
            Load(index);
        }

        /// <summary>Marks an object tree as a prefab: made by the host outside the scene.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.inScene = false;
            foreach (var child in g.transform.children) Prefab(child.gameObject);
            return g;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            before = now;
            now = new HashSet<KeyCode>(Held);

            var fresh = InPlay<MonoBehaviour>();
            foreach (var c in fresh.Where(c => c.stage == 0)) { c.stage = 1; Send(c, "Awake"); }
            foreach (var c in fresh.Where(c => c.stage == 1 && c.enabled)) { c.stage = 2; Send(c, "Start"); }
            foreach (var c in InPlay<MonoBehaviour>().Where(c => c.stage == 2 && c.enabled)) Send(c, "FixedUpdate");
            foreach (var c in InPlay<MonoBehaviour>().Where(c => c.stage == 2 && c.enabled)) Send(c, "Update");

            Physics.Simulate();

            foreach (var r in routines.ToList())
            {
                if (r.owner.destroyed) routines.Remove(r);
                else if (frame >= r.frame && time >= r.wake - 1e-6 && !Advance(r)) routines.Remove(r);
            }

            foreach (var g in doomed.ToList()) Kill(g);
            doomed.Clear();

            if (pending.Count > 0)
            {
                int index = pending.Dequeue();
                foreach (var g in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) Kill(g);
                Load(index);
            }
        }

        static void Load(int index)
        {
            scene = index;
            Scenes[index].build();
            if (loading != null) { loading.isDone = true; loading.progress = 1; loading = null; }
        }

        /// <summary>The components of that type on the objects in play.</summary>
        internal static List<T> InPlay<T>() => objects.Where(g => g.InPlay).SelectMany(g => g.components.OfType<T>()).ToList();

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            objects.Remove(g);
        }

        /// <summary>Calls the script's own method of that name, private ones included, if it has one.</summary>
        internal static void Send(Component c, string method, object argument = null)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Report(e.InnerException, c.GetType().Name + "." + method); }
        }

        /// <summary>Sends a message to every script on the object.</summary>
        internal static void SendAll(GameObject g, string method, object argument) =>
            g.components.OfType<MonoBehaviour>().ToList().ForEach(c => Send(c, method, argument));

        /// <summary>As the engine does, a script's exception is logged and the frame goes on.</summary>
        static void Report(Exception e, string where) => Debug.Log(e.GetType().Name + " in " + where + ": " + e.Message);

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Advance(r)) routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Report(e, r.owner.GetType().Name + " coroutine");
                return false;
            }
            r.frame = frame + 1;
            r.wake = r.steps.Current is WaitForSeconds w ? time + w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => Host.Step * timeScale;
        public static float time => (float)Host.time;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.Mouse;

        public static bool GetKey(KeyCode key) => Host.now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Host.before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !GetKey(key) && Host.before.Contains(key);

        /// <summary>The one button the scripts use: "Jump" is the space bar.</summary>
        static KeyCode Button(string buttonName) => buttonName == "Jump" ? KeyCode.Space : KeyCode.None;
        public static bool GetButtonDown(string buttonName) => GetKeyDown(Button(buttonName));
        public static bool GetButtonUp(string buttonName) => GetKeyUp(Button(buttonName));

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>"Horizontal" is -1, 0 or 1 from the arrow keys or A and D.</summary>
        public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0
            : (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message?.ToString() ?? "Null";
            Host.Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void LogWarning(object message) => Log(message);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitCalled = true;
    }

    /// <summary>The display: the host gives its resolutions and the current one.</summary>
    public static class Screen
    {
        public static Resolution[] resolutions;
        public static Resolution currentResolution;
        public static bool fullScreen;

        public static int width => currentResolution.width;
        public static int height => currentResolution.height;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>Each load asked for is carried out at the end of a frame, one a frame, in order.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene, name = Host.Scenes[Host.scene].name };

        public static void LoadScene(int sceneBuildIndex) => Host.pending.Enqueue(sceneBuildIndex);
        public static void LoadScene(string sceneName) => LoadScene(Host.Scenes.FindIndex(s => s.name == sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return Host.loading = new AsyncOperation();
        }
    }
}
