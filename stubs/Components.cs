// Stand-in for Unity's animator, audio, sprite, camera and particle components (not Unity
// itself): they keep the state the scripts set so that it can be read back; nothing is drawn or
// heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, string> events = new Dictionary<string, string>();

        // Host side: the clip that the trigger starts ends in an animation event calling method.
        public void AddEvent(string trigger, string method) { events[trigger] = method; }

        public void SetTrigger(string name)
        {
            parameters[name] = TriggerCount(name) + 1;
            string method;
            if (events.TryGetValue(name, out method)) Host.Later(() => { if (this) gameObject.SendMessage(method); });
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.ContainsKey(name) && (bool)parameters[name]; }
        public float GetFloat(string name) { return parameters.ContainsKey(name) ? (float)parameters[name] : 0; }

        // What the scripts have set: trigger counts, bools and floats, by name.
        public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

        // How many times the trigger has been set.
        public int TriggerCount(string name) { return parameters.ContainsKey(name) ? (int)parameters[name] : 0; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("Plays " + clip + " at " + position);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var cameras = Host.Active<Camera>();
                return cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
