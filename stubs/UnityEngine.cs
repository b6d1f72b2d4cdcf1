// A plain stand-in for the Unity engine, the host of src/: what src/ calls, and Engine.Step, one frame.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    /// <summary>
    /// Only sets a flag, so the object tests false at once, unlike Unity, which destroys it after
    /// the current Update loop.
    /// </summary>
    public static void Destroy(Object obj) => obj.destroyed = true;

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();

    public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed && (obj is not Component c || c.gameObject);
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform;

    /// <summary>
    /// The name is ignored in this stub; in Unity it becomes the object's name.
    /// </summary>
    public GameObject(string name)
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        // Only OnEnable is sent here; Unity calls Awake before it.
        Engine.Send(component, "OnEnable");
        return component;
    }
}

public class Component : Object
{
    internal bool started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t; t = t.parent)
            if (t.GetComponent<T>() is T component) return component;
        return default;
    }
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

public class Transform : Component
{
    public Vector3 position, localScale = new(1, 1, 1);
    public Transform parent;

    /// <summary>
    /// Ignores rotation and the parent, unlike Unity, which applies the whole hierarchy.
    /// </summary>
    public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(point, localScale);
}

public record struct Vector3(float x, float y, float z)
{
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Color(float r, float g, float b);
public record struct Ray(Vector3 origin, Vector3 direction);
public struct RaycastHit { public Vector3 point; }
public record WaitForSeconds(float seconds);
public enum LightType { Point }

public class Light : Component
{
    public LightType type;
    public Color color;
    public float intensity, range = 10;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public List<float> played = new();

    /// <summary>
    /// Records the volume instead of playing a sound.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(volumeScale);
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 center, size = new(1, 1, 1);

    internal (Vector3 min, Vector3 max) Box
    {
        get
        {
            Vector3 middle = transform.TransformPoint(center), half = Vector3.Scale(size, transform.localScale) * 0.5f;
            return (middle - half, middle + half);
        }
    }
}

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        Object.FindObjectsOfType<BoxCollider>().Where(c => Vector3.Distance(position, new(
            Math.Clamp(position.x, c.Box.min.x, c.Box.max.x),
            Math.Clamp(position.y, c.Box.min.y, c.Box.max.y),
            Math.Clamp(position.z, c.Box.min.z, c.Box.max.z))) <= radius).ToArray();

    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = default;
        float nearest = float.PositiveInfinity;
        foreach (BoxCollider collider in Object.FindObjectsOfType<BoxCollider>())
        {
            var (min, max) = collider.Box;
            float near = 0, far = nearest;
            for (int i = 0; i < 3; i++)
            {
                float a = (min[i] - ray.origin[i]) / ray.direction[i], b = (max[i] - ray.origin[i]) / ray.direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near <= far) hit.point = ray.origin + ray.direction * (nearest = near);
        }
        return nearest < float.PositiveInfinity;
    }
}

public class Camera : Component
{
    /// <summary>
    /// Takes the first camera found; Unity's main is the enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

    // A pinhole looking along +z, on a 640 x 480 screen.
    public Ray ScreenPointToRay(Vector3 position) =>
        new(transform.position, new((position.x - 320) / 320, (position.y - 240) / 320, 1));
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static int buttonDown = -1;

    public static bool GetMouseButtonDown(int button) => button == buttonDown;

    // Presses the left button at the screen point for the next frame only.
    public static void Click(Vector3 screenPoint) => (mousePosition, buttonDown) = (screenPoint, 0);
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Engine
{
    internal static List<GameObject> objects = new();
    static List<(IEnumerator routine, float due)> routines = new();
    static HashSet<(Collider, Collider)> inside = new();

    public static void Clear()
    {
        objects.Clear();
        routines.Clear();
        inside.Clear();
        Time.time = 0;
    }

    /// <summary>
    /// Finds only non-public instance methods; Unity also calls public methods of these names.
    /// </summary>
    internal static void Send(Component component, string message, params object[] args) =>
        component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, args);

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        Component[] live = Object.FindObjectsOfType<Component>();
        foreach (Component component in live.Where(c => !c.started))
        {
            component.started = true;
            Send(component, "Start");
        }
        foreach (Component component in live.Where(c => c)) Send(component, "Update");
        var due = routines.Where(r => r.due <= Time.time).ToList();
        routines.RemoveAll(due.Contains);
        due.ForEach(r => Run(r.routine));
        BoxCollider[] colliders = Object.FindObjectsOfType<BoxCollider>();
        foreach (BoxCollider trigger in colliders.Where(c => c.isTrigger))
            foreach (BoxCollider other in colliders.Where(c => c != trigger))
            {
                var (a, b) = (trigger.Box, other.Box);
                bool isInside = Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] && b.min[i] <= a.max[i]);
                if (isInside ? inside.Add((trigger, other)) : inside.Remove((trigger, other)))
                    foreach (Component component in trigger.gameObject.components)
                        Send(component, isInside ? "OnTriggerEnter" : "OnTriggerExit", other);
            }
        objects.RemoveAll(g => !g);
        Input.buttonDown = -1;
    }
}
