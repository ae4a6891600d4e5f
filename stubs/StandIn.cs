// A plain stand-in for the Unity engine, not Unity. StandIn is the host's part: it holds the
// scene, runs the player loop one frame at a time (Start, FixedUpdate and the physics step,
// Update, OnGUI, then the frame's Destroy calls), and clones objects for Instantiate. Time, Input,
// Application, Screen, Debug and Resources are here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTimeLeft;

        /// <summary>Set by Application.Quit: the start's run ends.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

        internal static IEnumerable<GameObject> Hierarchy(GameObject root, bool activeOnly)
        {
            if (activeOnly && !root.activeSelf) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject, activeOnly)) yield return g;
        }

        /// <summary>Empties the scene and resets time, input and Random.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            toDestroy.Clear();
            fixedTimeLeft = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.Reset();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>
        /// Unlike Unity, there is no LateUpdate, OnEnable, OnDisable or collision message, and
        /// OnGUI runs once per frame, where Unity may call it several times for its layout and
        /// repaint events.
        /// </summary>
        public static void Frame()
        {
            Input.BeginFrame();
            Time.BeginFrame();
            Call(null);
            fixedTimeLeft += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTimeLeft >= Time.fixedDeltaTime * 0.999f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                foreach (Rigidbody rb in Snapshot().OfType<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Call("Update");
            Call("OnGUI");
            DestroyPending();
        }

        static List<Component> Snapshot() =>
            ActiveObjects().ToList().SelectMany(g => g.components.ToList()).Where(c => !c.destroyed).ToList();

        // With no name, it only starts what has not started yet.
        static void Call(string name)
        {
            foreach (Component c in Snapshot())
            {
                if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    // An IEnumerator Start only builds its iterator here, where Unity would run it
                    // as a coroutine.
                    Invoke(mb, "Start");
                }
                if (name != null) Invoke(mb, name);
            }
        }

        static void Invoke(MonoBehaviour mb, string name)
        {
            Type type = mb.GetType();
            if (!callbacks.TryGetValue((type, name), out MethodInfo method))
            {
                // The most derived declaration, private ones of base classes included.
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                callbacks[(type, name)] = method;
            }
            // As in Unity, a script's exception is logged and the frame goes on with the others.
            try { method?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Invoke(mb, "Awake");
        }

        internal static void AwakeHierarchy(GameObject root)
        {
            foreach (GameObject g in Hierarchy(root, true).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
        }

        /// <summary>As Unity serializes them, null public arrays, lists and strings start empty.</summary>
        internal static void FillEmptyFields(MonoBehaviour mb)
        {
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(mb) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(mb, "");
                else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(t));
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is object && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                // An asset such as a texture is only marked destroyed.
                if (!(obj is GameObject || obj is Component)) { obj.destroyed = true; continue; }
                List<Component> gone = obj is GameObject g
                    ? Hierarchy(g, false).SelectMany(x => x.components).ToList()
                    : new List<Component> { (Component)obj };
                foreach (MonoBehaviour mb in gone.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed))
                    Invoke(mb, "OnDestroy");
                foreach (Component c in gone) c.destroyed = true;
                if (obj is GameObject root)
                {
                    root.transform.Unparent();
                    foreach (GameObject x in Hierarchy(root, false).ToList())
                    {
                        x.destroyed = true;
                        objects.Remove(x);
                    }
                }
                else ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        /// <summary>
        /// Instantiate: copies the object, its children and their components. References inside
        /// the copy point at the copy; collections are copied, other classes start fresh (as Unity
        /// does not serialize them). The clone is active and awake.
        /// </summary>
        internal static T Clone<T>(T original, Action<GameObject> place = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in Hierarchy(source, false))
            {
                map[g] = new GameObject(true);
                foreach (Component c in g.components) map[c] = Activator.CreateInstance(c.GetType(), true);
            }
            foreach (KeyValuePair<object, object> pair in map) CopyFields(pair.Key, pair.Value, map);

            GameObject root = (GameObject)map[source];
            root.transform.Unparent();
            root.name = source.name + "(Clone)";
            foreach (GameObject g in Hierarchy(source, false)) objects.Add((GameObject)map[g]);
            place?.Invoke(root);
            // The clone is activated even when the original is inactive, where Unity's Instantiate
            // keeps the original's active state.
            root.SetActive(true);
            return (T)map[original];
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                // Private fields are copied whether or not they carry SerializeField, where Unity
                // leaves an unserialized private field at its initial value; a field of a
                // Serializable class, which Unity would copy, keeps whatever the new instance's
                // constructor set.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    object value = f.GetValue(from);
                    if (value is null || value is string || f.FieldType.IsValueType) f.SetValue(to, value);
                    else if (value is Object) f.SetValue(to, Remap(value, map));
                    else if (value is Array a)
                    {
                        Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                        f.SetValue(to, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(Remap(item, map));
                        f.SetValue(to, copy);
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map) =>
            value != null && map.TryGetValue(value, out object copy) ? copy : value;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts 0.02 s before timeScale, where Unity measures the real time since the
        /// last frame.
        /// </summary>
        const float frameTime = 0.02f;
        static float frameDelta;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime => frameTime;
        /// <summary>Inside FixedUpdate it is the fixed step, as in Unity.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float time { get; private set; }

        internal static void BeginFrame()
        {
            frameDelta = frameTime * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            time = 0;
            frameDelta = 0;
            inFixedStep = false;
        }
    }

    /// <summary>
    /// Only these keys exist, and their numeric values differ from those of Unity's KeyCode.
    /// </summary>
    public enum KeyCode
    {
        Space, Tab, Escape, Pause, PageUp, PageDown, LeftControl,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        A, D, E, I, P, Q, R, S, W, Z
    }

    /// <summary>
    /// The keys, buttons and axes held now; the start and tests set them. A press or release is
    /// seen by GetKeyDown/GetKeyUp in the next frame only.
    /// </summary>
    public static class Input
    {
        // What is held now (set by SetKey), what the current frame sees, and what the frame before saw.
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsNow = new bool[3], buttonsBefore = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) held.Add(key); else held.Remove(key);
        }

        public static void SetMouseButton(int button, bool isHeld) => buttons[button] = isHeld;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void BeginFrame()
        {
            keysBefore.Clear();
            keysBefore.UnionWith(keysNow);
            keysNow.Clear();
            keysNow.UnionWith(held);
            Array.Copy(buttonsNow, buttonsBefore, 3);
            Array.Copy(buttons, buttonsNow, 3);
        }

        internal static void Reset()
        {
            held.Clear(); keysNow.Clear(); keysBefore.Clear(); axes.Clear();
            Array.Clear(buttons); Array.Clear(buttonsNow); Array.Clear(buttonsBefore);
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => keysNow.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key) && !keysBefore.Contains(key);
        public static bool GetMouseButton(int button) => buttonsNow[button];
        public static bool GetMouseButtonDown(int button) => buttonsNow[button] && !buttonsBefore[button];
        public static bool GetMouseButtonUp(int button) => !buttonsNow[button] && buttonsBefore[button];

        /// <summary>Horizontal and Vertical come from the arrows and WASD, plus any value set.</summary>
        public static float GetAxisRaw(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            if (axisName == "Horizontal") value += AnyHeld(KeyCode.RightArrow, KeyCode.D) - AnyHeld(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") value += AnyHeld(KeyCode.UpArrow, KeyCode.W) - AnyHeld(KeyCode.DownArrow, KeyCode.S);
            return Mathf.Clamp(value, -1, 1);
        }

        static int AnyHeld(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
    }

    /// <summary>
    /// dataPath is a folder under the system temp path, where Unity gives the game's own data
    /// folder.
    /// </summary>
    public static class Application
    {
        public static void Quit() => StandIn.QuitRequested = true;

        /// <summary>A writable folder for the game's files.</summary>
        public static string dataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "standin-data")).FullName;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 screen, where Unity reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        // Nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        // Nothing is loaded, so there is nothing to unload.
        public static void UnloadUnusedAssets() { }
    }
}
