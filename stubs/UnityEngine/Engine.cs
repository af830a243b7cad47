// Stand-in for the Unity engine: its frame loop, time, levels, profile, screen, input, log and downloads.
// Whoever plays the host (the example, the tests) sets Screen, Input and GUI's input and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        public class Invoked { public MonoBehaviour owner; public string method; public float time; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
        public static readonly List<Invoked> invokes = new List<Invoked>();
        public static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        // Makes a level's objects when it loads, as its scene would hold them.
        public static Action<string> onLoadLevel;

        // Calls the method of that name on the component, whatever its access; false when it has none.
        public static bool Call(Component c, string method, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) { return false; }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Each("Start");
            Each("Update");
            foreach (Invoked i in invokes.FindAll(i => i.time <= Time.time))
            {
                invokes.Remove(i);
                if (objects.Contains(i.owner.gameObject)) { Call(i.owner, i.method); }
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
            {
                // A yielded WWW holds up the whole frame until its download ends or fails, while
                // in Unity the frames go on and only the coroutine waits.
                WWW w = c.Value.Current as WWW;
                if (w != null) { w.Wait(); }
                if (!objects.Contains(c.Key.gameObject) || !c.Value.MoveNext()) { coroutines.Remove(c); }
            }
            Each("LateUpdate");
            GUI.drawn.Clear();
            Each("OnGUI");
            foreach (KeyValuePair<GameObject, float> d in destroys.FindAll(d => d.Value <= Time.time))
            {
                destroys.Remove(d);
                Remove(d.Key);
            }
            if (Application.isLoadingLevel)
            {
                objects.FindAll(g => !g.keep).ForEach(Remove);
                Application.loadedLevelName = Application.levelToLoad;
                Application.levelToLoad = null;
                if (onLoadLevel != null) { onLoadLevel(Application.loadedLevelName); }
            }
            Input.touches.Clear();
            Input.keys.Clear();
            GUI.pressed = null;
            GUI.typed = null;
        }

        // Start runs once, before the first Update of an enabled behaviour.
        static void Each(string method)
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Behaviour b in g.components.FindAll(c => c is MonoBehaviour))
                {
                    if (!b.enabled || !objects.Contains(g)) { continue; }
                    if (method == "OnGUI") { GUI.color = Color.white; GUI.skin = null; }
                    if (method != "Start") { Call(b, method); }
                    else if (!b.started) { b.started = true; Call(b, method); }
                }
            }
        }

        static void Remove(GameObject g)
        {
            if (!objects.Remove(g)) { return; }
            foreach (Component c in g.components)
            {
                if (c is Behaviour) { ((Behaviour)c).enabled = false; }
            }
        }

        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            Time.time = 0;
            Application.loadedLevelName = Application.levelToLoad = null;
            PlayerPrefs.prefs.Clear();
            Screen.width = 800;
            Screen.height = 480;
        }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Application
    {
        public static string loadedLevelName, levelToLoad;
        public static bool isLoadingLevel { get { return levelToLoad != null; } }
        public static void LoadLevel(string name) { levelToLoad = name; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in memory only and Engine.Reset empties them, while Unity's PlayerPrefs are
        /// saved between runs.
        /// </summary>
        public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly List<KeyCode> keys = new List<KeyCode>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Debug
    {
        /// <summary>
        /// Log and LogError write to standard error, not to Unity's console.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing, while Unity draws a sphere in the scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    // A real HTTP GET of its url; a coroutine that yields it goes on once the answer is in.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> download;
        string answer;
        string failure;
        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
            download = client.GetStringAsync(url);
        }

        public string text { get { Wait(); return answer; } }
        public string error { get { Wait(); return failure; } }

        internal void Wait()
        {
            if (answer != null) { return; }
            try
            {
                answer = download.Result;
            }
            catch (AggregateException e)
            {
                answer = "";
                failure = e.InnerException.Message;
                Debug.LogError("WWW " + url + ": " + failure);
            }
        }
    }
}
