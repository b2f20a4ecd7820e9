// Stand-in for the Unity engine's player loop: messages, the frame, coroutines, Instantiate's copy,
// 2D triggers, scene loading, and the Host API through which the example and the tests play the
// engine's own part (scenes built in code, the pointer, UI clicks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs each frame as a single pass with no fixed-step physics phase, so trigger contacts are
    /// checked once per frame, after Update, coroutines and late ticks, and just before pending
    /// destroys and scene loads.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static event Action lateTick;
        internal static bool building;
        internal static string activeScene = "", pendingScene;
        internal static int frame;
        internal static double time;

        internal static GameObject Root(Object o)
        {
            var t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }
        internal static bool InScene(GameObject o) => !o.destroyed && !Root(o).isAsset;
        internal static IEnumerable<GameObject> Live() => objects.Where(InScene).ToList();
        internal static IEnumerable<Component> SceneComponents() => Live().SelectMany(o => o.components).Where(c => !c.destroyed).ToList();

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        // A message is found by name on the most derived class that declares it, private or not.
        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var m = Find(b.GetType(), name, args.Length);
            if (m != null) Call(m, b, args);
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static void Call(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError($"{e.InnerException.GetType().Name} in {target.GetType().Name}.{m.Name}: {e.InnerException.Message}\n{e.InnerException.StackTrace}"); }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakeTree(GameObject o)
        {
            if (building || !InScene(o) || !o.activeInHierarchy) return;
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (var child in o.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (!Object.IsNull(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) DestroyNow(c);
                g.destroyed = true;
                g.transform.parent = null;
                objects.Remove(g);
                return;
            }
            if (!(o is Component comp)) { o.destroyed = true; return; }
            if (comp is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            comp.destroyed = true;
            coroutines.RemoveAll(c => c.owner == comp);
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError($"{e.GetType().Name} in coroutine of {c.owner.GetType().Name}: {e.Message}"); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.resumeFrame = frame + 1;
            // Only a WaitForSeconds delays a coroutine by time here; any other yielded value,
            // including a nested IEnumerator or a Coroutine, resumes it on the next frame, whereas
            // Unity waits for a yielded routine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        // One frame, in Unity's order: input, Start then Update, engine components, coroutines,
        // tweens, trigger contacts, then the end of frame (destroys and a pending scene load).
        internal static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Input.NextFrame();
            var live = Live().SelectMany(o => o.components).OfType<Behaviour>().ToList();
            bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && InScene(b.gameObject);
            foreach (var b in live.OfType<MonoBehaviour>())
                if (Runs(b) && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in live.OfType<MonoBehaviour>())
                if (Runs(b) && b.started) Send(b, "Update");
            foreach (var b in live) if (Runs(b)) b.Tick();
            foreach (var c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (frame >= c.resumeFrame && time >= c.resumeAt - 1e-6) Step(c);
            }
            lateTick?.Invoke();
            // Unity sends trigger messages from its physics step before Update, and also sends
            // OnTriggerStay2D while a pair keeps touching; this stub sends only enter and exit,
            // once per frame, after Update and coroutines.
            Triggers();
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                list.ForEach(DestroyNow);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        static void Triggers()
        {
            var colliders = Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled && !c.destroyed).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A pair counts here with no Rigidbody2D on either side and with no check of
                    // layers, whereas Unity needs a Rigidbody2D and applies the layer collision
                    // matrix.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Contact(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList()) Contact(a, b, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                if (!self.gameObject.destroyed)
                    foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, other);
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' is not in the build"); return; }
            Console.WriteLine("[scene] " + name);
            foreach (var o in objects.Where(o => !Root(o).persistent && o.transform.parent == null).ToList()) DestroyNow(o);
            touching.Clear();
            activeScene = name;
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var o in objects.Skip(first).Where(o => o.transform.parent == null).ToList()) AwakeTree(o);
        }

        // Instantiate copies the whole hierarchy as Unity does: serialized fields copied, arrays, lists and
        // [Serializable] classes deep, references into the copied hierarchy pointed at the copies.
        internal static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? ((Component)original).gameObject;
            var root = Clone(source, map);
            root.name += "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            root.transform.position = source.transform.position;
            AwakeTree(root);
            return map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = dst;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) Clone(child.gameObject, map).transform.parent = dst.transform;
            return dst;
        }

        static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) list.Add(Copy(item, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute))) return v;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, map);
            return copy;
        }

        internal static void Hook(Action tick) => lateTick += tick;
    }

    /// <summary>The engine's own side: what a Unity scene file, the player loop and the touch screen do.</summary>
    public static class Host
    {
        public static void AddScene(string name, Action build) => Engine.scenes[name] = build;
        public static void LoadScene(string name) => Engine.Load(name);
        public static void Frame(float seconds = 1f / 30) => Engine.Frame(seconds);
        public static void Press(Vector2 world) { Move(world); Input.held = true; }
        public static void Move(Vector2 world) => Input.pending = Camera.main.WorldToScreenPoint(world);
        public static void Release() => Input.held = false;

        /// <summary>Keeps an object out of the scene, as an asset that Instantiate copies into it.</summary>
        public static GameObject Prefab(GameObject o) { o.isAsset = true; return o; }

        /// <summary>A click on the active Button or Toggle of that name; false when there is none to click.</summary>
        public static bool Click(string objectName)
        {
            var o = Engine.Live().FirstOrDefault(g => g.name == objectName && g.activeInHierarchy && (g.GetComponent<Button>() is Button b && b.enabled || g.GetComponent<Toggle>() is Toggle t && t.enabled));
            if (o == null) return false;
            if (o.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
            else o.GetComponent<Button>().onClick.Invoke();
            Engine.EndOfFrame();
            return true;
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static List<T> All<T>() => Engine.SceneComponents().OfType<T>().ToList();

        public static void Reset()
        {
            Engine.pendingScene = null;
            foreach (var o in Engine.objects.Where(o => o.transform.parent == null).ToList()) o.persistent = false;
            foreach (var o in Engine.objects.ToList()) Engine.toDestroy.Add(o);
            Engine.EndOfFrame();
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            Engine.touching.Clear();
            Engine.scenes.Clear();
            Engine.activeScene = "";
            Time.timeScale = 1;
            Input.held = false;
            Input.NextFrame();
            PlayerPrefs.DeleteAll();
        }
    }
}
