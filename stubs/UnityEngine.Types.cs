// Stand-in for the rest of the Unity engine (UnityEngine) that the scripts use: vectors, colours,
// camera and raycast, input, time, audio, application, player prefs and WWW. The host sets what a
// phone would give (screen, pointer, keys, device id, version, data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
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

        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }

        /// <summary>
        /// Exact comparison of all four channels, where Unity's Color equality allows a tiny
        /// difference.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object other) { return other is Color && this == (Color)other; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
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

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>
        /// Rotation by the given degrees about z, then x, then y, as Unity composes Euler angles.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Func<float, float> half = d => d * (float)Math.PI / 360f;
            var qx = new Quaternion((float)Math.Sin(half(x)), 0, 0, (float)Math.Cos(half(x)));
            var qy = new Quaternion(0, (float)Math.Sin(half(y)), 0, (float)Math.Cos(half(y)));
            var qz = new Quaternion(0, 0, (float)Math.Sin(half(z)), (float)Math.Cos(half(z)));
            return qy * qx * qz;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// An orthographic camera: 100 screen pixels to a world unit, centred on the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100f;

        /// <summary>
        /// The camera's rotation and the point's z are ignored; the ray always points along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            var origin = transform.position + new Vector3((point.x - Screen.width / 2f) / PixelsPerUnit, (point.y - Screen.height / 2f) / PixelsPerUnit);
            return new Ray { origin = origin, direction = new Vector3(0, 0, 1) };
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var local = point - transform.position;
            return new Vector3(local.x * PixelsPerUnit + Screen.width / 2f, local.y * PixelsPerUnit + Screen.height / 2f);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the active box collider (size times scale, centred on its object) under the ray.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // The ray's direction is ignored, and the first matching box in hierarchy order wins,
            // where Unity returns the nearest hit; rotation and z play no part.
            foreach (var box in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                var centre = box.transform.position;
                var size = Vector3.Scale(box.size, box.transform.lossyScale);
                if (Math.Abs(ray.origin.x - centre.x) <= Math.Abs(size.x) / 2 && Math.Abs(ray.origin.y - centre.y) <= Math.Abs(size.y) / 2)
                {
                    hitInfo = new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, centre.z) };
                    return true;
                }
            }
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape
    }

    /// <summary>
    /// The host sets the pointer and presses keys between frames; the Down and Up edges last
    /// exactly one frame. A key press is down and up in the same frame, like a phone's back key.
    /// </summary>
    public static class Input
    {
        private static bool pointer, held, down, up;
        private static HashSet<KeyCode> pending = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static void SetPointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            pointer = pressed;
        }

        public static void PressKey(KeyCode key)
        {
            pending.Add(key);
        }

        internal static void BeginFrame()
        {
            down = pointer && !held;
            up = !pointer && held;
            held = pointer;
            keys = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }

        /// <summary>
        /// Only button 0 exists here; any other button always reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed frame time the host may set; Unity's deltaTime is read-only and measured each
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : min + random.Next(max - min);
        }

        /// <summary>
        /// NextDouble stays below 1, so max itself never comes back, where Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(Convert.ToString(message));
        }

        public static void LogError(object message)
        {
            Engine.Print("Error: " + message);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static string version = "1.0";
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".abnabat");

        public static void OpenURL(string url)
        {
            Engine.Print("OpenURL " + url);
        }

        /// <summary>
        /// Only prints and sets Engine.QuitRequested, which makes Engine.Run stop; nothing else
        /// ends.
        /// </summary>
        public static void Quit()
        {
            Engine.Print("Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Loads a scene the host registered over a few frames; progress reaches 1 before isDone.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.loading = new AsyncOperation();
            Engine.loadingScene = name;
            return Engine.loading;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        /// <summary>
        /// Stored but has no effect here.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "stand-in-device";
        public static string deviceModel = "Stand-in Phone";
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run; Unity's PlayerPrefs keep them on disk between
        /// runs.
        /// </summary>
        private static Dictionary<string, string> strings = new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            strings[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }
    }

    /// <summary>
    /// A real HTTP GET, done when constructed; a coroutine that yields it goes on the next frame.
    /// </summary>
    public class WWW : YieldInstruction
    {
        public WWW(string url)
        {
            try
            {
                text = new WebClient { Encoding = Encoding.UTF8 }.DownloadString(url);
            }
            catch (WebException e)
            {
                error = e.Message;
            }
        }

        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class AudioClip : Object
    {
        public float length = 0.2f;
    }

    /// <summary>
    /// A clip plays until its length of game time has passed, unless the source loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float started;

        public AudioClip clip;
        public bool loop;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - started < clip.length); }
        }

        public void Play()
        {
            playing = true;
            started = Time.time;
        }

        public void Pause()
        {
            playing = false;
        }
    }
}
