// Stand-in for the Unity engine: only what src/ calls, plus the frame loop that Unity runs for it.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class SerializeFieldAttribute : Attribute
{
}

public class Object
{
    public string name;

    public static void Destroy(GameObject obj) => Engine.Doomed.Add(obj);

    public static GameObject Instantiate(GameObject original)
    {
        var copy = new GameObject(original.name + "(Clone)", original.components.Select(c => c.Copy()).ToArray()) { tag = original.tag };
        var map = original.components.Zip(copy.components).ToDictionary(p => (object)p.First, p => (object)p.Second);
        map[original] = copy;
        foreach (var c in copy.components)
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) is { } v && map.TryGetValue(v, out var own)) f.SetValue(c, own);
        Engine.Objects.Add(copy);
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "";
    public bool activeSelf = true;
    public List<Component> components;

    public GameObject(string name, params Component[] parts)
    {
        this.name = name;
        components = parts.Any(p => p is Transform) ? [.. parts] : [new Transform(), .. parts];
        components.ForEach(c => c.gameObject = this);
    }

    public Transform transform => components.OfType<Transform>().First();

    /// <summary>
    /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's scripts, which
    /// this stub never does.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class Animator : Component
{
    public string state;

    public void Play(string stateName) => state = stateName;
}

public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 size = new(1, 1);

    public Bounds bounds => new() { extents = size * 0.5f };
}

public class BoxCollider2D : Collider2D
{
}

public struct Bounds
{
    public Vector3 extents;
}

public class Camera : Component
{
    /// <summary>
    /// Throws when no object is tagged MainCamera, whereas Unity's Camera.main gives null.
    /// </summary>
    public static Camera main => Engine.Objects.First(o => o.tag == "MainCamera").components.OfType<Camera>().First();

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x * 2 - Screen.width) * 5f / Screen.height, (p.y * 2 - Screen.height) * 5f / Screen.height, p.z);
}

public static class Screen
{
    public const int width = 1920, height = 1080;
}

public enum KeyCode
{
    Escape, I, E, LeftArrow, RightArrow, UpArrow, DownArrow
}

public static class Input
{
    public static HashSet<KeyCode> Held = [], Down = [];

    /// <summary>
    /// Gives -1, 0 or 1 at once and treats any name other than Horizontal as the vertical axis;
    /// Unity smooths keyboard axes over several frames and throws for an axis name that is not set
    /// up.
    /// </summary>
    public static float GetAxis(string axis) => axis == "Horizontal" ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow) : Axis(KeyCode.DownArrow, KeyCode.UpArrow);

    public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

    static float Axis(KeyCode minus, KeyCode plus) => (Held.Contains(plus) ? 1 : 0) - (Held.Contains(minus) ? 1 : 0);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);

    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Time
{
    public static float timeScale = 1;
}

public class AudioClip : Object
{
    public AudioClip(string name) => this.name = name;
}

public class AudioSource : Component
{
    public AudioClip clip;

    /// <summary>
    /// Prints the clip's name instead of playing it.
    /// </summary>
    public void Play() => Console.WriteLine("sound: " + clip.name);
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Application
{
    public static bool isPlaying = true;

    public static void Quit() => isPlaying = false;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public Vector2 normalized => x == 0 && y == 0 ? this : this * (1 / MathF.Sqrt(x * x + y * y));

    public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);

    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);

    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
}

public static class Engine
{
    public static List<GameObject> Objects = [];
    public static Action<string> Build;
    internal static List<GameObject> Doomed = [];
    static HashSet<MonoBehaviour> started = [];
    static HashSet<(Collider2D, Collider2D)> contacts = [];
    static List<(IEnumerator Routine, double At)> routines = [];
    static double time;

    public static void Load(string scene)
    {
        Objects.Clear(); Doomed.Clear(); contacts.Clear(); routines.Clear();
        Build(scene);
    }

    public static void Frame()
    {
        // No Awake or OnEnable is ever sent here, unlike Unity.
        foreach (var s in Live<MonoBehaviour>().Where(started.Add)) Send(s, "Start");
        var dt = 0.02f * Time.timeScale;
        foreach (var r in Live<Rigidbody2D>())
            r.transform.position += r.velocity * dt;
        var colliders = Live<Collider2D>();
        // A trigger pair is reported even when neither object has a Rigidbody2D, which Unity
        // requires on at least one of them.
        var now = colliders.Where(t => t.isTrigger).SelectMany(t => colliders.Where(c => c.gameObject != t.gameObject && Overlap(t, c)).Select(c => (t, c))).ToHashSet();
        foreach (var (t, c) in contacts.Except(now).ToList()) Touch(t, c, "OnTriggerExit2D");
        foreach (var (t, c) in now.Except(contacts).ToList()) Touch(t, c, "OnTriggerEnter2D");
        contacts = now;
        foreach (var s in Live<MonoBehaviour>().Where(started.Contains)) Send(s, "Update");
        foreach (var r in routines.Where(r => time >= r.At - 1e-6).ToList())
        {
            routines.Remove(r);
            Resume(r.Routine);
        }
        Objects.RemoveAll(Doomed.Contains);
        Doomed.Clear();
        Input.Down.Clear();
        time += dt;
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    static List<T> Live<T>() => Objects.Where(o => o.activeSelf && !Doomed.Contains(o)).SelectMany(o => o.components).OfType<T>().ToList();

    static bool Overlap(Collider2D a, Collider2D b) => Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;

    static void Touch(Collider2D a, Collider2D b, string message)
    {
        foreach (var s in a.gameObject.components.OfType<MonoBehaviour>()) Send(s, message, b);
        foreach (var s in b.gameObject.components.OfType<MonoBehaviour>()) Send(s, message, a);
    }

    static void Send(MonoBehaviour script, string message, params object[] args) => script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
}
