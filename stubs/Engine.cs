// Stand-in for Unity's engine services (UnityEngine, UnityEngine.SceneManagement): time, input,
// screen, application, log, PlayerPrefs, camera, audio, sprites and renderers, and 2D physics
// bodies and colliders. Only the members the game's scripts call, plus what Stubs.Host needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>A frame is 1/60 s of scaled time.</summary>
        public static float deltaTime => timeScale / 60f;
    }

    public enum KeyCode { None, Escape }

    /// <summary>Pointer and keys as the host sets them between frames; the down and up edges last one frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity, which
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void SetButton(bool pressed)
        {
            if (pressed != held) (pressed ? ref down : ref up) = true;
            held = pressed;
        }
        public static void PressKey(KeyCode key) => keys.Add(key);
        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }
        internal static void Reset()
        {
            EndFrame();
            held = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>Sends OnApplicationQuit, saves the prefs and ends the program.</summary>
        public static void Quit()
        {
            Host.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Ints in a plain text file of key=value lines (path from PLAYERPREFS, else playerprefs.txt).</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values;
        static string File => path ?? Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        int at = line.LastIndexOf('=');
                        if (at >= 0 && int.TryParse(line.Substring(at + 1), out int value)) values[line.Substring(0, at)] = value;
                    }
                return values;
            }
        }
        // A null key is kept like any other key, as the empty one.
        public static bool HasKey(string key) => Values.ContainsKey(key ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key ?? "", out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key ?? ""] = value;
        public static void DeleteKey(string key) => Values.Remove(key ?? "");
        public static void Save() => System.IO.File.WriteAllLines(File, All.Select(p => p.Key + "=" + p.Value));

        public static IEnumerable<KeyValuePair<string, int>> All => Values.OrderBy(p => p.Key, StringComparer.Ordinal);
        internal static void Reset(string file)
        {
            path = file;
            values = null;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        /// <summary>Screen pixels to world units through this orthographic camera; z is the distance in front of it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation is not applied, unlike Unity, which goes through the camera's
            // full view. With the default height of 1920 and size 5, one pixel is 10/1920 world
            // units, and the screen centre maps to the camera's x and y.
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - Screen.width / 2f) * unit, at.y + (position.y - Screen.height / 2f) * unit, at.z + position.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing here, unlike Unity, which creates a temporary audio source at the
        /// position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    /// <summary>A blank, named placeholder for a picture.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>
        /// Has no effect here, unlike Unity, which stops contacts between the two layers.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Moves by its velocity each frame, with gravity; there is no collision response.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        public bool isKinematic, simulated = true;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        /// <summary>
        /// Runs once per Host frame with that frame's scaled time rather than at Unity's fixed
        /// physics step, and it moves the body without any collision response.
        /// </summary>
        internal void Step(float dt)
        {
            if (!simulated || isKinematic) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public bool IsTouchingLayers(int layerMask) => Host.Touching(this, layerMask);

        // A circle is a point grown by its radius, a box a rectangle with none; scale applies, rotation not.
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual float Radius => 0;
        internal bool Overlaps(Vector3 at, Vector3 scale, Collider2D other)
        {
            Vector3 otherScale = other.transform.lossyScale;
            Vector2 d = at - other.transform.position;
            float dx = Math.Max(0, Math.Abs(d.x) - Math.Abs(HalfSize.x * scale.x) - Math.Abs(other.HalfSize.x * otherScale.x));
            float dy = Math.Max(0, Math.Abs(d.y) - Math.Abs(HalfSize.y * scale.y) - Math.Abs(other.HalfSize.y * otherScale.y));
            float reach = Radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)) + other.Radius * Math.Max(Math.Abs(otherScale.x), Math.Abs(otherScale.y));
            return dx * dx + dy * dy <= reach * reach;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => size / 2;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
