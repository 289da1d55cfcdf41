// Stand-in for the Unity engine core (not the engine): objects, components, the Transform hierarchy,
// and the Engine class that does the engine's part for the console host: the frame loop with
// Awake / OnEnable / Start / Update / LateUpdate / OnDisable, messages, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Scene().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Engine.Instantiate(source);
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            // This gives back the copied GameObject even when original is a component, unlike
            // Unity, which gives back the copy's matching component.
            return Engine.Instantiate(source, position, rotation);
        }

        public override string ToString() => name;
    }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keptOnLoad;
        internal bool isPrefab;
        internal bool fresh;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the component types passed, only RectTransform has any effect; the others are not
            // added, unlike Unity, which adds each one.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy =>
            !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (isPrefab || Engine.Loading) return;
            if (!fresh && (transform.parent == null || transform.parent.gameObject.activeInHierarchy))
                Engine.Print(name + (value ? " shown" : " hidden"));
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (!Engine.Loading && !isPrefab && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Only an exact name matches, unlike Unity, where a name containing '/' is followed as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.Scene().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public AudioSource audio => GetComponent<AudioSource>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        internal bool awoken, started, enabledCalled;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>() => FindInChildren<T>(transform);

        static T FindInChildren<T>(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return default;
            T found = t.gameObject.GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in t.children)
            {
                found = FindInChildren<T>(child);
                if (found != null) return found;
            }
            return default;
        }

        internal Component Copy() => (Component)MemberwiseClone();

        /// <summary>Engine components with lists or dictionaries give the copy its own.</summary>
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                OnEnabledChanged();
                if (awoken && gameObject.activeInHierarchy && !Engine.Loading)
                {
                    if (value) Engine.Enable(this);
                    else Engine.Disable(this);
                }
            }
        }

        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddTimer(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int wakeFrame;
        internal bool atEndOfFrame;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentValue;
            set
            {
                Vector3 world = position;
                Quaternion worldRotation = rotation;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = world;
                rotation = worldRotation;
            }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (worldPositionStays) { parent = p; return; }
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            // World position and rotation combine only the parents' positions and rotations. There
            // is no scale, unlike Unity, whose world position also applies each parent's
            // localScale.
            get => parentValue == null ? localPosition : parentValue.position + parentValue.rotation * localPosition;
            set => localPosition = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

        public void Translate(Vector3 translation, Space relativeTo) =>
            position = position + (relativeTo == Space.World ? translation : rotation * translation);

        /// <summary>
        /// Only direct children are searched, by exact name, unlike Unity's Transform.Find, which
        /// also takes a '/'-separated path down the hierarchy.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>
    /// The engine's part, run by the console host: the scene's objects, the frame loop, messages,
    /// timers, coroutines and what a player would see and hear, printed.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<(Object target, double at)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double gameTime, realTime;
        internal static Vector2? touch;
        internal static string dataPath;

        /// <summary>While the host builds the scene, components wait for Load to wake them.</summary>
        public static bool Loading = true;

        /// <summary>Everything printed, in order; Output also writes it (the console, unless a test turns it off).</summary>
        public static List<string> Printed = new List<string>();
        public static Action<string> Output = Console.WriteLine;

        /// <summary>A script's exception is printed and the frame goes on, as in the engine; tests make it throw.</summary>
        public static bool Strict;

        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float repeat;
            internal int frame;
        }

        public static void Print(string line)
        {
            Printed.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>A new, empty world: no objects, time at zero, saved data read again from the folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            objects = new List<GameObject>();
            timers = new List<Timer>();
            routines = new List<Coroutine>();
            doomed = new List<(Object, double)>();
            Printed = new List<string>();
            gameTime = realTime = 0;
            touch = null;
            Loading = true;
            dataPath = persistentDataPath;
            Time.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Application.Reset();
            Social.Reset();
            LeanTween.Reset();
            AndroidJavaObject.Reset();
            AppStore.Reset();
        }

        public static IEnumerable<GameObject> Scene() => objects.Where(go => !go.destroyed && !go.isPrefab);

        /// <summary>Takes an object and its children out of the scene: a prefab, only copied by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) MakePrefab(child.gameObject);
            return go;
        }

        /// <summary>Ends the scene's loading: Awake and OnEnable of every active object, in order.</summary>
        public static void Load()
        {
            Loading = false;
            foreach (GameObject go in Scene().ToList())
                if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Awaken(c);
        }

        /// <summary>Loads the scene again: every object not kept by DontDestroyOnLoad goes, then build makes the new one.</summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject go in Scene().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                DestroyNow(go);
            Loading = true;
            build();
            Load();
        }

        public static void TouchDown(float x, float y) => touch = new Vector2(x, y);

        public static void TouchUp() => touch = null;

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        static IEnumerable<Behaviour> Live() => Scene().ToList().Where(go => go.activeInHierarchy)
            .SelectMany(go => go.components.ToList()).OfType<Behaviour>();

        public static void Frame()
        {
            Time.Advance(FrameTime);
            gameTime += Time.deltaTime;
            realTime += FrameTime;
            foreach (Behaviour b in Live().Where(b => b is MonoBehaviour && !b.started).ToList())
            {
                if (!b.enabled || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                b.started = true;
                Call(b, "Start");
            }
            Broadcast("Update");
            RunTimers();
            RunRoutines(false);
            foreach (Animator a in Live().OfType<Animator>().ToList()) if (a.enabled) a.Tick(Time.deltaTime);
            LeanTween.Tick(Time.deltaTime);
            Broadcast("LateUpdate");
            CheckVisibility();
            RunRoutines(true);
            foreach (var d in doomed.Where(d => d.at <= gameTime).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.target);
            }
            foreach (GameObject go in Scene().Where(g => g.fresh).ToList())
            {
                go.fresh = false;
                if (go.activeInHierarchy && go.transform.parent == null) Print(go.name + " appears at " + Format(go.transform.position));
            }
        }

        /// <summary>Prints a text that changes on screen; gives back the new text.</summary>
        internal static string ShowText(Component c, string before, string after)
        {
            if (after != before && !Loading) Print(c.gameObject.name + " text \"" + after + "\"");
            return after;
        }

        /// <summary>Calls a per-frame message on every started behaviour still enabled and active when its turn comes.</summary>
        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live().Where(b => b is MonoBehaviour && b.started).ToList())
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
        }

        public static string Format(Vector3 v) => string.Format("({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);

        static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (Renderer r in Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Renderer>().ToList())
            {
                bool seen = r.enabled && cam.Sees(r.transform.position);
                if (seen == r.visible) continue;
                r.visible = seen;
                SendMessage(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        /// <summary>Calls a method of each behaviour on the object that has it, as SendMessage does.</summary>
        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            // An object where no behaviour has the method gets nothing, silently, unlike Unity's
            // default SendMessage, which logs an error when there is no receiver.
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour && FindMethod(c.GetType(), method) != null) Call(c, method, args);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : null).ToArray();
            try
            {
                object result = m.Invoke(target, values);
                if (result is IEnumerator routine && (name == "Start" || name.StartsWith("On")))
                    StartRoutine((MonoBehaviour)target, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                if (Strict) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Print("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException.Message);
                return null;
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is string s)
            {
                if (type == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(value, type);
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && !c.destroyed) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enabledCalled) return;
            b.enabledCalled = true;
            if (b is MonoBehaviour) Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            routines.RemoveAll(r => r.owner == b);
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!c.awoken) Awaken(c);
                else if (c is Behaviour b && b.enabled) Enable(b);
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b) Disable(b);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static GameObject Instantiate(GameObject source, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            bool loading = Loading;
            Loading = true;
            GameObject copy = CopyTree(source, map);
            Loading = loading;
            copy.name = source.name + "(Clone)";
            foreach (GameObject go in map.Values.OfType<GameObject>()) go.fresh = !Loading;
            foreach (Component c in map.Values.OfType<MonoBehaviour>()) Remap(c, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!Loading && copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Where(c => c != source.transform))
            {
                // Every field is copied, private non-serialized ones included, unlike Unity, which
                // copies only serialized fields and leaves the others at their initial values.
                Component twin = c.Copy();
                twin.awoken = twin.started = twin.enabledCalled = false;
                twin.OnCopied();
                copy.Attach(twin);
                map[c] = twin;
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only single fields and arrays are pointed at the copy. A List of references
                    // still points into the original, unlike Unity, which remaps serialized lists
                    // as well.
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object twin)) f.SetValue(c, twin);
                    else if (f.GetValue(c) is Object[] array && array.Any(a => a != null && map.ContainsKey(a)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object t2)) copy[i] = t2;
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object target, float delay)
        {
            doomed.Add((target, delay > 0 ? gameTime + delay : gameTime));
        }

        static void DestroyNow(Object target)
        {
            if (target == null || target.destroyed) return;
            if (target is Component c)
            {
                if (c is Behaviour b && c.gameObject.activeInHierarchy) Disable(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                timers.RemoveAll(t => t.owner == c);
                return;
            }
            if (target is not GameObject go)
            {
                target.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (Component comp in go.components)
            {
                comp.destroyed = true;
                timers.RemoveAll(t => t.owner == comp);
                routines.RemoveAll(r => r.owner == comp);
            }
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, at = gameTime + Math.Max(delay, 0f), repeat = repeat, frame = Time.frameCount });
        }

        static void RunTimers()
        {
            foreach (Timer due in timers.Where(t => t.at <= gameTime + 1e-6 && t.frame < Time.frameCount).OrderBy(t => t.at).ToList())
            {
                if (!timers.Contains(due)) continue;
                if (due.repeat > 0) due.at += due.repeat;
                else timers.Remove(due);
                if (!due.owner.destroyed) Call(due.owner, due.method);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToList())
                if (c.atEndOfFrame == endOfFrame && c.wakeFrame <= Time.frameCount && c.wakeAt <= gameTime + 1e-6 && routines.Contains(c)) Step(c);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                routines.Remove(c);
                if (Strict) throw;
                Print("Exception in coroutine of " + c.owner.GetType().Name + ": " + e.Message);
                return;
            }
            if (!more) { routines.Remove(c); return; }
            object y = c.routine.Current;
            // A yielded Coroutine or any other object is treated like null and resumes the next
            // frame, unlike Unity, where yielding a Coroutine waits until that one finishes.
            c.atEndOfFrame = y is WaitForEndOfFrame;
            c.wakeAt = y is WaitForSeconds w ? gameTime + w.seconds : 0;
            c.wakeFrame = c.atEndOfFrame ? Time.frameCount : Time.frameCount + 1;
        }
    }
}
