// Stand-in of the game engine's host (not the engine itself): the frame loop that the example and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<Transform> roots = new();
    internal static List<(MonoBehaviour target, string method, float due, float rate)> invokes = new();
    internal static List<Object> destroys = new();
    static HashSet<(Collider, Collider)> contacts = new();
    static Dictionary<(Type, string), MethodInfo> methods = new();

    public static void Reset()
    {
        roots.Clear();
        invokes.Clear();
        destroys.Clear();
        contacts.Clear();
        Time.time = 0;
        Input.pressed = 0;
    }

    public static void Press(int button) => Input.pressed |= 1 << button;

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            Step();
    }

    public static void Step()
    {
        Input.down = Input.pressed;
        Input.pressed = 0;
        // Unlike Unity, which calls Start before a behaviour's first FixedUpdate, a behaviour not
        // yet started skips this FixedUpdate and gets its Start later in the same step.
        Send("FixedUpdate");
        foreach (Rigidbody body in Live<Rigidbody>())
        {
            if (!body.isKinematic)
                body.Fall();
        }
        Triggers();
        Send("Start");
        Send("Update");
        foreach (var c in invokes.ToArray())
        {
            if (c.due > Time.time + 0.001f || !invokes.Remove(c))
                continue;
            if (c.rate > 0)
                invokes.Add((c.target, c.method, c.due + c.rate, c.rate));
            if (Live(c.target))
                Send(c.target, c.method);
        }
        Sweep();
        Time.time += Time.deltaTime;
    }

    // The objects active in the hierarchy, parents before their children.
    internal static List<GameObject> Active()
    {
        var list = new List<GameObject>();
        roots.ForEach(t => AddActive(t.gameObject, list));
        return list;
    }

    static void AddActive(GameObject g, List<GameObject> list)
    {
        if (!g.activeSelf)
            return;
        list.Add(g);
        foreach (Transform child in g.transform.children)
            AddActive(child.gameObject, list);
    }

    internal static List<T> Live<T>() where T : Component => Active().SelectMany(g => g.components).OfType<T>().Where(Live).ToList();

    internal static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c as Behaviour)?.enabled != false;

    /// <summary>
    /// Only OnTriggerEnter is sent, once for each pair that overlaps now but did not in the last
    /// step; Collider has no isTrigger flag, and OnTriggerStay and OnTriggerExit never fire here as
    /// they do in Unity.
    /// </summary>
    static void Triggers()
    {
        List<Collider> live = Live<Collider>();
        var now = new HashSet<(Collider, Collider)>();
        foreach (Collider a in live)
        {
            if (!a.gameObject.components.Exists(k => Method(k, "OnTriggerEnter") != null))
                continue;
            foreach (Collider b in live)
            {
                var pair = a.id < b.id ? (a, b) : (b, a);
                if (a == b || !(HasBody(a.transform) || HasBody(b.transform)) || !a.Overlaps(b) || !now.Add(pair) || contacts.Contains(pair) || !a.enabled || !b.enabled)
                    continue;
                foreach (Component k in a.gameObject.components.ToArray())
                    Send(k, "OnTriggerEnter", b);
                foreach (Component k in b.gameObject.components.ToArray())
                    Send(k, "OnTriggerEnter", a);
            }
        }
        contacts = now;
    }

    static bool HasBody(Transform t) => t != null && (t.GetComponent<Rigidbody>() != null || HasBody(t.parent));

    static MethodInfo Method(object target, string name)
    {
        var key = (target.GetType(), name);
        if (!methods.TryGetValue(key, out MethodInfo m))
            methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return m;
    }

    // A frame's message to the live behaviours; Start once, before a behaviour's first Update.
    static void Send(string name)
    {
        foreach (MonoBehaviour b in Live<MonoBehaviour>())
        {
            if (!Live(b) || b.started == (name == "Start"))
                continue;
            b.started = true;
            Send(b, name);
        }
    }

    internal static void Send(Component c, string name, params object[] args) => Method(c, name)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);

    internal static Component Attach(GameObject g, Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = g;
        g.components.Add(c);
        return c;
    }

    internal static void Wake(Component c)
    {
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if ((c as Behaviour)?.enabled != false)
            Send(c, "OnEnable");
    }

    // Sets activeInHierarchy through the object's tree, then sends Awake/OnEnable or OnDisable where it changed.
    internal static void Refresh(GameObject g)
    {
        var changed = new List<GameObject>();
        Mark(g, changed);
        foreach (GameObject o in changed)
        {
            foreach (Component c in o.components.ToArray())
            {
                if (o.activeInHierarchy)
                    Wake(c);
                else if ((c as Behaviour)?.enabled == true)
                    Send(c, "OnDisable");
            }
        }
    }

    static void Mark(GameObject g, List<GameObject> changed)
    {
        Transform p = g.transform.parent;
        bool now = g.activeSelf && (p == null || p.gameObject.activeInHierarchy);
        if (now == g.activeInHierarchy)
            return;
        g.activeInHierarchy = now;
        changed.Add(g);
        foreach (Transform child in g.transform.children)
            Mark(child.gameObject, changed);
    }

    internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
    {
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<Object, Object>();
        GameObject copy = Copy(source, null, map);
        copy.name += "(Clone)";
        copy.transform.localPosition = position ?? source.transform.position;
        copy.transform.localRotation = rotation ?? source.transform.rotation;
        foreach (var pair in map)
        {
            if (pair.Key is Component c && !(c is Transform))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is copied, private ones included, whereas Unity's
                    // Instantiate copies only serialized fields.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Map(f.GetValue(c), map));
                }
            }
        }
        copy.activeSelf = source.activeSelf;
        Refresh(copy);
        return map[original];
    }

    static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject c = new GameObject(g.name) { tag = g.tag, layer = g.layer, activeSelf = parent != null && g.activeSelf, activeInHierarchy = false };
        if (parent != null)
            c.transform.SetParent(parent);
        c.transform.localPosition = g.transform.localPosition;
        c.transform.localRotation = g.transform.localRotation;
        c.transform.localScale = g.transform.localScale;
        map[g] = c;
        map[g.transform] = c.transform;
        foreach (Component k in g.components)
        {
            if (!(k is Transform))
                map[k] = Attach(c, k.GetType());
        }
        foreach (Transform child in g.transform.children)
            Copy(child.gameObject, c.transform, map);
        return c;
    }

    // A copied field: references inside the copied tree point at their copies, also inside arrays and lists.
    static object Map(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o)
            return map.GetValueOrDefault(o, o);
        if (value is IList list)
        {
            IList copy = (IList)(list is Array array ? array.Clone() : Activator.CreateInstance(list.GetType(), list));
            for (int i = 0; i < copy.Count; i++)
                copy[i] = Map(copy[i], map);
            return copy;
        }
        if (value is Dictionary<string, float> values)
            return new Dictionary<string, float>(values);
        return value;
    }

    /// <summary>
    /// No OnDestroy is sent here, unlike Unity.
    /// </summary>
    internal static void Remove(Object o)
    {
        if (o == null || o.destroyed)
            return;
        if (o is GameObject g)
        {
            g.SetActive(false);
            (g.transform.parent?.children ?? roots).Remove(g.transform);
        }
        else if (o is Component c)
        {
            if (Live(c))
                Send(c, "OnDisable");
            c.gameObject.components.Remove(c);
        }
        o.destroyed = true;
    }

    static void Sweep()
    {
        while (destroys.Count > 0)
        {
            Remove(destroys[0]);
            destroys.RemoveAt(0);
        }
    }
}
