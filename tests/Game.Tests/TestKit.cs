using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The Unity world is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The shared test kit. A test class derives from it; each test then starts in a clean world: the
/// stand-in reset, the game's static state back to its first values, the platform Android, the
/// phone app stand-in (Phone) receiving every message, the resource server stand-in installed and
/// the start scene registered.
/// </summary>
public abstract class TestKit
{
    protected readonly PhoneApp Phone = new PhoneApp();

    private AssetBundle blanks;

    protected TestKit()
    {
        StandIn.Reset();
        ResetStatics();
        StartScene.Register();
        Phone.Install();
        ResourceServer.Install(DownloadManager.serverUrl);
    }

    /// <summary>Enters a subject as the host does: the start scene loads and the phone app answers
    /// get_app_enter_type with CallBackEnter for cate; then a few frames run.</summary>
    protected void Enter(int cate)
    {
        Phone.EnterCate = cate.ToString();
        SceneManager.LoadScene(StartScene.Name);
        Frames(6);
    }

    /// <summary>Enters through the deep link CallBackRouteEnter(cate, item), as the host does.</summary>
    protected void EnterRoute(int cate, int item)
    {
        Phone.RouteItem = item.ToString();
        Enter(cate);
    }

    /// <summary>Runs n frames, handing the game the phone app's answers after each.</summary>
    protected void Frames(int n = 1)
    {
        for (int i = 0; i < n; i++)
        {
            StandIn.Step();
            Phone.Deliver();
        }
    }

    /// <summary>Runs frames of 1/60 s for that many seconds of game time.</summary>
    protected void Run(float seconds)
    {
        Frames(Mathf.CeilToInt(seconds * 60f));
    }

    /// <summary>A dormant prefab named name (registered in StandIn.Assets) holding a T whose fields
    /// are filled as by Fill.</summary>
    protected T Prefab<T>(string name, int items = 0) where T : Component
    {
        T component = StandIn.Prefab(name).AddComponent<T>();
        Fill(component, items);
        return component;
    }

    /// <summary>A child named name under parent (dormant under a prefab), for the children scripts Find.</summary>
    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>Registers a scene whose builder puts a copy of each dormant object (see Prefab) into
    /// it under the object's own name, so Awake runs with the fields filled.</summary>
    protected static void Scene(string name, params Component[] objects)
    {
        StandIn.Scenes[name] = () =>
        {
            foreach (Component c in objects)
            {
                Object.Instantiate(c.gameObject).name = c.gameObject.name;
            }
        };
    }

    /// <summary>Fills the null public (and [SerializeField]) object fields of target as the Inspector
    /// would: a GameObject or component field gets a child object of target's object, named after
    /// the field (with the component), so Instantiate re-points it; other asset fields (Sprite,
    /// AudioClip, TextAsset...) get blank assets; an empty list or a null array of those gets
    /// items entries; a list of [Serializable] plain objects gets items filled entries.</summary>
    protected void Fill(Component target, int items = 0)
    {
        FillObject(target, target.gameObject, items);
    }

    void FillObject(object target, GameObject root, int items)
    {
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!Shown(f)) continue;
            Type type = f.FieldType;
            object value = f.GetValue(target);
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            Type itemType = type.IsArray ? type.GetElementType() : isList ? type.GetGenericArguments()[0] : null;
            if (itemType != null && Fillable(itemType))
            {
                IList list = type.IsArray ? Array.CreateInstance(itemType, items) : (IList)(value ?? Activator.CreateInstance(type));
                if (type.IsArray ? value != null && ((Array)value).Length > 0 : list.Count > 0) continue;
                for (int i = 0; i < items; i++)
                {
                    object item = Blank(itemType, root, f.Name + i, items);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                f.SetValue(target, list);
            }
            else if (itemType == null && Fillable(type) && (value == null || (value is Object o && o == null)))
            {
                f.SetValue(target, Blank(type, root, f.Name, items));
            }
        }
    }

    // What the Inspector shows: public or [SerializeField] fields, not [HideInInspector] or [NonSerialized].
    static bool Shown(FieldInfo f)
    {
        bool serialized = f.IsPublic;
        foreach (object a in f.GetCustomAttributes(true))
        {
            string name = a.GetType().Name;
            if (name == "SerializeField") serialized = true;
            if (name == "HideInInspector" || name == "NonSerializedAttribute") return false;
        }
        return serialized;
    }

    static bool Fillable(Type type)
    {
        return typeof(Object).IsAssignableFrom(type) || (type.IsClass && type != typeof(string)
            && !typeof(Delegate).IsAssignableFrom(type) && Attribute.IsDefined(type, typeof(SerializableAttribute)));
    }

    object Blank(Type type, GameObject root, string name, int items)
    {
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Child(root, name);
            if (type == typeof(GameObject)) return go;
            Component c = go.GetComponent(type);
            return c != null ? c : type.IsAbstract ? null : go.AddComponent(type);
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (blanks == null) blanks = AssetBundle.LoadFromFile("testkit-blanks");
            return blanks.LoadAsset(name, type);
        }
        object obj = Activator.CreateInstance(type);
        FillObject(obj, root, items);
        return obj;
    }

    /// <summary>The messages of that type the game has sent to the phone app, in order.</summary>
    protected List<JsonData> Sent(string type)
    {
        return Phone.Sent(type);
    }

    /// <summary>Answers a message as the phone app: SendMessage(json) to its obj_name / func_name.</summary>
    protected void Answer(JsonData msg, string json)
    {
        Phone.Answer(msg, json);
    }

    protected static void Click(Button button)
    {
        button.onClick.Invoke();
    }

    protected static void Click(GameObject go)
    {
        go.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>The panel of that name under the Canvas, or null.</summary>
    protected static GameObject Panel(string name)
    {
        GameObject canvas = GameObject.FindWithTag("Canvas");
        Transform t = canvas == null ? null : canvas.transform.Find(name);
        return t == null ? null : t.gameObject;
    }

    // The first values of the game's static fields, taken before any test runs.
    static readonly List<KeyValuePair<FieldInfo, object>> firstStatics = Snapshot(typeof(Launch).Assembly);

    static List<KeyValuePair<FieldInfo, object>> Snapshot(Assembly assembly)
    {
        var list = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type type in assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition || type.Name.Contains("<")) continue;
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly) list.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
        }
        return list;
    }

    /// <summary>Puts every static field of the game's own types back to its first value (collections
    /// as fresh copies).</summary>
    static void ResetStatics()
    {
        foreach (var pair in firstStatics) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        Type type = value?.GetType();
        if (value is IEnumerable && type.IsGenericType && type.Namespace == "System.Collections.Generic")
            return Activator.CreateInstance(type, value);
        return value;
    }
}
