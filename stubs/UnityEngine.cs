// Stand-in for the Unity engine: only the members that the game's scripts and the example call.
// Engine (stand-in only) is the host's side: it opens scenes, runs frames and taps the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly List<Routine> routines = new List<Routine>();
    static int frameCount;
    static bool tapped;

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public int frame;
        public float time;
    }

    public static void AddScene(string sceneName, Action build) => scenes[sceneName] = build;

    /// <summary>
    /// Destroys every object, kept ones too, and builds the named scene at once.
    /// </summary>
    public static void Open(string sceneName)
    {
        routines.Clear();
        tapped = false;
        SceneManager.Load(sceneName, true);
    }

    public static GameObject Prefab(string name) => new GameObject(name, false);

    public static void Tap() => tapped = true;

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        frameCount++;
        Input.down = tapped;
        tapped = false;
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
        {
            if (!behaviour.destroyed && !behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }
        Physics.Step(deltaTime);
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
        {
            if (!behaviour.destroyed && behaviour.started)
                Call(behaviour, "Update");
        }
        foreach (Routine routine in routines.ToList())
        {
            if (routine.owner.destroyed)
                routines.Remove(routine);
            else if (frameCount >= routine.frame && Time.time >= routine.time)
            {
                routines.Remove(routine);
                Resume(routine);
            }
        }
        foreach (Animator animator in Live<Animator>())
            animator.Advance(deltaTime);
        SceneManager.LoadPending();
    }

    internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

    static void Resume(Routine routine)
    {
        if (routine.owner.destroyed || !routine.body.MoveNext())
            return;
        WaitForSeconds wait = routine.body.Current as WaitForSeconds;
        routine.frame = frameCount + 1;
        routine.time = wait == null ? 0f : Time.time + wait.seconds;
        routines.Add(routine);
    }

    internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

    internal static void Wake(Component component)
    {
        if (component is MonoBehaviour && component.gameObject.inScene && component.gameObject.activeInHierarchy)
        {
            Call(component, "Awake");
            Call(component, "OnEnable");
        }
    }

    internal static void Call(object target, string method) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
}

public class Object
{
    public string name;
    internal bool destroyed;

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Only a GameObject can be copied and the rotation is ignored, whereas Unity's Instantiate
    /// also copies components and applies the rotation.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject copy = (original as GameObject).Copy();
        copy.transform.position = position;
        List<GameObject> all = copy.transform.All().Select(t => t.gameObject).ToList();
        foreach (GameObject g in all)
        {
            g.inScene = true;
            Engine.objects.Add(g);
        }
        foreach (Component component in all.SelectMany(g => g.components).ToList())
            Engine.Wake(component);
        return copy as T;
    }

    /// <summary>
    /// Removes the object at once and does nothing for a component, whereas Unity destroys after
    /// the current Update loop and can remove a single component.
    /// </summary>
    public static void Destroy(Object obj) => (obj as GameObject)?.Remove();

    /// <summary>
    /// Keeps the target's root, whereas Unity accepts only root objects or their components and
    /// keeps nothing else.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
        Transform root = ((target as GameObject) ?? ((Component)target).gameObject).transform;
        while (root.parent != null)
            root = root.parent;
        root.gameObject.kept = true;
    }

    public static Object FindObjectOfType(Type type) => Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);

    public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();

    internal Object Clone() => (Object)MemberwiseClone();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal bool inScene, kept;

    public GameObject(string name = "New Game Object", params Type[] components) : this(name, true)
    {
        foreach (Type type in components)
            AddComponent(type);
    }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        this.inScene = inScene;
        transform = AddComponent<Transform>();
        if (inScene)
            Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Logs the change and calls no OnEnable or OnDisable, whereas Unity calls them and logs
    /// nothing.
    /// </summary>
    public void SetActive(bool value)
    {
        activeSelf = value;
        Debug.Log(name + (value ? " shown" : " hidden"));
    }

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        Engine.Wake(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => transform.All().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

    /// <summary>
    /// Calls only parameterless methods and ignores a missing receiver, whereas Unity by default
    /// logs an error for a missing receiver.
    /// </summary>
    public void SendMessage(string methodName)
    {
        foreach (Component component in components.ToList())
            Engine.Call(component, methodName);
    }

    /// <summary>
    /// A plain name matches root objects only, inactive ones too, whereas Unity searches every
    /// active object.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null && g.name == names[0]).ToList())
        {
            Transform found = root.transform;
            foreach (string name in names.Skip(1))
                found = found?.children.Find(t => t.gameObject.name == name);
            if (found != null)
                return found.gameObject;
        }
        return null;
    }

    internal GameObject Copy()
    {
        GameObject copy = new GameObject(name, false) { tag = tag, activeSelf = activeSelf };
        copy.transform.position = transform.position;
        foreach (Component component in components.Skip(1))
        {
            Component clone = (Component)component.Clone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        foreach (Transform child in transform.children)
            child.gameObject.Copy().transform.SetParent(copy.transform);
        return copy;
    }

    /// <summary>
    /// Only OnDisable is called here, whereas Unity also calls OnDestroy afterwards.
    /// </summary>
    internal void Remove()
    {
        transform.SetParent(null);
        foreach (GameObject g in transform.All().Select(t => t.gameObject).ToList())
        {
            g.destroyed = true;
            Engine.objects.Remove(g);
            foreach (Component component in g.components)
            {
                component.destroyed = true;
                if (g.inScene)
                    Engine.Call(component, "OnDisable");
            }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    /// <summary>
    /// Returns nothing and keeps running while the object is inactive, whereas Unity returns a
    /// Coroutine and stops it when the object is deactivated.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
}

public class Transform : Component
{
    Vector3 worldPosition;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }

    /// <summary>
    /// World position; setting it moves the children along.
    /// </summary>
    public Vector3 position
    {
        get { return worldPosition; }
        set
        {
            Vector3 delta = value - worldPosition;
            foreach (Transform t in All())
                t.worldPosition += delta;
        }
    }

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    public void DetachChildren()
    {
        foreach (Transform child in children.ToList())
            child.SetParent(null);
    }

    internal IEnumerable<Transform> All() => children.SelectMany(c => c.All()).Prepend(this);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 back => new Vector3(0, 0, -1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    /// <summary>
    /// The comparison is exact, whereas Unity's == counts vectors a tiny distance apart as equal.
    /// </summary>
    public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// Never returns max, whereas Unity's float Range can.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Input
{
    internal static bool down;

    public static bool GetMouseButtonDown(int button) => button == 0 && down;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class HideInInspectorAttribute : Attribute
{
}

public class Rigidbody : Component
{
    public bool isKinematic;
    public Vector3 velocity;
}

public class BoxCollider : Component
{
    /// <summary>
    /// Stand-in only: the box's size, centred on the transform.
    /// </summary>
    public Vector3 size = new Vector3(1, 1, 1);
}

public struct RaycastHit
{
    public BoxCollider collider;
}

public static class Physics
{
    const float gravity = 9.81f;

    /// <summary>
    /// A body is a point: it falls, and stops on the top of a box that it would pass through.
    /// </summary>
    internal static void Step(float deltaTime)
    {
        foreach (Rigidbody body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
        {
            body.velocity += Vector3.down * gravity * deltaTime;
            Vector3 from = body.transform.position;
            Vector3 to = from + body.velocity * deltaTime;
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                Vector3 centre = box.transform.position;
                float top = centre.y + box.size.y / 2;
                if (from.y >= top && to.y < top && Math.Abs(to.x - centre.x) <= box.size.x / 2 && Math.Abs(to.z - centre.z) <= box.size.z / 2)
                {
                    to.y = top;
                    body.velocity = Vector3.zero;
                }
            }
            body.transform.position = to;
        }
    }

    /// <summary>
    /// A ray that starts inside a box hits it at distance 0, whereas Unity's Raycast ignores
    /// colliders that contain the origin.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit();
        float nearest = maxDistance;
        foreach (BoxCollider box in Engine.Live<BoxCollider>())
        {
            Vector3 centre = box.transform.position;
            float near = 0f, far = nearest;
            if (Slab(origin.x, direction.x, centre.x, box.size.x / 2, ref near, ref far)
                && Slab(origin.y, direction.y, centre.y, box.size.y / 2, ref near, ref far)
                && Slab(origin.z, direction.z, centre.z, box.size.z / 2, ref near, ref far))
            {
                nearest = near;
                hitInfo.collider = box;
            }
        }
        return hitInfo.collider != null;
    }

    static bool Slab(float origin, float direction, float centre, float half, ref float near, ref float far)
    {
        if (direction == 0f)
            return Math.Abs(origin - centre) <= half;
        float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
        near = Math.Max(near, Math.Min(a, b));
        far = Math.Min(far, Math.Max(a, b));
        return near <= far;
    }
}

public class AnimationEvent
{
    public string functionName;
    public float time;
}

public class AnimationClip : Object
{
    public float length;
    public AnimationEvent[] events = new AnimationEvent[0];
}

public class Animator : Behaviour
{
    /// <summary>
    /// Stand-in only: the clips that SetTrigger can play, by name.
    /// </summary>
    public List<AnimationClip> clips = new List<AnimationClip>();
    AnimationClip playing;
    float clipTime;

    /// <summary>
    /// The name must match a clip, and an unknown one stops the playing clip, whereas Unity's
    /// SetTrigger sets a parameter of the controller.
    /// </summary>
    public void SetTrigger(string name)
    {
        playing = clips.Find(c => c.name == name);
        clipTime = 0f;
    }

    internal void Advance(float deltaTime)
    {
        AnimationClip clip = playing;
        if (clip == null)
            return;
        float from = clipTime;
        clipTime += deltaTime;
        if (clipTime >= clip.length)
            playing = null;
        foreach (AnimationEvent e in clip.events.Where(e => e.time > from && e.time <= clipTime))
            gameObject.SendMessage(e.functionName);
    }
}

public class Mesh : Object
{
}

public class Material : Object
{
}

public class MeshFilter : Component
{
    public Mesh sharedMesh;
    /// <summary>
    /// Gives the shared mesh itself, whereas Unity's mesh getter returns a copy for this object, as
    /// its material getter does.
    /// </summary>
    public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
}

public class Renderer : Component
{
    public Material sharedMaterial;
    public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
}

public class MeshRenderer : Renderer
{
}

public class ParticleSystem : Component
{
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log($"Sound {clip.name} (volume {volumeScale})");

    public void Stop() => Debug.Log("Sound stopped");
}

public static class Social
{
    /// <summary>
    /// Null until a platform is set, so calls throw before then, whereas Unity supplies a default
    /// platform.
    /// </summary>
    public static SocialPlatforms.ISocialPlatform Active;
    public static SocialPlatforms.ILocalUser localUser => Active.localUser;

    public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

    public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
}
