// Stand-in for the Unity engine's object model and player loop: no rendering and no physics
// simulation. The host (example/) registers the scenes and calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy gets only a fresh Transform and none of the original's other components,
            // unlike Unity, which clones them.
            var copy = new GameObject(original.name + "(Clone)") { layer = original.layer, tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destroys at once and ignores a component, unlike Unity, which destroys at the end of the
        /// frame and can remove a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
                Engine.Destroy(gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject gameObject)
                gameObject.keepOnLoad = true;
        }

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || a.destroyed)
                return b is null || b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A message that no script receives passes silently here, whereas Unity by default logs an
        /// error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToArray())
                Engine.Call(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Turns about an axis through the object's own position; the angle is in radians.
        /// </summary>
        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The player loop that the engine runs; the host calls Frame once a frame.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int? sceneToLoad;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>
        /// Runs an action at the end of this frame, as a callback from outside the game would.
        /// </summary>
        public static void RunLater(Action action) => later.Add(action);

        /// <summary>
        /// Destroys every object and starts a fresh world, as a new start of the program does.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToArray())
                Destroy(gameObject);
            invokes.Clear();
            routines.Clear();
            later.Clear();
            scenes.Clear();
            sceneToLoad = null;
            Time.time = 0;
            Input.Clear();
            PlayerPrefs.Reload();
            Monetization.Monetization.initialized = false;
            AudienceNetwork.RewardedVideoAd.ClosedAtOnce = false;
            Debug.Messages.Clear();
        }

        static void LoadScene(int buildIndex)
        {
            foreach (var gameObject in objects.ToArray())
                if (!gameObject.keepOnLoad)
                    Destroy(gameObject);
            scenes[buildIndex]();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            // Awake runs here in the frame after an object is made, not when it is made as in
            // Unity. This loop calls no FixedUpdate or LateUpdate.
            foreach (var behaviour in Behaviours())
                Awake(behaviour);
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                Awake(behaviour);
                if (!IsRunning(behaviour))
                    continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours().Where(b => b.started))
                if (IsRunning(behaviour))
                    Call(behaviour, "Update");
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (IsRunning(invoke.owner))
                    Call(invoke.owner, invoke.method);
            }
            foreach (var routine in routines.Where(r => r.frame < Time.frameCount && r.due <= Time.time).ToList())
            {
                routines.Remove(routine);
                Step(routine);
            }
            foreach (var action in later.ToArray())
            {
                later.Remove(action);
                Guard(action);
            }
            Input.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                LoadScene(index);
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                    Call(behaviour, "OnDestroy");
            }
        }

        internal static void Step(Routine routine)
        {
            if (!IsRunning(routine.owner))
                return;
            bool more = false;
            Guard(() => more = routine.body.MoveNext());
            if (!more)
                return;
            routine.frame = Time.frameCount;
            routine.due = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
            routines.Add(routine);
        }

        /// <summary>
        /// Calls a script's method by name, private ones too; an exception is logged and the frame
        /// goes on, as in the engine.
        /// </summary>
        internal static void Call(Component target, string methodName, object argument = null)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Guard(() => method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument }));
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
            }
        }

        static bool IsRunning(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeSelf;

        static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || !IsRunning(behaviour))
                return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of this frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("Scene: loads build index " + sceneBuildIndex);
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
