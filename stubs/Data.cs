// Stand-in of the game engine (not the engine itself): data holders that record what they are told,
// camera, input, saved settings, resources, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Mesh : Object
{
}

public class Material : Object
{
    public Color color;
}

public class MeshFilter : Component
{
    public Mesh mesh;
}

public class MeshRenderer : Component
{
    public Material material;
}

public class Gradient
{
}

public class LineRenderer : Component
{
    public Gradient colorGradient;
    Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;

    public Vector3 GetPosition(int index) => positions[index];
}

public class ParticleSystem : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;

    /// <summary>
    /// The withChildren argument is ignored in this stub, whereas Unity also stops child particle
    /// systems when it is true.
    /// </summary>
    public void Stop(bool withChildren = true) => isPlaying = false;
}

public class Animator : Component
{
    public string trigger, state;
    public float stateTime;
    Dictionary<string, float> values = new();

    public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;

    public bool GetBool(string name) => GetFloat(name) == 1;

    public void SetFloat(string name, float value) => values[name] = value;

    public float GetFloat(string name) => values.GetValueOrDefault(name);

    public void SetTrigger(string name) => trigger = name;

    public void Play(string stateName, int layer, float normalizedTime) => (state, stateTime) = (stateName, normalizedTime);
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public float volume = 1;
    public List<AudioClip> played = new();

    public void PlayOneShot(AudioClip clip) => played.Add(clip);
}

public class Camera : Behaviour
{
    public static Camera main => Engine.Live<Camera>().Find(c => c.tag == "MainCamera");

    /// <summary>
    /// This is a fixed offset of 100 pixels per unit from the camera, unlike Unity, which projects
    /// the point through the camera's view.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(position.x / 100, position.y / 100, position.z);

    public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x / 100, position.y / 100, 0), new Vector3(0, 0, 1));
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static int down, pressed;

    public static bool GetMouseButtonDown(int button) => (down & 1 << button) != 0;
}

public static class PlayerPrefs
{
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(FileName)
        ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue) => Values.GetValueOrDefault(key, defaultValue);

    /// <summary>
    /// Every SetInt rewrites the whole file at once, whereas Unity writes preferences to disk only
    /// on quit or PlayerPrefs.Save.
    /// </summary>
    public static void SetInt(string key, int value)
    {
        Values[key] = value;
        File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
    }

    public static void DeleteAll()
    {
        Values.Clear();
        File.Delete(FileName);
    }
}

// Only materials (.mat) are assets here.
public static class Resources
{
    public static Object Load(string path) => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat")) ? new Material { name = path } : null;
}

public static class Application
{
    public static bool isEditor => false;
}

public class HeaderAttribute(string header) : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class SerializeField : Attribute
{
}

public class RequireComponent(Type type) : Attribute
{
    public Type type = type;
}
