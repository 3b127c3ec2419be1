// Stand-in for the Unity engine (UnityEngine): a plain object model with no rendering and no physics, enough for the game's code to run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Equality is not overridden as it is in Unity, so a destroyed Object does not compare equal to
/// null; only the destroyed flag marks it.
/// </summary>
public class Object
{
    internal const BindingFlags AllDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    string objectName = "";
    internal bool destroyed;
    public virtual string name { get => objectName; set => objectName = value; }

    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    public static Object Instantiate(Object original)
    {
        var source = original as GameObject ?? (original as Component)?.gameObject;
        if (source == null)
        {
            var copy = (Object)original.MemberwiseClone();
            copy.name += "(Clone)";
            return copy;
        }
        var map = new Dictionary<Object, Object>();
        SendAwake(Clone(source, map));
        return map[original];
    }

    /// <summary>
    /// Destruction happens at once here, whereas Unity defers it to the end of the frame. A
    /// Transform is skipped silently here, where Unity logs an error.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null || obj is Transform) return;
        if (obj is GameObject go)
        {
            go.transform.SetParent(null);
            go.SetActive(false);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.destroyed = true;
        }
        else if (obj is Component c) c.gameObject?.components.Remove(c);
        obj.destroyed = true;
    }

    internal static GameObject CloneWithoutAwake(GameObject original) => Clone(original, new());

    /// <summary>
    /// Awake reaches every object in the tree, active or not, while Unity calls it only on active
    /// GameObjects.
    /// </summary>
    internal static void SendAwake(GameObject root)
    {
        root.SendMessage("Awake");
        foreach (Transform child in root.transform) SendAwake(child.gameObject);
    }

    static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
    {
        GameObject clone = CloneTree(original, map);
        clone.name = original.name + "(Clone)";
        foreach (Object o in map.Values)
            if (o is Component c) Remap(c, map);
        return clone;
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, true);
        go.SetActive(src.activeSelf);
        map[src] = go;
        foreach (Component c in src.components)
        {
            var cc = (Component)c.MemberwiseClone();
            cc.go = go;
            if (cc is Transform t)
            {
                t.parentT = null;
                t.children = new();
                go.tr = t;
            }
            go.components.Add(cc);
            map[c] = cc;
        }
        foreach (Transform child in src.transform)
        {
            Transform ct = CloneTree(child.gameObject, map).transform;
            ct.parentT = go.tr;
            go.tr.children.Add(ct);
        }
        return go;
    }

    // Fields declared below Component that point into the original hierarchy are re-pointed to the clones; arrays and List<T> of Objects are copied.
    static void Remap(Component c, Dictionary<Object, Object> map)
    {
        for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(AllDeclared))
            {
                object v = f.GetValue(c);
                Type vt = v?.GetType();
                IList copy = null;
                if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                else if (v is Array a && typeof(Object).IsAssignableFrom(vt.GetElementType())) copy = (IList)a.Clone();
                else if (v is IList && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(vt.GetGenericArguments()[0]))
                    copy = (IList)Activator.CreateInstance(vt, v);
                if (copy == null) continue;
                for (int i = 0; i < copy.Count; i++)
                    if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
                f.SetValue(c, copy);
            }
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal Transform tr;
    bool active = true;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, true) => AddComponent(typeof(Transform));
    public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
    internal GameObject(string name, bool bare) => this.name = name;

    public Transform transform => tr;
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;

    public T GetComponent<T>()
    {
        foreach (Component c in components)
            if (c is T found) return found;
        return default(T);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    internal Component AddComponent(Type type)
    {
        if (tr != null && typeof(Transform).IsAssignableFrom(type))
        {
            if (type.IsInstanceOfType(tr)) return tr;
            var nt = (Transform)Activator.CreateInstance(type, true);
            nt.go = this;
            nt.TakeOver(tr);
            components[components.IndexOf(tr)] = nt;
            return tr = nt;
        }
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        if (c is Transform t) tr = t;
        return c;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var found = new List<T>();
        if (includeInactive || activeInHierarchy) Collect(this, found, includeInactive);
        return found.ToArray();
    }

    static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
    {
        if (!includeInactive && !go.activeSelf) return;
        foreach (Component c in go.components)
            if (c is T t) found.Add(t);
        foreach (Transform child in go.transform) Collect(child.gameObject, found, includeInactive);
    }

    public void SendMessage(string methodName)
    {
        foreach (Component c in components.ToArray())
            for (Type t = c is MonoBehaviour ? c.GetType() : null; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, AllDeclared, null, Type.EmptyTypes, null);
                if (m == null) continue;
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                break;
            }
    }
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
    public T GetComponent<T>() => go.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled { get; set; } = true; }

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine(this, routine ?? throw new ArgumentNullException(nameof(routine)));
        Coroutine.running.Add(c);
        c.Step();
        return c;
    }

    public void StopAllCoroutines() { foreach (Coroutine c in Coroutine.running) if (c.owner == this) c.done = true; }
}

public sealed class Coroutine
{
    internal static readonly List<Coroutine> running = new();
    internal readonly MonoBehaviour owner;
    readonly IEnumerator routine;
    internal bool done;
    double waitStart;
    float waitSeconds = -1;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) => (this.owner, this.routine) = (owner, routine);

    // An exception ends the coroutine and is logged, as in Unity.
    internal void Step()
    {
        // Only WaitForSeconds delays a step; any other yielded value, a nested coroutine included,
        // resumes on the next Tick, whereas Unity waits for a yielded coroutine to finish.
        // Deactivating the GameObject does not stop the coroutine, unlike Unity.
        if (done) return;
        if (owner.destroyed || owner.gameObject == null || owner.gameObject.destroyed) { done = true; return; }
        if (waitSeconds >= 0 && Time.now - waitStart < waitSeconds - 1e-5) return;
        waitSeconds = -1;
        try { done = !routine.MoveNext(); }
        catch (Exception e) { done = true; Debug.LogError(e); }
        if (!done && routine.Current is WaitForSeconds w) { waitStart = Time.now; waitSeconds = w.seconds; }
    }

    internal static void StepAll()
    {
        foreach (Coroutine c in running.ToArray()) c.Step();
        running.RemoveAll(c => c.done);
    }
}

public class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

public static class Time
{
    internal static double now;
    public static float time => (float)now;
    public static float deltaTime { get; private set; }

    /// <summary>
    /// A frame here only steps coroutines; no Update is sent.
    /// </summary>
    public static void Tick(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        now += deltaTime;
        Coroutine.StepAll();
    }
}

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal List<Transform> children = new();

    public Vector3 position { get; set; }
    public Vector3 forward { get; set; } = Vector3.forward;
    public Transform parent => parentT;
    public int childCount => children.Count;
    public void SetParent(Transform parent) => SetParent(parent, true);

    /// <summary>
    /// worldPositionStays is ignored and position is never adjusted, unlike Unity.
    /// </summary>
    public void SetParent(Transform parent, bool worldPositionStays)
    {
        parentT?.children.Remove(this);
        parentT = parent;
        parent?.children.Add(this);
    }

    public void DetachChildren() { foreach (Transform child in children.ToArray()) child.SetParent(null); }

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    internal void TakeOver(Transform old)
    {
        SetParent(old.parentT);
        old.SetParent(null);
        children = old.children;
        foreach (Transform child in children) child.parentT = this;
        old.children = new();
    }
}

public class RectTransform : Transform { }

/// <summary>
/// Unity calls Awake and OnEnable on the new instance; this stub calls neither.
/// </summary>
public class ScriptableObject : Object { public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true); }

public class Camera : Behaviour
{
    static Camera mainCamera;
    public float aspect { get; set; } = 16f / 9f;
    /// <summary>
    /// Unity returns the first enabled camera tagged MainCamera, or null; this stub creates a
    /// camera on first use.
    /// </summary>
    public static Camera main => mainCamera ??= new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
}

public class Canvas : Behaviour { }
public class Sprite : Object { }
public class SpriteRenderer : Component { public Sprite sprite { get; set; } }

public class ParticleSystem : Component { public bool isPlaying { get; private set; } public void Play() => isPlaying = true; public void Stop() => isPlaying = false; }

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1f, 1f, 1f);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
}

public static class Mathf
{
    public static int Max(int a, int b) => a > b ? a : b;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
}

public static class Resources
{
    static readonly Dictionary<string, Object> assets = new();
    public static void Register(string path, Object asset) => assets[path] = asset;
    public static Object Load(string path) => path != null && assets.TryGetValue(path, out Object o) ? o : null;
    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, string> values = new();
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
    public static void SetString(string key, string value) => values[key] = value;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() => values.Clear();
}

public static class Debug
{
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeFieldAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
