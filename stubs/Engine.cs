// Stand-in for the Unity engine (not Unity itself): objects, components, the lifecycle and the
// frame loop, written from what the game's scripts call. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { if (o) Host.toDestroy.Add(o); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            if (root.activeSelf) root.Activate();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.active = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            // The copy keeps the source's local position and rotation as its own even though it
            // has no parent; Unity gives a clone made without a parent the original's world
            // position and rotation, which differs once the source sits under a moved parent.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        // Copies what Unity serializes: public or [SerializeField] fields of plain, Unity object,
        // struct, [Serializable] class, array or List types; references into the cloned
        // hierarchy point at the copy.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly
                        || f.FieldType.IsInterface || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool ok;
                    var value = CopyValue(f.GetValue(from), map, out ok);
                    if (ok) f.SetValue(to, value);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, out bool ok)
        {
            ok = true;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var o = v as Object;
            if ((object)o != null) return map.ContainsKey(o) ? map[o] : o;
            var t = v.GetType();
            if (v is Array)
            {
                var a = (Array)v;
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, out ok), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var c = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) c.Add(CopyValue(x, map, out ok));
                return c;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                var c = Activator.CreateInstance(t);
                CopyFields(v, c, t, map);
                return c;
            }
            ok = false;
            return null;
        }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal List<IDisposable> disposeOnDestroy = new List<IDisposable>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Host.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
            var component = Attach((Component)Activator.CreateInstance(type));
            if (activeInHierarchy && component is Behaviour) ((Behaviour)component).Wake();
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            // This stub includes components on inactive children, and on this object when it is
            // inactive; Unity's GetComponentsInChildren<T>() skips inactive objects unless
            // includeInactive is true.
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Changed(was);
        }

        internal void Changed(bool was)
        {
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal void Activate()
        {
            foreach (var b in GetComponents<Behaviour>()) b.Wake();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var b in GetComponents<Behaviour>().Where(b => b.enabledCalled))
            {
                b.enabledCalled = false;
                b.Send("OnDisable");
            }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Deactivate();
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Deactivate();
            foreach (var b in GetComponents<Behaviour>().Where(b => b.awoken)) b.Send("OnDestroy");
            foreach (var d in disposeOnDestroy) d.Dispose();
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            Host.objects.Remove(this);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var b in GetComponents<Behaviour>()) received |= b.Send(methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            // This stub matches the whole name only; Unity's GameObject.Find also accepts a
            // hierarchy path such as a/b.
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag string works here, and an unknown one gives an empty array; Unity throws for
            // a tag not defined in its tag manager.
            return Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool awoken, enabledCalled, started;
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        /// <summary>
        /// Behaviour has no enabled flag in this stub, so every Behaviour gets OnEnable when its
        /// object becomes active; Unity skips OnEnable for a disabled component.
        /// </summary>
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (!enabledCalled && !destroyed)
            {
                enabledCalled = true;
                Send("OnEnable");
            }
        }

        // Calls a message method by name, private or public, declared here or on a base class.
        internal bool Send(string methodName, object value = null)
        {
            string key = GetType().FullName + "." + methodName;
            MethodInfo[] found;
            if (!methods.TryGetValue(key, out found))
            {
                var list = new List<MethodInfo>();
                for (var t = GetType(); t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == methodName && m.GetParameters().Length <= 1));
                methods[key] = found = list.ToArray();
            }
            var method = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
            if (method == null) return false;
            method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (c.Step()) Host.coroutines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Host.scaledTime + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame = Host.frameCount;

        // Runs to the next yield; false when the routine has ended.
        internal bool Step()
        {
            var wait = routine.Current as YieldInstruction;
            if (wait != null && !wait.Done()) return true;
            return routine.MoveNext();
        }
    }

    public abstract class YieldInstruction
    {
        internal abstract bool Done();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly double due;
        public WaitForSeconds(float seconds) { due = Host.scaledTime + seconds; }
        internal override bool Done() { return Host.scaledTime >= due - 1e-6; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        internal override bool Done() { return predicate(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// World position is the sum of local positions up the chain, and rotation is never
        /// combined with a parent's; Unity also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                var world = position;
                Attach(value);
                position = world;
                gameObject.Changed(was);
            }
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = Host.FrameSeconds;
    }
}
