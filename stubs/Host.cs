// Stand-in for the Unity engine's host side and platform services (not Unity itself): the frame
// loop, time, input, the application and device, saved prefs and resources. Host lets the start
// program and the tests do what the device and the player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameSeconds = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Scheduled> timers = new List<Scheduled>();
        static List<Action> later = new List<Action>();
        internal static double scaledTime;
        internal static int frameCount;
        internal static Subject<long> updates = new Subject<long>(), fixedUpdates = new Subject<long>();
        internal static Subject<bool> pauses = new Subject<bool>();

        public static bool PointerOverUI;
        public static int Vibrations;
        public static string OpenedURL;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        internal class Scheduled : IDisposable
        {
            public double due;
            public int frame;
            public Action action;
            public void Dispose() { timers.Remove(this); }
        }

        // Runs action once the scaled time has passed, on a later frame than this one.
        internal static IDisposable Schedule(TimeSpan delay, Action action)
        {
            var s = new Scheduled { due = scaledTime + delay.TotalSeconds, frame = frameCount, action = action };
            timers.Add(s);
            return s;
        }

        internal static void Later(Action action) { later.Add(action); }

        // The components of type T on the objects active in the hierarchy.
        internal static T[] Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        static IEnumerable<Behaviour> Live()
        {
            return Active<Behaviour>().Where(b => !b.destroyed && b.enabledCalled);
        }

        public static void Frame()
        {
            frameCount++;
            scaledTime += FrameSeconds * Time.timeScale;
            Behaviour[] starting;
            while ((starting = Live().Where(b => !b.started).ToArray()).Length > 0)
                foreach (var b in starting)
                    if (!b.started && b.enabledCalled && b.gameObject.activeInHierarchy)
                    {
                        b.started = true;
                        b.Send("Start");
                    }
            if (Time.timeScale > 0)
            {
                // Each frame runs exactly one FixedUpdate and one physics step of 0.02 s times
                // timeScale, whereas Unity frames vary in length and may run zero or several fixed
                // steps.
                foreach (var b in Live().Where(b => b.started).ToArray()) if (b) b.Send("FixedUpdate");
                fixedUpdates.OnNext(frameCount);
                Physics2D.Step(FrameSeconds * Time.timeScale);
            }
            foreach (var b in Live().Where(b => b.started).ToArray()) if (b) b.Send("Update");
            updates.OnNext(frameCount);
            var now = later;
            later = new List<Action>();
            foreach (var a in now) a();
            foreach (var t in timers.ToArray())
                if (t.frame < frameCount && scaledTime >= t.due - 1e-6 && timers.Remove(t)) t.action();
            foreach (var i in invokes.ToArray())
            {
                if (!i.owner) invokes.Remove(i);
                else if (scaledTime >= i.due - 1e-6 && i.owner.gameObject.activeInHierarchy)
                {
                    if (i.rate < 0) invokes.Remove(i);
                    else i.due = Math.Max(i.due + i.rate, scaledTime);
                    i.owner.Send(i.method);
                }
            }
            foreach (var c in coroutines.ToArray())
                if (!c.owner || (c.frame < frameCount && !c.Step())) coroutines.Remove(c);
            Input.EndFrame();
            foreach (var o in toDestroy.ToArray())
            {
                if (o is GameObject) ((GameObject)o).DestroyNow();
                else o.destroyed = true;
            }
            toDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--) Frame();
        }

        // Clears all engine state: objects, subscriptions, timers, time, input, ads and device.
        public static void Reset()
        {
            foreach (var o in objects.ToArray()) o.DestroyNow();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            timers.Clear();
            later.Clear();
            Physics2D.touching.Clear();
            scaledTime = 0;
            frameCount = 0;
            Time.timeScale = 1;
            updates = new Subject<long>();
            fixedUpdates = new Subject<long>();
            pauses = new Subject<bool>();
            Input.touch = null;
            Input.mouse = Input.mouseDown = Input.mouseUp = false;
            Advertisement.queued.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PointerOverUI = false;
            Vibrations = 0;
            OpenedURL = null;
        }

        public static void Touch(float x, float y)
        {
            Input.touch = new Touch { position = new Vector2(x, y), phase = TouchPhase.Began };
        }

        public static void MoveTouch(float x, float y)
        {
            if (Input.touch == null) return;
            Input.touch = new Touch { position = new Vector2(x, y), phase = TouchPhase.Moved };
        }

        public static void Release()
        {
            if (Input.touch == null) return;
            var t = Input.touch.Value;
            t.phase = TouchPhase.Ended;
            Input.touch = t;
        }

        public static void Mouse(bool pressed)
        {
            Input.mouseDown = pressed && !Input.mouse;
            Input.mouseUp = !pressed && Input.mouse;
            Input.mouse = pressed;
        }

        // The application goes to the background (true) or comes back (false).
        public static void Background(bool paused) { pauses.OnNext(paused); }

        // How the viewer will end the next ad; until one is queued no ad is ready.
        public static void QueueAd(ShowResult result) { Advertisement.queued.Enqueue(result); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        internal static Touch? touch;
        internal static bool mouse, mouseDown, mouseUp;

        /// <summary>
        /// Reports at most one finger, unlike Unity, where touchCount counts every finger on the
        /// screen.
        /// </summary>
        public static int touchCount { get { return touch == null ? 0 : 1; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }

        /// <summary>
        /// Only button 0 is simulated, so buttons 1 and 2 always read false here, unlike Unity,
        /// which reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            if (touch == null) return;
            var t = touch.Value;
            t.phase = t.phase == TouchPhase.Ended ? TouchPhase.Canceled : TouchPhase.Stationary;
            touch = t.phase == TouchPhase.Canceled ? (Touch?)null : t;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier = "com.Company.Game";

        /// <summary>
        /// Logs the address and keeps it in Host.OpenedURL instead of opening it in a browser or
        /// app as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Opening " + url);
            Host.OpenedURL = url;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Logs and counts the call in Host.Vibrations; Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate()
        {
            Debug.Log("The device vibrates");
            Host.Vibrations++;
        }
    }

    // Kept in a file beside the running program, so that they last between runs.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in a platform store such as the registry or a plist, not a text file.
        /// </summary>
        static string File { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            if (!System.IO.File.Exists(File)) return new Dictionary<string, string>();
            return System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value.ToString();
            // Every SetInt rewrites the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value).ToArray());
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Reads Resources/<path>.json beside the running program.
    public static class Resources
    {
        /// <summary>
        /// Reads only .json files and only ever builds a TextAsset, so any other T gives null;
        /// Unity loads assets of any type from the Resources folders.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"), path + ".json");
            if (!System.IO.File.Exists(file)) return null;
            return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Json.NET fills properties and dictionaries too, which Unity's JsonUtility skips, since
        /// it only handles serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Editor drawing: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
