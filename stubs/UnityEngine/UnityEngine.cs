// A plain stand-in for the Unity engine: only what the scripts call, and the host's side in Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => default;
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }
/// <summary>
/// deltaTime is a constant equal to fixedDeltaTime here, while in Unity it varies with each frame's
/// length.
/// </summary>
public static class Time { public const float deltaTime = .02f, fixedDeltaTime = .02f; }
public enum KeyCode { Space, LeftArrow, RightArrow, LeftShift, RightShift }
public struct LayerMask { public int value; }

public static class Input
{
    public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
    /// <summary>
    /// The axis name is ignored and only the arrow keys count, while Unity reads the named axis
    /// from the input settings.
    /// </summary>
    public static float GetAxisRaw(string axis) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    /// <summary>
    /// The button name is ignored and only Space counts.
    /// </summary>
    public static bool GetButtonDown(string button) => GetKey(KeyCode.Space) && !Engine.last.Contains(KeyCode.Space);
}

public class Object
{
    public string name;
    /// <summary>
    /// Only a GameObject is removed, and at once; a component passed here stays. Unity destroys
    /// either kind after the current update loop.
    /// </summary>
    public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);
    public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;
}

public class GameObject : Object
{
    /// <summary>
    /// Any string can be assigned as a tag here, while Unity throws for a tag that is not defined
    /// in the project.
    /// </summary>
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal bool kept;
    internal List<Component> components = new();
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        components.Add(component);
        (component as MonoBehaviour)?.Call("Awake");
        return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Vector3 position
    {
        // Parent positions are simply added, while Unity's transform also applies the parent's
        // rotation and scale.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
}

public class Coroutine { internal IEnumerator routine; }
public class WaitForEndOfFrame { }

public class MonoBehaviour : Component
{
    internal bool started;
    internal List<Coroutine> coroutines = new();
    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    internal void Resume(Coroutine coroutine)
    {
        if (!coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
    }
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new() { routine = routine };
        coroutines.Add(coroutine);
        Resume(coroutine);
        return coroutine;
    }
    public void StopCoroutine(Coroutine coroutine) => coroutines.Remove(coroutine);
}

public enum ForceMode2D { Force, Impulse }
public class Collider2D : Component { }
public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1, mass = 1;
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        float k = (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass;
        velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
    }
}

public static class Physics2D
{
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, LayerMask layerMask) =>
        Engine.Find<BoxCollider2D>().Where(box =>
        {
            Vector2 c = box.transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - box.size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - box.size.y / 2, 0);
            return (layerMask.value >> box.gameObject.layer & 1) == 1 && dx * dx + dy * dy <= radius * radius;
        }).ToArray();
}

public class Animator : Component
{
    public Dictionary<string, object> values = new();
    public void SetBool(string name, bool value) => values[name] = value;
    public void SetFloat(string name, float value) => values[name] = value;
}

public class AudioClip : Object { }
public class AudioSource : Component
{
    public AudioClip clip;
    public bool isPlaying;
    /// <summary>
    /// isPlaying turns true and never turns false here, while Unity's goes false once the clip
    /// ends.
    /// </summary>
    public void Play() => isPlaying = true;
}
public class ParticleSystem : Component { }

// The host's side: the scenes by build index, the keys held, and the frame loop in Unity's order.
public static class Engine
{
    public static List<Action> scenes = new();
    public static HashSet<KeyCode> keys = new(), last = new();
    public static List<GameObject> objects = new();
    internal static int active, pending = -1;

    public static T[] Find<T>() => objects.ToArray().SelectMany(o => o.components.OfType<T>()).ToArray();

    public static void Frame()
    {
        if (pending >= 0)
        {
            objects.RemoveAll(o => !o.kept);
            active = pending;
            pending = -1;
            scenes[active]();
        }
        foreach (MonoBehaviour b in Find<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (MonoBehaviour b in Find<MonoBehaviour>()) b.Call("FixedUpdate");
        Step();
        foreach (MonoBehaviour b in Find<MonoBehaviour>()) b.Call("Update");
        foreach (MonoBehaviour b in Find<MonoBehaviour>()) foreach (Coroutine c in b.coroutines.ToArray()) b.Resume(c);
        last = new(keys);
    }

    // Gravity and motion for each body; a body falling onto the top of a box without a body stops on it.
    static void Step()
    {
        BoxCollider2D[] ground = Find<BoxCollider2D>().Where(g => g.GetComponent<Rigidbody2D>() == null).ToArray();
        foreach (Rigidbody2D body in Find<Rigidbody2D>())
        {
            body.velocity.y -= 9.81f * body.gravityScale * Time.fixedDeltaTime;
            Vector3 from = body.transform.position, to = from + (Vector3)body.velocity * Time.fixedDeltaTime;
            Vector2 size = body.GetComponent<BoxCollider2D>().size;
            foreach (BoxCollider2D g in ground)
            {
                Vector3 c = g.transform.position;
                float top = c.y + g.size.y / 2, bottom = size.y / 2;
                if (body.velocity.y <= 0 && from.y - bottom >= top - .01f && to.y - bottom < top && Mathf.Abs(to.x - c.x) < (g.size.x + size.x) / 2)
                {
                    to.y = top + bottom;
                    body.velocity.y = 0;
                }
            }
            body.transform.position = to;
        }
    }
}
