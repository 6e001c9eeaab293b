// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour) and attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string m) : base(m) { }
    }

    public class Object
    {
        internal bool destroyed;
        internal string m_Name = "";
        internal virtual string NameCore { get => m_Name; set => m_Name = value ?? ""; }
        public string name { get => NameCore; set => NameCore = value; }
        public HideFlags hideFlags { get; set; }

        internal virtual Object Clone() => (Object)MemberwiseClone();
        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // A destroyed object equals null; two distinct objects never equal each other.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (bn) return !Alive(a);
            if (an) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? !Alive(this) : ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => Alive(this) ? $"{name} ({GetType().FullName})" : "null";

        // Destroy takes effect at the end of the frame (StandIn.Step, step 8).
        public static void Destroy(Object obj) { if (Alive(obj)) World.pendingDestroy.Add(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (!Alive(go)) return;
            if (go.m_Transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.keep = true;
        }

        public static Object FindObjectOfType(Type t)
        {
            foreach (var go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static Object Instantiate(Object original) => World.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)World.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)World.Instantiate(original, parent, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal RectTransform m_Transform;
        internal bool m_Active = true, keep, dormantRoot;
        internal string m_Tag = "Untagged";
        internal int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            m_Name = name ?? "";
            // Every object gets a RectTransform here, whereas Unity gives a plain GameObject an
            // ordinary Transform, so GetComponent<RectTransform>() finds one on any object in this
            // stub.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            comps.Add(m_Transform);
            if (register) World.roots.Add(this);
        }

        internal void Check() { if (destroyed) throw new MissingReferenceException($"The object of type 'GameObject' has been destroyed but you are still trying to access it."); }

        public Transform transform { get { Check(); return m_Transform; } }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag settings.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        /// <summary>
        /// Any int is stored here, whereas Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }
        // Dormant: part of an asset (StandIn.Prefab) hierarchy, outside every scene.
        internal bool Dormant => m_Transform.RootGO.dormantRoot;
        internal bool Live => !destroyed && !Dormant && activeInHierarchy;

        public void SetActive(bool value)
        {
            Check();
            if (m_Active == value) return;
            m_Active = value;
            World.Refresh(this);
        }

        public Component AddComponent(Type componentType)
        {
            Check();
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return m_Transform;
            var c = World.NewComponent(componentType, this);
            World.Refresh(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            Check();
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        internal void Collect(Type type, bool includeInactive, bool first, List<Component> into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (first) return; }
            foreach (var t in m_Transform.children.ToArray())
            {
                if (first && into.Count > 0) return;
                t.m_GameObject.Collect(type, includeInactive, first, into);
            }
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            Check();
            var l = new List<Component>();
            Collect(typeof(T), includeInactive, true, l);
            return l.Count > 0 ? (T)(object)l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            Check();
            var l = new List<Component>();
            Collect(typeof(T), includeInactive, false, l);
            return l.ConvertAll(c => (T)(object)c).ToArray();
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            Check();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                var go = t.m_GameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.comps) if (!c.destroyed && c is T r) return r;
            }
            return default;
        }

        // Calls every method of that name on this object's MonoBehaviours (private too); error when none receives it.
        public void SendMessage(string methodName) => World.SendMessage(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => World.SendMessage(this, methodName, value, true);

        // Live objects only: inactive, dormant and destroyed ones are not found.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string head = i < 0 ? path : path.Substring(0, i);
                foreach (var go in World.LiveObjects(rootsOnly: true))
                {
                    if (go.m_Name != head) continue;
                    Transform t = i < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(i + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (var go in World.LiveObjects())
                if (go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object carries gives null here, including one never defined, whereas Unity
        /// throws for a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in World.LiveObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal override string NameCore { get => m_GameObject != null ? m_GameObject.m_Name : m_Name; set { if (m_GameObject != null) m_GameObject.m_Name = value ?? ""; } }
        internal void Check() { if (destroyed || m_GameObject == null) throw new MissingReferenceException($"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it."); }
        public GameObject gameObject { get { Check(); return m_GameObject; } }
        public Transform transform { get { Check(); return m_GameObject.m_Transform; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (m_GameObject != null && !destroyed) World.Refresh(m_GameObject); }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.Live;
    }

    public class MonoBehaviour : Behaviour
    {
        // State the frame loop keeps: Awake called, OnEnable sent (and not yet OnDisable), Start called.
        internal bool awoken, enabledSent, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => World.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = World.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return World.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) => World.StopCoroutines(co => co.owner == this && co.routine == routine && routine != null);
        public void StopCoroutine(Coroutine routine) => World.StopCoroutines(co => co == routine);
        // Only stops coroutines started with StartCoroutine(string), as in Unity.
        public void StopCoroutine(string methodName) => World.StopCoroutines(co => co.owner == this && co.methodName == methodName);
        public void StopAllCoroutines() => World.StopCoroutines(co => co.owner == this);
    }

    // Base of data assets (Spine's SkeletonDataAsset derives from it).
    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { internal Type type; public RequireComponent(Type a) { type = a; } }
}
