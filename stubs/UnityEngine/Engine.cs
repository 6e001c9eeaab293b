// Stand-in for Unity: the engine core - the world of objects, messages by reflection, the frame loop with
// coroutines and Invoke, Destroy, Instantiate, Time, the yield instructions, and the StandIn driver class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The stand-in's own surface (not Unity API): drives the frame loop and sets up the world for tests and the host.
    public static class StandIn
    {
        public static Dictionary<string, Object> Assets { get; } = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();
        public static List<string> LoadedScenes { get; } = new List<string>();
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static Action<string, object[]> Activity { get; set; }
        public static Func<string, byte[]> Web { get; set; }
        public static string DataFolder { get; set; }
        public static int ScreenWidth { get; set; } = 1920;
        public static int ScreenHeight { get; set; } = 1080;
        public static Vector3 MousePosition { get; set; }
        public static bool MouseButton { get; set; }

        static string tempFolder;
        static StandIn() { NewDataFolder(); }
        static void NewDataFolder()
        {
            if (tempFolder != null) try { Directory.Delete(tempFolder, true); } catch (Exception) { }
            tempFolder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            DataFolder = tempFolder;
        }

        public static void Step(float seconds = 1f / 60f) => World.Step(seconds);
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60f - 1e-3f);
            for (int i = 0; i < n; i++) World.Step(1f / 60f);
        }

        // A new dormant root GameObject (an asset outside every scene), registered in Assets under name.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name, false) { dormantRoot = true };
            World.roots.Add(go);
            Assets[name] = go;
            return go;
        }

        // A Collision2D whose other object is `other`, as the physics engine would report it; with no physics here,
        // tests send the collision messages (OnCollisionStay2D...) themselves.
        public static Collision2D Collision(GameObject other) => new Collision2D { other = other };

        public static void Reset()
        {
            foreach (var go in World.roots.ToArray()) World.MarkDestroyed(go);
            foreach (var o in Assets.Values) if (o is GameObject g) World.MarkDestroyed(g); else if ((object)o != null) o.destroyed = true;
            foreach (var b in AssetBundle.loaded.Values) b.destroyed = true;
            World.roots.Clear(); World.monos.Clear(); World.coroutines.Clear(); World.invokes.Clear();
            World.pendingDestroy.Clear(); World.pendingWWW.Clear();
            Assets.Clear(); Scenes.Clear(); LoadedScenes.Clear(); AssetBundle.loaded.Clear();
            World.frame = 0; World.time = 0; World.unscaledTime = 0;
            Time.timeScale = 1f; Time.deltaTime = 0f; Time.unscaledDeltaTime = 0f; Time.fixedDeltaTime = 0.02f;
            PlayerPrefs.values.Clear();
            Activity = null; Web = null; Platform = RuntimePlatform.WindowsPlayer;
            ScreenWidth = 1920; ScreenHeight = 1080;
            MousePosition = Vector3.zero; MouseButton = false; Input.Reset();
            SceneManager.ResetState();
            Debug.unityLogger.logEnabled = true;
            Random.InitState(0);
            NewDataFolder();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)World.time;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> onCompleted;
        public bool isDone { get; private set; }
        /// <summary>
        /// Progress is only 0 before completion and 1 after it, unlike Unity, which reports values
        /// in between while the operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        // A handler added after completion runs at once, as in Unity.
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) World.Call(() => value?.Invoke(this)); else onCompleted += value; }
            remove { onCompleted -= value; }
        }
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            var h = onCompleted; onCompleted = null;
            if (h != null) World.Call(() => h(this));
        }
        internal static AsyncOperation Done() { var a = new AsyncOperation(); a.isDone = true; return a; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal World.Wait wait;
        internal int resumeFrame;
        internal double until;
        internal object waitObj;
        internal Coroutine nested;   // implicit child started by yielding an IEnumerator
        internal List<Coroutine> waiters;
        internal Coroutine() { }
    }

    internal static class World
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Child, Async, Custom }
        internal sealed class InvokeEntry { internal MonoBehaviour owner; internal string method; internal double time; internal float repeat; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> monos = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<WWW> pendingWWW = new List<WWW>();
        internal static int frame, phase;   // phase: 0 outside Step, else the step number running
        internal static double time, unscaledTime;

        // ---- frame loop ----
        internal static void Step(float dt)
        {
            frame++;
            phase = 1;
            // deltaTime is the step passed in times timeScale with no upper limit, where Unity
            // clamps it to Time.maximumDeltaTime.
            Time.unscaledDeltaTime = dt; Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime; unscaledTime += dt;
            Input.NewFrame();
            // Every pending WWW finishes at the start of the next step, however large, where Unity
            // completes a download only after the network transfer ends.
            foreach (var w in pendingWWW.ToArray()) w.Finish();
            pendingWWW.Clear();
            try
            {
                phase = 2; SceneManager.ProcessPending();
                phase = 3;
                foreach (var mb in monos.ToArray())
                    if (!mb.started && mb.awoken && mb.m_Enabled && !mb.destroyed && mb.m_GameObject.Live)
                    {
                        mb.started = true;
                        var m = Msgs(mb.GetType()).Start;
                        if (m != null) { var r = Invoke(mb, m, null); if (r is IEnumerator e) StartCoroutine(mb, e, null); }
                    }
                // This loop sends no FixedUpdate and runs no physics step between Start and
                // Update, unlike Unity, which calls FixedUpdate on the fixed timestep each frame
                // as needed.
                phase = 4;
                RunUpdate(true);
                RunInvokes();
                phase = 5;
                foreach (var co in coroutines.ToArray())
                {
                    if (!Object.Alive(co.owner)) co.done = true;
                    if (co.done || !OwnerOk(co) || frame < co.resumeFrame) continue;
                    bool go = co.wait switch
                    {
                        Wait.Frame => true,
                        Wait.Seconds => time >= co.until - 1e-4,
                        Wait.Async => ((AsyncOperation)co.waitObj).isDone,
                        Wait.Custom => !Check(() => ((CustomYieldInstruction)co.waitObj).keepWaiting),
                        _ => false
                    };
                    if (go) Advance(co);
                }
                phase = 6;
                RunUpdate(false);
                phase = 7;
                foreach (var co in coroutines.ToArray())
                    if (!co.done && co.wait == Wait.EndOfFrame && frame >= co.resumeFrame && OwnerOk(co)) Advance(co);
                phase = 8;
                var dead = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in dead) DestroyNow(o);
            }
            finally { phase = 0; }
            coroutines.RemoveAll(c => c.done);
            monos.RemoveAll(m => m.destroyed);
        }

        static bool Check(Func<bool> f) { try { return f(); } catch (Exception e) { Debug.LogException(e); return false; } }

        static void RunUpdate(bool early)
        {
            foreach (var mb in monos.ToArray())
            {
                if (!mb.started || !mb.m_Enabled || mb.destroyed || !mb.m_GameObject.Live) continue;
                var m = early ? Msgs(mb.GetType()).Update : Msgs(mb.GetType()).LateUpdate;
                if (m != null) Invoke(mb, m, null);
            }
        }

        // Invoke keeps running while its component exists, also when its object is inactive.
        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (!Object.Alive(e.owner)) { invokes.Remove(e); continue; }
                if (e.time > time + 1e-4) continue;
                if (e.repeat < 0) invokes.Remove(e); else e.time += Math.Max(e.repeat, 1e-3f);
                var m = FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {e.owner.GetType().Name}.{e.method} couldn't be called.");
                else Invoke(e.owner, m, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat) =>
            invokes.Add(new InvokeEntry { owner = mb, method = method, time = time + delay, repeat = repeat });

        // ---- coroutines ----
        static bool OwnerOk(Coroutine co) => Object.Alive(co.owner) && co.owner.m_GameObject.Live;

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.m_GameObject.Live)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.m_GameObject.m_Name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                object y = co.routine.Current;
                co.resumeFrame = frame + 1;
                co.waitObj = y;
                switch (y)
                {
                    case WaitForSeconds w: co.wait = Wait.Seconds; co.until = time + w.seconds; return;
                    case WaitForEndOfFrame _: co.wait = Wait.EndOfFrame; if (phase > 0 && phase < 7) co.resumeFrame = frame; return;
                    case Coroutine c:
                        if (c.done) continue;
                        (c.waiters ??= new List<Coroutine>()).Add(co); co.wait = Wait.Child; return;
                    case AsyncOperation _: co.wait = Wait.Async; return;
                    case CustomYieldInstruction _: co.wait = Wait.Custom; return;
                    case IEnumerator e:
                        var child = new Coroutine { owner = co.owner, routine = e };
                        coroutines.Add(child);
                        co.nested = child;
                        Advance(child);
                        if (child.done) co.wait = Wait.Frame;
                        else { (child.waiters ??= new List<Coroutine>()).Add(co); co.wait = Wait.Child; }
                        return;
                    default: co.wait = Wait.Frame; return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            var ws = co.waiters; co.waiters = null;
            if (ws != null) foreach (var w in ws) if (!w.done && OwnerOk(w)) Advance(w);
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            for (int i = 0; i < coroutines.Count; i++) if (!coroutines[i].done && which(coroutines[i])) Kill(coroutines[i]);
        }
        static void Kill(Coroutine co) { for (; co != null && !co.done; co = co.nested) co.done = true; }

        // ---- messages ----
        internal sealed class MsgSet { internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy; }
        static readonly Dictionary<Type, MsgSet> msgCache = new Dictionary<Type, MsgSet>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> namedCache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MsgSet Msgs(Type t)
        {
            if (msgCache.TryGetValue(t, out var s)) return s;
            s = new MsgSet
            {
                Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
                OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0)
            };
            msgCache[t] = s;
            return s;
        }

        // The most derived method of that name and parameter count, private ones and base classes included.
        internal static MethodInfo FindMethod(Type t, string name, int paramCount)
        {
            var key = (t, name, paramCount);
            if (methodCache.TryGetValue(key, out var m)) return m;
            foreach (var c in Named(t, name))
                if (c.GetParameters().Length == paramCount) { m = c; break; }
            methodCache[key] = m;
            return m;
        }

        static MethodInfo[] Named(Type t, string name)
        {
            if (namedCache.TryGetValue((t, name), out var r)) return r;
            var l = new List<MethodInfo>();
            for (Type k = t; k != null && k != typeof(Object); k = k.BaseType)
                foreach (var m in k.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
            return namedCache[(t, name)] = l.ToArray();
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
        internal static void Call(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
        {
            go.Check();
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go.comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    foreach (var m in Named(mb.GetType(), name))
                    {
                        var ps = m.GetParameters();
                        if (ps.Length == 0) Invoke(mb, m, null);
                        else if (ps.Length == 1 && hasArg && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                            Invoke(mb, m, new[] { value });
                        else continue;
                        received = true;
                        break;
                    }
                }
            if (!received) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // ---- objects ----
        internal static IEnumerable<GameObject> LiveObjects(bool rootsOnly = false)
        {
            foreach (var r in roots.ToArray())
            {
                if (r.destroyed || r.dormantRoot) continue;
                if (rootsOnly) { yield return r; continue; }
                var stack = new Stack<Transform>();
                stack.Push(r.m_Transform);
                while (stack.Count > 0)
                {
                    var t = stack.Pop();
                    if (t.destroyed) continue;
                    yield return t.m_GameObject;
                    for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
                }
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var l = new List<GameObject> { go };
            for (int i = 0; i < l.Count; i++) foreach (var c in l[i].m_Transform.children) l.Add(c.m_GameObject);
            return l;
        }

        internal static void Unlink(Transform t)
        {
            if (t.m_Parent != null) t.m_Parent.children.Remove(t); else roots.Remove(t.m_GameObject);
        }

        static readonly Dictionary<Type, Type[]> required = new Dictionary<Type, Type[]>();
        internal static Component NewComponent(Type type, GameObject go)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException($"AddComponent: '{type}' is not a component type that can be added.");
            if (!required.TryGetValue(type, out var req))
                required[type] = req = Array.ConvertAll(type.GetCustomAttributes(typeof(RequireComponent), true), a => ((RequireComponent)a).type);
            foreach (var rt in req) if (rt != null && go.GetComponent(rt) == null) NewComponent(rt, go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.comps.Add(c);
            if (c is MonoBehaviour mb) monos.Add(mb);
            return c;
        }

        // Brings every MonoBehaviour under go in line with its object's state: Awake on first becoming live,
        // OnEnable/OnDisable as live-and-enabled changes; coroutines stop when the object stops being live.
        internal static void Refresh(GameObject go)
        {
            foreach (var g in Subtree(go))
                foreach (var c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (!mb.awoken && g.Live)
                    {
                        mb.awoken = true;
                        var a = Msgs(mb.GetType()).Awake;
                        if (a != null) Invoke(mb, a, null);
                    }
                    bool on = mb.awoken && !mb.destroyed && mb.m_Enabled && g.Live;
                    if (on && !mb.enabledSent)
                    {
                        mb.enabledSent = true;
                        var m = Msgs(mb.GetType()).OnEnable;
                        if (m != null) Invoke(mb, m, null);
                    }
                    else if (!on && mb.enabledSent)
                    {
                        mb.enabledSent = false;
                        var m = Msgs(mb.GetType()).OnDisable;
                        if (m != null) Invoke(mb, m, null);
                    }
                    if (!g.Live) StopCoroutines(co => co.owner == mb);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all)
                    foreach (var c in g.comps.ToArray())
                        if (c is MonoBehaviour mb && mb.enabledSent)
                        {
                            mb.enabledSent = false;
                            var m = Msgs(mb.GetType()).OnDisable;
                            if (m != null) Invoke(mb, m, null);
                        }
                foreach (var g in all)
                    foreach (var c in g.comps.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            var m = Msgs(mb.GetType()).OnDestroy;
                            if (m != null) Invoke(mb, m, null);
                        }
                if (go.destroyed) return;
                Unlink(go.m_Transform);
                MarkDestroyed(go);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.enabledSent) { mb.enabledSent = false; var m = Msgs(mb.GetType()).OnDisable; if (m != null) Invoke(mb, m, null); }
                    if (mb.awoken) { var m = Msgs(mb.GetType()).OnDestroy; if (m != null) Invoke(mb, m, null); }
                    StopCoroutines(co => co.owner == mb);
                    invokes.RemoveAll(i => i.owner == mb);
                }
                comp.m_GameObject?.comps.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // Marks a hierarchy destroyed without messages.
        internal static void MarkDestroyed(GameObject go)
        {
            foreach (var g in Subtree(go))
            {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                var o = original.Clone();
                o.destroyed = false;
                o.m_Name = original.m_Name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var copy = CloneTree(src, map, pairs);
            foreach (var (o, c) in pairs) CopyFields(o, c, map, 0);
            copy.m_Name = src.m_Name + "(Clone)";
            if (parent == null && pos == null) { pos = src.m_Transform.position; rot = src.m_Transform.rotation; }
            copy.m_Transform.m_Parent = parent;
            if (parent != null) parent.children.Add(copy.m_Transform); else roots.Add(copy);
            if (pos.HasValue) { copy.m_Transform.position = pos.Value; copy.m_Transform.rotation = rot.Value; }
            Refresh(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.m_Name, false) { m_Active = src.m_Active, m_Tag = src.m_Tag, m_Layer = src.m_Layer, hideFlags = src.hideFlags };
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            pairs.Add((src.m_Transform, g.m_Transform));
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = g;
                g.comps.Add(n);
                if (n is MonoBehaviour mb) monos.Add(mb);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var t in src.m_Transform.children)
            {
                if (t.destroyed) continue;
                var cg = CloneTree(t.m_GameObject, map, pairs);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.children.Add(cg.m_Transform);
            }
            return g;
        }

        // Serialized fields as Unity sees them: public or [SerializeField], not static/readonly/[NonSerialized],
        // of a serializable type.
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var r)) return r;
            var l = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, true))
                        l.Add(f);
            return fieldCache[t] = l.ToArray();
        }

        static bool Serializable(Type t, bool allowCollection)
        {
            // Any value type counts as serializable here, while Unity serializes a custom struct
            // only when it is marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && Serializable(t.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        // Object references inside the copied hierarchy point at their copies; others stay.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (depth >= 10) return null;
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            try { n = Activator.CreateInstance(t, true); } catch (Exception) { }
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
