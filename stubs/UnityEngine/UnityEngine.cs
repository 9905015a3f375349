// A stand-in for the Unity engine, from what the scripts and the example host call: it keeps the scene's objects
// and runs frames (Start, a fixed step: FixedUpdate, 2D physics, triggers; then Update). It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 up => new(0, 1);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
}

public class Object
{
    public string name;
    /// <summary>
    /// In this stub Destroy removes the component at once and accepts only components. Unity defers
    /// destruction to the end of the frame and can also destroy whole game objects.
    /// </summary>
    public static void Destroy(Object o) => ((Component)o).gameObject.components.Remove((Component)o);
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal List<Component> components = new();
    public string tag;
    public int layer;
    public Transform transform;

    public GameObject(string name) { this.name = name; all.Add(this); transform = AddComponent<Transform>(); }
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this, name = name }; components.Add(c); return c; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// A tag that no object carries gives null here, while Unity throws for a tag that is not
    /// defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component { public Vector2 position; }
public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour { internal bool started; }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public Vector2 position { get => transform.position; set => transform.position = value; }
    public void AddForce(Vector2 force) => velocity += force * Engine.step;
}

// Every collider is a box of its size around its object's position.
public class Collider2D : Behaviour { public bool isTrigger; public Vector2 size; }
public class BoxCollider2D : Collider2D { }
public class CircleCollider2D : Collider2D { }
public class PolygonCollider2D : Collider2D { }
public class FixedJoint2D : Behaviour { public Rigidbody2D connectedBody; public Vector2 connectedAnchor; }

public class Animator : Component
{
    Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class Material { public Vector2 mainTextureOffset; }
public class Renderer : Component { public bool enabled = true; public Material material = new(); }
public class SpriteRenderer : Renderer { }
public class GUIText : Behaviour { public string text; }

public static class Time { public static float time, deltaTime, timeScale = 1, realtimeSinceStartup; }
public static class Input
{
    internal static bool mouseDown;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
}
public static class Random
{
    static System.Random random = new();
    /// <summary>
    /// This Range can never return max, unlike Unity's float Range, which includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

// The host runs one frame at a time, of 0.02 s of real time.
public static class Engine
{
    internal const float step = 0.02f;
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Frame(bool mouseDown)
    {
        SceneManagement.SceneManager.LoadPending();
        Input.mouseDown = mouseDown;
        Time.realtimeSinceStartup += step;
        foreach (var script in All<MonoBehaviour>().Where(s => !s.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        if (Time.timeScale > 0)
        {
            Time.time += step;
            Time.deltaTime = step;
            foreach (var script in All<MonoBehaviour>()) Send(script, "FixedUpdate");
            Physics();
        }
        Time.deltaTime = step * Time.timeScale;
        foreach (var script in All<MonoBehaviour>()) Send(script, "Update");
        SceneManagement.SceneManager.LoadPending();
    }

    static T[] All<T>() => GameObject.all.SelectMany(g => g.components).OfType<T>().ToArray();

    static void Send(MonoBehaviour script, string message, params object[] args) =>
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

    static void Physics()
    {
        // A joint holds its body at its anchor from the connected one, which the host lays out first.
        foreach (var body in All<Rigidbody2D>())
        {
            var joint = body.GetComponent<FixedJoint2D>();
            if (joint?.enabled == true) body.position = joint.connectedBody.position + joint.connectedAnchor;
            else
            {
                body.velocity.y -= 9.81f * body.gravityScale * step;
                body.position += body.velocity * step;
            }
        }

        var colliders = All<Collider2D>().Where(c => c.enabled).ToArray();
        HashSet<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < colliders.Length; i++)
            for (int k = i + 1; k < colliders.Length; k++)
            {
                Collider2D a = colliders[i], b = colliders[k];
                Vector2 p = a.transform.position, q = b.transform.position;
                // In this stub only colliders on the same layer meet, whereas Unity's default
                // collision matrix lets all layers meet. OnTriggerExit2D is never sent either,
                // though Unity sends it when a contact ends.
                if (a.gameObject.layer == b.gameObject.layer && (a.isTrigger || b.isTrigger)
                    && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                    && Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y)
                    now.Add((a, b));
            }
        foreach (var (a, b) in now)
            foreach (var message in touching.Contains((a, b)) ? new[] { "OnTriggerStay2D" } : new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
                foreach (var (to, other) in new[] { (a, b), (b, a) })
                    foreach (var script in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(script, message, other);
        touching = now;
    }
}
