// Stand-in of the game engine (not the engine itself): objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// There is no == overload here, so a destroyed object is still non-null, whereas Unity makes
/// destroyed objects compare equal to null.
/// </summary>
public class Object
{
    static int count;
    internal int id = ++count;
    internal bool destroyed;
    public string name;

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);

    public static void Destroy(Object obj) => Engine.destroys.Add(obj);

    public static void DestroyImmediate(Object obj) => Engine.Remove(obj);

    public static T FindObjectOfType<T>() where T : Component => Engine.Active().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    public Transform transform;
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy { get; internal set; } = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.roots.Add(transform);
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Refresh(this);
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    internal Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Exists(required.type.IsInstanceOfType))
                AddComponent(required.type);
        }
        Component c = Engine.Attach(this, type);
        if (activeInHierarchy)
            Engine.Wake(c);
        return c;
    }

    /// <summary>
    /// Matches the exact name only; Unity also reads a name containing '/' as a path through the
    /// hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.Active().Find(g => g.name == name);

    /// <summary>
    /// A tag that is not defined just finds nothing here, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().Find(g => g.tag == tag);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().FindAll(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public string tag
    {
        get => gameObject.tag;
        set => gameObject.tag = value;
    }

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    bool on = true;

    public bool enabled
    {
        get => on;
        set
        {
            bool changed = on != value;
            on = value;
            if (changed && gameObject.activeInHierarchy)
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));

    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal List<Transform> children = new();

    public Transform parent { get; private set; }

    public int childCount => children.Count;

    internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
        set => localPosition = parent == null ? value : Vector3.Unscale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public void SetParent(Transform p)
    {
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        (parent?.children ?? Engine.roots).Remove(this);
        parent = p;
        (p?.children ?? Engine.roots).Add(this);
        position = worldPosition;
        rotation = worldRotation;
        Engine.Refresh(gameObject);
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        Quaternion turn = Quaternion.AngleAxis(angle, axis);
        position = point + turn * (position - point);
        rotation = turn * rotation;
    }
}
