// A plain stand-in for the Unity engine, not Unity: a scene, a player loop (Engine.Step) and
// only the members the game's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class HideInInspector : Attribute { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    public override string ToString() => $"({x:0.####}, {y:0.####}, {z:0.####})";
}

public class Object
{
    public string name;
    /// <summary>
    /// Removes the object and its children at once, where Unity destroys at the end of the frame. A
    /// component passed here fails the cast, while Unity would destroy just that component.
    /// </summary>
    public static void Destroy(Object obj) => Engine.Remove((GameObject)obj);
    /// <summary>
    /// Only activeSelf is checked, so a child of an inactive parent still counts, unlike Unity,
    /// which uses activeInHierarchy.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Component =>
        Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public Transform transform;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    internal List<Component> components = new();
    internal bool destroyed;

    public GameObject(string name = "New Game Object") { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Engine.Call(component, "Awake");
        return component;
    }
    // As an animation event does: the method on each component, private ones too.
    public void SendMessage(string methodName, object value = null) { foreach (var c in components.ToList()) Engine.Call(c, methodName, value); }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    /// <summary>
    /// Inactive children are searched here too, while Unity's default skips them.
    /// </summary>
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new();
    Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Vector3 eulerAngles;
    public Transform parent { get; private set; }
    public Vector3 position
    {
        // Only the parent's position is added; Unity also applies the parent's rotation and scale.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
    public void SetParent(Transform p)
    {
        var world = position;
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
        position = world;
    }
    public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
    public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(Wrap(eulerAngles.x + x), Wrap(eulerAngles.y + y), Wrap(eulerAngles.z + z));
    static float Wrap(float angle) => (angle % 360 + 360) % 360;
    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public int sortingOrder;
    public string sortingLayerName = "Default";
}

public class Sprite : Object { public Sprite(string name) { this.name = name; } }

public class Animation : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

// The player loop.
public static class Engine
{
    public static float time;
    internal static List<GameObject> objects = new();
    static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new();

    public static void Reset() { objects.Clear(); routines.Clear(); time = 0; }

    // One frame: Start once, then Update, on each component of each active object; then
    // each coroutine whose wait has passed runs on to its next yield.
    public static void Step(float seconds)
    {
        time += seconds;
        foreach (var g in objects.Where(g => g.activeSelf).ToList())
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (g.destroyed) break;
                if (!c.started) { c.started = true; Call(c, "Start"); }
                Call(c, "Update");
            }
        routines.RemoveAll(r => r.owner.gameObject.destroyed);
        foreach (var r in routines.Where(r => r.wake <= time + 1e-5f).ToList())
        {
            routines.Remove(r);
            Resume(r.owner, r.routine);
        }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
    }

    internal static void Call(Component c, string methodName, object value = null)
    {
        var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
    }

    internal static void Remove(GameObject g)
    {
        g.destroyed = true;
        objects.Remove(g);
        foreach (var child in g.transform.children) Remove(child.gameObject);
    }
}
