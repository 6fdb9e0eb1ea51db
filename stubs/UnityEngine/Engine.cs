// Stand-in for the Unity engine (see README): the player loop, time, input, logging, resources.
// Host holds what the Unity player itself does (load a scene, run frames, quit); the host
// program (example/) calls it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;

        /// <summary>Set by Application.Quit; the player quits at the end of the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Builds a scene: while build runs nothing wakes, so the inspector's values can be set
        /// first; then every active behaviour gets Awake and OnEnable, in the order it was made.
        /// </summary>
        public static void LoadScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var behaviour in behaviours.ToList())
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy) Wake(behaviour);
            }
        }

        /// <summary>One frame: Start where it has not run, Update, then the coroutines.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            foreach (var b in behaviours.ToList().Where(Alive).Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.ToList().Where(b => b.started && Alive(b))) Call(b, "Update");
            foreach (var b in behaviours.ToList().Where(Alive))
            {
                foreach (var c in b.coroutines.ToList()) c.Step(Time.frameCount);
                b.coroutines.RemoveAll(c => c.done);
            }
            Input.EndFrame();
        }

        /// <summary>What the player does on quitting: every object is destroyed (OnDisable, OnDestroy).</summary>
        public static void Shutdown()
        {
            foreach (var go in gameObjects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(go);
        }

        /// <summary>Takes a prefab or other asset out of the scene: nothing runs on it or finds it.</summary>
        public static void MakeAsset(GameObject asset)
        {
            foreach (var t in asset.transform.SelfAndDescendants())
            {
                gameObjects.Remove(t.gameObject);
                behaviours.RemoveAll(b => b.gameObject == t.gameObject);
            }
            asset.SetActiveSilently(true);
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy;

        internal static void Wake(MonoBehaviour b)
        {
            if (loading || !behaviours.Contains(b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).ToList())
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Wake(b);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).ToList())
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Disable(b);
        }

        static void Disable(MonoBehaviour b)
        {
            b.StopAllCoroutines();
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            Call(b, "OnDisable");
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Disable(b);
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        /// <summary>Runs a message such as Awake or Update, as Unity does: private ones too, and an
        /// exception is logged, not thrown.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = b.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>Real seconds since start, read when the frame began.</summary>
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            time = (float)clock.Elapsed.TotalSeconds;
        }
    }

    public enum KeyCode { B, C, D, E, L, O, P, S, T, W, Space, Escape }

    /// <summary>What the host set for this frame; it is gone the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        public static bool anyKey => keys.Count > 0 || buttons.Count > 0;

        /// <summary>For the host: the key goes down this frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
        /// <summary>For the host: the mouse button goes down this frame.</summary>
        public static void PressMouseButton(int button) => buttons.Add(button);

        internal static void EndFrame()
        {
            keys.Clear();
            buttons.Clear();
        }
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>Logs go to standard output; warnings and errors carry a prefix.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => LogError(exception);

        static string Text(object message) => message?.ToString() ?? "Null";
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard, held in memory.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    /// <summary>Assets by path: the host registers what Unity's asset database would hold; a
    /// ScriptableObject is read from its asset file.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>For the host: puts an asset at a path, named as its file would be.</summary>
        public static void Register(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            if (asset is GameObject go) Host.MakeAsset(go);
            assets[path] = asset;
        }

        /// <summary>A registered asset, or a ScriptableObject read from Assets/Resources/PATH.asset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out var asset) && typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                asset = AssetFile.Load(path, typeof(T));
                if (asset != null) assets[path] = asset;
            }
            return asset as T;
        }

        /// <summary>Every object of the type in the scene, hidden ones too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Host.gameObjects.Cast<Object>().Concat(Host.gameObjects.SelectMany(g => g.components)).OfType<T>().ToArray();

        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.Key.StartsWith(path.TrimEnd('/') + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }
}
