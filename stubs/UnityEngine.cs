// Stand-in for the Unity engine's values, components, input, settings and the phone's Java
// bridge: the members that the game's scripts call, plus the few that the host needs to drive them.
// What the stand-ins do is reported through Debug.Log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * Mathf.Deg2Rad / 2;
            var v = axis / axis.magnitude * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public class Gradient
    {
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Light : Component
    {
        public Color color;
    }

    public class Collider : Component
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Report(clip);
        }

        public void PlayOneShot(AudioClip clip) => Report(clip);

        void Report(AudioClip played) => Debug.Log("Sound: plays " + played.name + (mute ? " (muted)" : ""));
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;

        /// <summary>
        /// An impulse changes the velocity at once; a kinematic body takes no force.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // ForceMode.Force is ignored here, unlike Unity, where it accelerates the body over
            // the physics step.
            if (!isKinematic && mode == ForceMode.Impulse)
                velocity += force / mass;
        }
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        /// <summary>
        /// Every message logged since the world was reset.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Log(object message)
        {
            Messages.Add(message.ToString());
            Console.WriteLine(message);
        }

        /// <summary>
        /// An error is logged as a plain message here, while Unity marks it as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// The stand-in is the phone.
        /// </summary>
        public static bool isEditor => false;
    }

    public enum KeyCode
    {
        None,
        LeftShift
    }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>
    /// What the host sets lasts one frame.
    /// </summary>
    public static class Input
    {
        static bool tapped;
        internal static bool tapOnUI;
        static KeyCode keyDown;

        public static void Tap(bool onUI)
        {
            tapped = true;
            tapOnUI = onUI;
        }

        public static void PressKey(KeyCode key) => keyDown = key;
        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        public static Touch GetTouch(int index) => tapped ? new Touch { fingerId = index } : throw new ArgumentException("Index out of bounds.");

        internal static void Clear()
        {
            tapped = tapOnUI = false;
            keyDown = KeyCode.None;
        }
    }

    /// <summary>
    /// Keeps its values in a file, so that they survive a restart of the program.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(FilePath);
        }

        internal static void Reload() => values = null;
    }

    /// <summary>
    /// There is no dashboard here: every setting answers the caller's default.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
#pragma warning disable 67
        /// <summary>
        /// Never raised here, whereas Unity raises it once the settings arrive.
        /// </summary>
        public static event UpdatedEventHandler Updated;
#pragma warning restore 67
        public static bool GetBool(string key, bool defaultValue) => defaultValue;
        public static int GetInt(string key, int defaultValue) => defaultValue;
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// The phone's Java side: runOnUiThread runs its runnable; other calls are reported.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) => this.className = className;
        /// <summary>
        /// Returns a new object named after the field, whatever T is, instead of reading the Java
        /// static field as Unity does.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);

        public void Call(string methodName, params object[] args)
        {
            // The runnable runs at once on the caller's thread, not on the Android UI thread.
            if (methodName == "runOnUiThread" && args[0] is AndroidJavaRunnable runnable)
                runnable();
            else
                CallStatic(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args) =>
            Debug.Log($"Java: {className}.{methodName}({string.Join(", ", args)})");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        public float minValue, maxValue = 1f;
        float current;

        public float value
        {
            get => current;
            // Setting the value raises no onValueChanged here, unlike Unity's Slider.
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake() => current = this;

        /// <summary>
        /// True when the host's tap is on a UI element.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId = -1) => Input.tapOnUI;
    }
}
