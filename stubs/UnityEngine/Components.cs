// Stand-in for the Unity engine's services and built-in components (UnityEngine): time, pointer input,
// camera, 2D physics, renderers as data, particles, legacy animation, animator events, audio (the
// speaker prints), Resources read from disk, JsonUtility, PlayerPrefs, Debug, the Android bridge (the
// phone prints) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time => (float)Engine.time;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        internal static bool held, wasHeld, isHeld;
        internal static Vector3 pending;
        public static Vector3 mousePosition { get; private set; }
        internal static void NextFrame() { wasHeld = isHeld; isHeld = held; mousePosition = pending; }
        /// <summary>
        /// Only button 0 can be down here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && isHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && isHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !isHeld && wasHeld;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);

        /// <summary>
        /// Assumes an orthographic, unrotated camera; Unity also handles perspective and rotation.
        /// </summary>
        float UnitsPerPixel => 2 * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Colliders other than BoxCollider2D are never hit or overlapped here, unlike Unity.
        /// </summary>
        internal virtual bool Contains(Vector2 p) => false;
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        (Vector2 min, Vector2 max) Box()
        {
            var s = transform.lossyScale;
            var center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            // The box ignores rotation; in Unity it turns with its transform.
            var half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            return (center - half, center + half);
        }
        internal override bool Contains(Vector2 p) { var (min, max) = Box(); return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y; }
        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D b)) return false;
            var (a0, a1) = Box();
            var (b0, b1) = b.Box();
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The ray runs along z, so this is a point test: the first enabled collider containing the point, nearest z first, then the newest.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
            new RaycastHit2D
            {
                collider = Engine.SceneComponents().OfType<Collider2D>().Reverse()
                    .Where(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(origin))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault()
            };
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = Color.white;
    }

    [Serializable]
    public class Material
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Behaviour
    {
        public Material material = new Material();
    }

    public class ParticleSystem : Component
    {
        public float duration = 1, radius = 1;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
        }
        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get => ps.radius; set => ps.radius = value; }
        }
    }

    [Serializable]
    public class AnimationClip
    {
        public string name;
        public float length;
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Legacy Animation: clips by name with their lengths; a play runs for the clip's length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] string playingName;
        [NonSerialized] float playedTime;
        public bool isPlaying => playingName != null;
        public void AddClip(AnimationClip c) { clips.Add(c); clip = clip ?? c; }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            if (clips.All(c => c.name != name)) { Debug.Log("Animation '" + name + "' not found"); return false; }
            playingName = name;
            playedTime = 0;
            return true;
        }
        internal override void Tick()
        {
            if (playingName == null) return;
            playedTime += Time.deltaTime;
            // Stops after one length whatever the clip's wrap mode; Unity keeps a looping clip
            // playing.
            if (playedTime >= clips.First(c => c.name == playingName).length) playingName = null;
        }
    }

    [Serializable]
    public class AnimatorEvent
    {
        public string parameter, message;
        public int value;
        public float seconds;
    }

    /// <summary>An animator's clip events as data: after parameter P is set to V, message M is sent to its object after T seconds.</summary>
    public class Animator : Behaviour
    {
        public List<AnimatorEvent> events = new List<AnimatorEvent>();
        [NonSerialized] readonly List<(AnimatorEvent e, float left)> due = new List<(AnimatorEvent, float)>();
        public void AddEvent(string parameter, int value, string message, float seconds) =>
            events.Add(new AnimatorEvent { parameter = parameter, value = value, message = message, seconds = seconds });
        public void SetInteger(string name, int value)
        {
            due.RemoveAll(d => d.e.parameter == name);
            due.AddRange(events.Where(e => e.parameter == name && e.value == value).Select(e => (e, e.seconds)));
        }
        internal override void Tick()
        {
            for (int i = 0; i < due.Count; i++)
            {
                due[i] = (due[i].e, due[i].left - Time.deltaTime);
                if (due[i].left > 0) continue;
                var e = due[i].e;
                due.RemoveAt(i--);
                gameObject.SendMessage(e.message);
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>The speaker: prints one line when it starts a clip that is not muted.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that would have ended; in Unity it
            // turns false when a non-looping clip finishes.
            playing = true;
            if (!mute && clip != null) Console.WriteLine("[speaker] " + clip.name + (loop ? " (loop)" : ""));
        }
        public void Stop() => playing = false;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads Resources/&lt;path&gt;.&lt;any extension&gt; beside the program; null when missing.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type != typeof(Sprite) && type != typeof(Texture2D)) return null;
            // Only the size is read, as the big-endian width and height in a PNG header; Unity
            // decodes the whole image.
            var png = File.ReadAllBytes(file);
            int Int(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            var tex = new Texture2D(Int(16), Int(20)) { name = name };
            return type == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
    }

    /// <summary>JSON of an object's public fields.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written too and [Serializable] is not needed; Unity's JsonUtility
        /// writes only serializable fields, including private ones marked SerializeField, and
        /// ignores properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Nothing is written, so saved data ends with the run; Unity writes PlayerPrefs to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The phone: UnityPlayer's currentActivity, whose calls print.</summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) =>
            Console.WriteLine($"[phone] {methodName}({string.Join(", ", args.Select(a => $"\"{a}\""))})");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        /// <summary>
        /// Only UnityPlayer's currentActivity gives an object here; any other field is null, where
        /// Unity reads the real Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)new AndroidJavaObject() : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Unloads every object not kept by DontDestroyOnLoad and builds the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
