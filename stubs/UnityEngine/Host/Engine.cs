// Stand-in for the Unity engine's host part: the scene's objects, the script lifecycle, Instantiate,
// Destroy, coroutines, the frame, quitting, the reset of static fields on scene load, and the
// phone's device state. No game file imports this namespace; the player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost
{
    /// <summary>The phone: its camera permission and the answer its permission dialog gives.</summary>
    public static class Device
    {
        public static bool PermissionAnswer = true;

        private static string PermissionFile { get { return Path.Combine(Application.persistentDataPath, "camera-permission"); } }

        public static bool CameraPermission
        {
            get { return File.Exists(PermissionFile); }
            set { if (value) File.WriteAllText(PermissionFile, "granted"); else File.Delete(PermissionFile); }
        }

        public static void SetAttitude(Quaternion attitude) { Input.gyro.attitude = attitude; }
        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
        public static void PressKey(KeyCode key) { Input.keyDown = key; }
    }

    public static class Engine
    {
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested;

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Timed> TimedCalls = new List<Timed>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Stopwatch Clock = new Stopwatch();
        private static Dictionary<FieldInfo, object> _statics;
        private static int _frame;

        private sealed class Timed
        {
            public float time;
            public Behaviour owner;
            public Action action;
        }

        public static void Print(string line)
        {
            lock (Output) { Output.WriteLine(line); Output.Flush(); }
        }

        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Only the first stack frame follows the message here, whereas Unity's log keeps the
            // whole trace of the exception.
            string frame = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Print(e.GetType().Name + ": " + e.Message + " " + frame);
        }

        #region Scene

        public static IEnumerable<GameObject> RootObjects { get { return Roots.ToArray(); } }

        internal static void AddRoot(GameObject g) { Roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { Roots.Remove(g); }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in Roots.ToArray())
                foreach (GameObject g in ActiveTree(root)) yield return g;
        }

        private static IEnumerable<GameObject> ActiveTree(GameObject g)
        {
            if (!g.activeInHierarchy) yield break;
            yield return g;
            foreach (Transform child in g.transform)
                foreach (GameObject c in ActiveTree(child.gameObject)) yield return c;
        }

        /// <summary>
        /// Loads a scene in the data folder: static fields go back to their values before the first
        /// scene, then build lays the scene's objects under the given inactive root and each of them
        /// wakes, in order, as it moves to the scene's root.
        /// </summary>
        public static void LoadScene(string dataFolder, Action<Transform> build)
        {
            // Unity keeps static fields across scene loads; here every writable static field of
            // the game's types is set back to the value read on the first call, and that first
            // call only records the values.
            ResetStatics();
            Roots.Clear();
            DestroyQueue.Clear();
            Coroutines.Clear();
            TimedCalls.Clear();
            QuitRequested = false;
            _frame = 0;
            Input.gyro.attitude = Quaternion.identity;
            Input.gyro.enabled = false;
            Device.PermissionAnswer = true;
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = Path.GetFullPath(dataFolder);
            Clock.Restart();

            GameObject staging = new GameObject("Scene");
            staging.SetActive(false);
            build(staging.transform);
            foreach (Transform t in staging.transform) t.SetParent(null, true);
            RemoveRoot(staging);
        }

        private static void ResetStatics()
        {
            if (_statics == null)
            {
                Assembly game = typeof(Engine).Assembly;
                HashSet<Type> types = new HashSet<Type>();
                foreach (Type t in game.GetTypes().Where(t => t.Namespace != typeof(Engine).Namespace))
                    for (Type b = t; b != null && b.Assembly == game; b = b.BaseType)
                        if (!b.ContainsGenericParameters) types.Add(b);
                _statics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly)
                    .ToDictionary(f => f, f => f.GetValue(null));
                return;
            }
            foreach (KeyValuePair<FieldInfo, object> field in _statics) field.Key.SetValue(null, field.Value);
        }

        /// <summary>Unity's quit: pause, focus loss and quit messages, then every object destroyed.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationPause", true);
            Broadcast("OnApplicationFocus", false);
            Broadcast("OnApplicationQuit");
            for (int i = Roots.Count - 1; i >= 0; i = Math.Min(i, Roots.Count) - 1) DestroyNow(Roots[i]);
            ProcessDestroyQueue();
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray())
                if (b.enableCalled) Call(b, message, args);
        }

        #endregion

        #region Frame

        /// <summary>One frame: Start where due, Update, coroutines, timed calls, end of frame, destruction.</summary>
        public static void Frame()
        {
            float now = (float)Clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            _frame++;

            // No FixedUpdate or LateUpdate is ever sent here, unlike Unity, which calls them every
            // frame around Update, so scripts that define only those messages never run their
            // bodies.
            MonoBehaviour[] behaviours = ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours)
                if (b.enableCalled && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.enableCalled && b.started && !b.destroyed) Call(b, "Update");

            foreach (Coroutine c in Coroutines.ToArray())
                if (!c.atEndOfFrame && _frame >= c.resumeFrame && Time.time >= c.resumeTime && Coroutines.Contains(c)) Resume(c);

            foreach (Timed t in TimedCalls.ToArray())
            {
                if (t.owner != null && (t.owner.destroyed || !t.owner.enableCalled)) { TimedCalls.Remove(t); continue; }
                if (Time.time < t.time) continue;
                TimedCalls.Remove(t);
                try { t.action(); } catch (Exception e) { LogException(e); }
            }

            foreach (Coroutine c in Coroutines.ToArray())
                if (c.atEndOfFrame && Coroutines.Contains(c)) Resume(c);

            ProcessDestroyQueue();
            Input.keyDown = KeyCode.None;
        }

        /// <summary>Runs the action after a delay, as long as its owner (when given) stays enabled.</summary>
        public static void After(float seconds, Behaviour owner, Action action)
        {
            TimedCalls.Add(new Timed { time = Time.time + seconds, owner = owner, action = action });
        }

        #endregion

        #region Lifecycle

        internal static void ActivationChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now && !wasActive) Activate(g);
            else if (!now && wasActive) Deactivate(g);
        }

        private static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject g)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
            {
                StopCoroutines(c => c.owner == b);
                if (b.enableCalled) SetEnabledState(b, false);
            }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (b.enableCalled == on) return;
            b.enableCalled = on;
            if (on && b is Animator animator) animator.OnEnabledByEngine();
            if (on && b is AudioSource source) source.OnEnabledByEngine();
            if (b is MonoBehaviour) Call(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls a script message by name, as Unity does; an exception is logged and the frame goes on.</summary>
        public static void Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            MethodInfo method;
            if (!Methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                Methods[(type, name)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>Calls the method on every script of the object (animation events).</summary>
        public static void SendMessage(GameObject g, string methodName)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Call(b, methodName);
        }

        #endregion

        #region Destroy

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) { Print("Destroying the transform component is not permitted."); return; }
            DestroyQueue.Add(obj);
        }

        private static void ProcessDestroyQueue()
        {
            while (DestroyQueue.Count > 0)
            {
                Object obj = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                if (obj is GameObject g) DestroyNow(g);
                else if (obj is Component c && !c.destroyed) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        private static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeInHierarchy) Deactivate(g);
            MarkDestroyed(g);
            Transform parent = g.transform.parent;
            if (parent != null) parent.children.Remove(g.transform); else RemoveRoot(g);
        }

        private static void MarkDestroyed(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
            }
            g.destroyed = true;
            foreach (Transform child in g.transform) MarkDestroyed(child.gameObject);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                StopCoroutines(x => x.owner == b);
                if (b.enableCalled) SetEnabledState(b, false);
                if (b is MonoBehaviour && b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match) { Coroutines.RemoveAll(match); }

        private static void Resume(Coroutine c)
        {
            bool running;
            try { running = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); running = false; }
            if (!running) { Coroutines.Remove(c); return; }
            // Only WaitForEndOfFrame and WaitForSeconds change the wait. Any other yielded value,
            // a nested Coroutine or IEnumerator included, resumes on the next frame, whereas Unity
            // would wait for the nested routine to finish. Example: yield return new
            // WaitForSeconds(2) at Time.time 5 resumes on the first frame at or after 7.
            object yielded = c.routine.Current;
            c.atEndOfFrame = yielded is WaitForEndOfFrame;
            c.resumeFrame = _frame + 1;
            c.resumeTime = yielded is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        #endregion

        #region Serialization

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized], of a type it can serialize.</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (Fields.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> found = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                found.InsertRange(0, t.GetFields(Members).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && IsSerializable(f.FieldType)));
            return Fields[type] = found.ToArray();
        }

        private static bool IsSerializable(Type t)
        {
            // Any struct counts here, and arrays or lists of arrays or lists pass by recursion;
            // Unity serializes a custom struct only when it is marked [Serializable] and skips
            // nested arrays and lists.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>A plain object as Unity makes one: its parameterless constructor where there is one, else no constructor.</summary>
        internal static object NewPlain(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>As Unity fills serialized fields: arrays and lists never null, strings empty, plain objects made.</summary>
        internal static void FillSerialized(object target, int depth)
        {
            // Filling gives up past depth 7 here, and CopyValue past depth 10, while Unity's
            // serializer stops at a depth of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t == typeof(string)) value = "";
                    else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass) value = NewPlain(t);
                    f.SetValue(target, value);
                }
                if (value != null && !t.IsArray && !(value is string) && !(value is Object) && t.IsClass && !(value is IList)) FillSerialized(value, depth + 1);
            }
        }

        private static void CopySerialized(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 10) return null;
            if (value is Object o) { Object copy; return map.TryGetValue(o, out copy) ? copy : o; }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            object plain = NewPlain(t);
            CopySerialized(value, plain, map, depth + 1);
            return plain;
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Copies the whole hierarchy with its serialized fields; references inside it point to the
        /// copies. The copy sits at the scene root and, if active, wakes at once.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = (original as GameObject) ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object so = (Object)Activator.CreateInstance(original.GetType(), true);
                CopySerialized(original, so, new Dictionary<Object, Object>(), 0);
                so.name = original.name + "(Clone)";
                return so;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopySerialized(pair.Key, pair.Value, map, 0);
            clone.name = source.name + "(Clone)";
            clone.activeSelfValue = source.activeSelf;
            if (clone.activeInHierarchy) Activate(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform);
            clone.activeSelfValue = parent == null ? false : source.activeSelf;
            clone.layer = source.layer;
            if (parent != null) clone.transform.SetParent(parent, false);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        #endregion
    }
}
