// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): Time, Input, Screen, Camera, Physics2D and colliders,
// scenes and AsyncOperation, Application, PlayerPrefs (a file), Debug (stdout), SystemInfo, Resources, AssetBundle (a folder), WWW (local files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Follows the scaled frame time, while in Unity fixedTime moves in fixedDeltaTime steps of
        /// the physics loop.
        /// </summary>
        public static float fixedTime => time;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Counts only the frame steps passed to Advance, not wall-clock time as Unity's
        /// realtimeSinceStartup does.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        internal static float levelStart;
        public static float timeSinceLevelLoad => time - levelStart;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
            frameCount++;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }

    /// <summary>Mouse and one-finger touch state, fed by Engine.Touch/Press/Drag (one gesture at a time, queued).</summary>
    public static class Input
    {
        sealed class Gesture { public Vector2 from, to, last; public float duration, elapsed; public bool begun; }
        static readonly Queue<Gesture> queue = new Queue<Gesture>();
        static Gesture g;
        static Touch[] cur = new Touch[0];
        static bool down, held, up;
        static Vector3 mouse;
        internal static void Queue(Vector2 from, Vector2 to, float seconds) => queue.Enqueue(new Gesture { from = from, to = to, duration = seconds });
        internal static void BeginFrame(float dt)
        {
            down = up = false;
            if (g == null && queue.Count > 0) g = queue.Dequeue();
            if (g == null) { cur = new Touch[0]; held = false; return; }
            Vector2 p; TouchPhase ph;
            if (!g.begun) { g.begun = true; p = g.from; ph = TouchPhase.Began; down = held = true; g.last = p; }
            else
            {
                g.elapsed += dt;
                if (g.elapsed >= g.duration) { p = g.to; ph = TouchPhase.Ended; held = false; up = true; }
                else { p = Vector2.Lerp(g.from, g.to, g.elapsed / g.duration); ph = p == g.last ? TouchPhase.Stationary : TouchPhase.Moved; held = true; }
            }
            var t = new Touch { fingerId = 0, position = p, rawPosition = p, deltaPosition = p - g.last, deltaTime = dt, tapCount = 1, phase = ph, pressure = 1 };
            g.last = p;
            if (ph == TouchPhase.Ended) g = null;
            cur = new[] { t };
            mouse = new Vector3(p.x, p.y, 0);
        }
        internal static void EndFrame() { }
        internal static void Clear() { queue.Clear(); g = null; cur = new Touch[0]; down = held = up = false; }
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Always zero, since there is no wheel input here, unlike Unity, which reports the mouse
        /// wheel.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => cur.Length;
        public static Touch[] touches => (Touch[])cur.Clone();
        public static Touch GetTouch(int index) => cur[index];
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKey => held;
        /// <summary>
        /// Only Mouse0 can ever be pressed, so every other key stays false, while Unity reads those
        /// keys from the keyboard.
        /// </summary>
        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && held;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && down;
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 && up;
    }

    public static class Screen
    {
        internal static int w = 1080, h = 2340;
        public static int width => w;
        public static int height => h;
        public static float dpi => 440f;
        public static Rect safeArea => new Rect(0, 0, w, h);
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The new size applies at once, while Unity applies a resolution change at the end of the
        /// current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>An orthographic camera looking along +z; screen (0,0) is bottom-left, height spans 2 * orthographicSize world units.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Unity returns null when no enabled camera is tagged MainCamera. This stub instead
        /// creates a new camera object at (0, 0, -10) whenever none is found.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.SceneObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy) { var c = g.GetComponent<Camera>(); if (!IsNull(c) && c._enabled) return c; }
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0, 0, -10);
                return go.AddComponent<Camera>();
            }
        }
        public static Camera[] allCameras => FindObjectsOfType<Camera>();
        float Unit => 2f * orthographicSize / Screen.height;
        /// <summary>
        /// Always uses the orthographic mapping, even when orthographic is false, while Unity maps
        /// through fieldOfView for a perspective camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position; float u = Unit;
            return new Vector3(c.x + (s.x - Screen.width / 2f) * u, c.y + (s.y - Screen.height / 2f) * u, c.z + s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position; float u = Unit;
            return new Vector3((w.x - c.x) / u + Screen.width / 2f, (w.y - c.y) / u + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 LocalSize => Vector2.one;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        /// <summary>World-space box: the local size scaled by the transform's lossy scale, around position + offset.</summary>
        internal Rect Rect2D()
        {
            var s = transform.lossyScale; var c = transform.TransformPoint(offset);
            // Rotation is ignored, so a rotated collider keeps an axis-aligned box, unlike Unity,
            // which rotates the shape.
            var sz = new Vector2(Mathf.Abs(LocalSize.x * s.x), Mathf.Abs(LocalSize.y * s.y));
            return new Rect(c.x - sz.x / 2f, c.y - sz.y / 2f, sz.x, sz.y);
        }
        public Bounds bounds { get { var r = Rect2D(); return new Bounds(new Vector3(r.center.x, r.center.y, transform.position.z), new Vector3(r.width, r.height, 0)); } }
        public bool OverlapPoint(Vector2 p) { var r = Rect2D(); return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax; }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override Vector2 LocalSize => size;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as its bounding square, so points in the corners outside the circle
        /// still hit, unlike Unity's round shape.
        /// </summary>
        internal override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
    }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    /// <summary>
    /// No physics step runs here. Velocity, gravityScale, mass and drag are stored but never move
    /// the body, while Unity simulates them.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f, mass = 1f, drag, angularDrag = 0.05f, angularVelocity;
        public Vector2 velocity;
        public bool isKinematic, simulated = true, freezeRotation;
        public RigidbodyType2D bodyType;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D h) => !Object.IsNull(h.collider);
    }
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        /// <summary>The nearest collider along the ray; at equal distance the one nearest the camera (smallest z), then the newest.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<(RaycastHit2D hit, float z, int id)>();
            var dir = direction.normalized;
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (var c in g.GetComponents<Collider2D>())
                {
                    if (!c._enabled) continue;
                    if (!Slab(c.Rect2D(), origin, dir, out float t) || t > distance) continue;
                    list.Add((new RaycastHit2D { collider = c, distance = t, point = origin + dir * t }, g.transform.position.z, c.id));
                }
            }
            return list.OrderBy(x => x.hit.distance).ThenBy(x => x.z).ThenByDescending(x => x.id).Select(x => x.hit).ToArray();
        }
        static bool Slab(Rect r, Vector2 o, Vector2 d, out float t)
        {
            t = 0;
            if (o.x >= r.xMin && o.x <= r.xMax && o.y >= r.yMin && o.y <= r.yMax) return true;
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = i == 0 ? r.xMin : r.yMin, hi = i == 0 ? r.xMax : r.yMax;
                if (Mathf.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return false; continue; }
                float a = (lo - oi) / di, b = (hi - oi) / di;
                if (a > b) { var x = a; a = b; b = x; }
                tmin = Mathf.Max(tmin, a); tmax = Mathf.Min(tmax, b);
                if (tmin > tmax) return false;
            }
            t = tmin; return true;
        }
        public static Collider2D OverlapPoint(Vector2 point) => Raycast(point, Vector2.zero, 0f).collider;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal string scene;
        internal AsyncOperation() { Engine.operations.Add(this); }
        /// <summary>A scene load climbs to 0.9 over three frames and activates on a later frame once allowed; other loads finish in three frames.</summary>
        internal virtual void Step()
        {
            if (isDone) return;
            if (scene != null)
            {
                if (progress < 0.9f) progress = Mathf.Min(0.9f, progress + 0.3f);
                else if (allowSceneActivation) { Engine.SwitchScene(scene); Finish(); }
            }
            else { progress += 0.34f; if (progress >= 1f) Finish(); }
        }
        internal void Finish()
        {
            progress = 1f; isDone = true;
            try { completed?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

    /// <summary>A bundle is a folder (e.g. StreamingAssets/baseui.unity3d/); its assets are the files in it.</summary>
    public class AssetBundle : Object
    {
        public string path;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path) && !File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { path = path, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
        public string[] GetAllAssetNames() => Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(path, f).Replace('\\', '/')).ToArray() : new string[0];
        public bool Contains(string name) => FindFile(name) != null;
        string FindFile(string name)
        {
            if (!Directory.Exists(path)) return null;
            var f = Path.Combine(path, name);
            if (File.Exists(f)) return f;
            return Directory.GetFiles(path, "*", SearchOption.AllDirectories).FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(x), name, StringComparison.OrdinalIgnoreCase));
        }
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type)
        {
            string key = type.Name + ":" + name;
            if (loaded.TryGetValue(key, out var o) && o) return o;
            return loaded[key] = Resources.Make(FindFile(name), name, type);
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset<T>(name) };
        public T[] LoadAllAssets<T>() where T : Object => GetAllAssetNames().Select(n => LoadAsset(n, typeof(T)) as T).Where(x => x != null).ToArray();
        /// <summary>
        /// The argument is ignored and loaded objects are kept, while Unity destroys them when it
        /// is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Clear(); destroyed = true; }
        /// <summary>
        /// Does nothing here, while Unity unloads every loaded bundle.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
    }

    /// <summary>Assets under StreamingAssets/Resources/&lt;path&gt;.*. Sprites, textures and clips need no file (a blank one with the name);
    /// a GameObject is the prefab text file built by huqiang.Data.PrefabText, else an object with SpriteRenderer + BoxCollider2D; text needs a file.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static GameObject holder;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            var dir = Path.Combine(Application.streamingAssetsPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = null, name = Path.GetFileName(path);
            if (Directory.Exists(dir)) file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
            return cache[key] = Make(file, name, type);
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Application.streamingAssetsPath, "Resources", path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T)) as T).Where(x => x != null).ToArray();
        }
        /// <summary>
        /// Nothing is freed here; the returned operation only counts up to done over frames through
        /// Step.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        /// <summary>
        /// Does nothing here, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object o) { }

        static readonly string[] textExt = { ".txt", ".bytes", ".json", ".csv", ".xml" };
        internal static Object Make(string file, string name, Type type)
        {
            string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(Object)) type = file != null && textExt.Contains(ext) ? typeof(TextAsset) : typeof(GameObject);
            if (type == typeof(TextAsset)) return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            // Unity's Resources.Load returns null for a path with no asset, but here a sprite,
            // texture, clip, material or font is made even when no file exists.
            if (type == typeof(Sprite)) { var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(AudioClip)) return AudioClip.Create(name, 44100, 1, 44100, false);
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (type == typeof(Font)) return new Font(name);
            if (type == typeof(GameObject)) return Prefab(file, name);
            return null;
        }
        /// <summary>Prefabs live under an inactive, DontDestroyOnLoad holder, so they get no messages and are not found; Instantiate makes live copies.</summary>
        static GameObject Prefab(string file, string name)
        {
            if (Object.IsNull(holder)) { holder = new GameObject("Resources prefabs"); holder.SetActive(false); Object.DontDestroyOnLoad(holder); }
            if (file != null)
            {
                var build = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("huqiang.Data.PrefabText")).FirstOrDefault(t => t != null)?.GetMethod("Build");
                if (build != null)
                {
                    var ps = build.GetParameters();
                    var args = new object[ps.Length]; args[0] = File.ReadAllText(file, Encoding.UTF8); if (ps.Length > 1) args[1] = name; if (ps.Length > 2) args[2] = holder.transform;
                    try { if (build.Invoke(null, args) is GameObject go) { go.transform.SetParent(holder.transform, false); return go; } }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
            var p = new GameObject(name);
            p.transform.SetParent(holder.transform, false);
            p.AddComponent<SpriteRenderer>();
            p.AddComponent<BoxCollider2D>();
            return p;
        }
    }

    /// <summary>Reads a local file (path or file:// URL) at once; error is set when it cannot.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        /// <summary>
        /// The file is read synchronously in the constructor, so the request is done at once.
        /// Unity's WWW downloads asynchronously and can fetch http URLs, which here end with error
        /// set.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public WWW(string url)
        {
            this.url = url;
            var p = url.StartsWith("file://") ? url.Substring(7) : url.StartsWith("jar:file://") ? url.Substring(11) : url;
            try { bytes = File.ReadAllBytes(p); }
            catch (Exception e) { error = e.Message; }
        }
        public void Dispose() { }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum SystemLanguage { ChineseSimplified = 40, English = 10 }

    public static class Application
    {
        static string root;
        /// <summary>The repository folder: env PROGRAM_ROOT, else the first folder up from the program that holds StreamingAssets.</summary>
        internal static string Root
        {
            get
            {
                if (root != null) return root;
                var env = Environment.GetEnvironmentVariable("PROGRAM_ROOT");
                if (!string.IsNullOrEmpty(env)) return root = Path.GetFullPath(env);
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) return root = d.FullName;
                return root = Directory.GetCurrentDirectory();
            }
        }
        public static string streamingAssetsPath => (Root + "/StreamingAssets").Replace('\\', '/');
        /// <summary>
        /// This is the root folder itself, while in a Unity player dataPath names the game's data
        /// folder.
        /// </summary>
        public static string dataPath => Root.Replace('\\', '/');
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                var p = string.IsNullOrEmpty(env) ? Path.Combine(Root, ".player") : Path.GetFullPath(env);
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
        }
        public static string temporaryCachePath => Path.GetTempPath();
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// These are fixed values, not read from the system as Unity does.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static string version => "1.0";
        public static string productName => "Program";
        public static string identifier => "com.program.game";
        public static string companyName => "Program";
        public static void Quit() { Engine.QuitRequested = true; Engine.ApplicationQuit(); }
        /// <summary>
        /// Only logs the URL, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Key/value settings kept in persistentDataPath/playerprefs.txt, written on each Set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        static Dictionary<string, string> D
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) data[Unesc(line.Substring(0, i))] = Unesc(line.Substring(i + 1));
                    }
                return data;
            }
        }
        static void Set(string key, string v) { D[key] = v; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, D.Select(kv => Esc(kv.Key) + "\t" + Esc(kv.Value)), Encoding.UTF8);
        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v.StartsWith("i") && int.TryParse(v.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var r) ? r : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => D.TryGetValue(key, out var v) && v.StartsWith("f") && float.TryParse(v.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out var r) ? r : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
        /// <summary>Forgets the in-memory copy so the file is read again (for hosts that switch PROGRAM_DATA).</summary>
        public static void Reload() => data = null;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>One line per message on stdout: "[log] ...", "[warning] ...", "[error] ...".</summary>
    public static class Debug
    {
        public static bool isDebugBuild => true;
        static readonly object gate = new object();
        static void Write(string level, object message)
        {
            string m = message == null ? "Null" : message.ToString();
            if (level == "error") Engine.ErrorCount++;
            lock (gate) Console.WriteLine("[" + level + "] " + m);
            try { Engine.LogHandler?.Invoke(level, m); } catch { }
        }
        public static void Log(object message) => Write("log", message);
        public static void Log(object message, Object context) => Write("log", message);
        public static void LogFormat(string format, params object[] args) => Write("log", string.Format(format, args));
        public static void LogWarning(object message) => Write("warning", message);
        public static void LogWarning(object message, Object context) => Write("warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("warning", string.Format(format, args));
        public static void LogError(object message) => Write("error", message);
        public static void LogError(object message, Object context) => Write("error", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("error", string.Format(format, args));
        /// <summary>The exception with its stack, without the reflection frames of the message call.</summary>
        public static void LogException(Exception exception) => Write("error", exception == null ? null : exception.GetType().FullName + ": " + exception.Message + "\n" +
            string.Join("\n", (exception.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("System.RuntimeMethodHandle")).Select(l => l.TrimEnd('\r'))));
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// Logs at error level, while Unity logs a failed assertion with the Assert log type.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) Write("error", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("error", message); }
        /// <summary>
        /// The drawing helpers do nothing here, while Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public static class SystemInfo
    {
        static string uid;
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string deviceModel => "Program " + Environment.OSVersion.Platform;
        public static string deviceName => Environment.MachineName;
        /// <summary>A GUID made once and kept in persistentDataPath/device-id.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uid != null) return uid;
                var f = Path.Combine(Application.persistentDataPath, "device-id");
                if (File.Exists(f)) uid = File.ReadAllText(f).Trim();
                if (string.IsNullOrEmpty(uid)) { uid = Guid.NewGuid().ToString("N"); File.WriteAllText(f, uid); }
                return uid;
            }
        }
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 2000;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceVersion => "None";
        public static int graphicsMemorySize => 0;
        /// <summary>
        /// Always reports a full battery, while Unity gives the real level, or -1 where the level
        /// is unavailable.
        /// </summary>
        public static float batteryLevel => 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
        public bool isLoaded => true;
        public bool IsValid() => name != null;
        /// <summary>
        /// Always 0 for any scene, while Unity gives the scene's build-settings index, or -1.
        /// </summary>
        public int buildIndex => 0;
        public string path => "Assets/Scenes/" + name + ".unity";
        public GameObject[] GetRootGameObjects() => Engine.SceneObjects().Where(g => g.transform.parent is null).ToArray();
        public int rootCount => GetRootGameObjects().Length;
    }
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes are names only: loading one destroys every root object not under DontDestroyOnLoad, then calls Engine.SceneLoaded.</summary>
    public static class SceneManager
    {
        /// <summary>The first scene's name (the host may set it before the first frame).</summary>
        public static string firstSceneName = "Main";
        internal static Scene? active;
        public static Scene GetActiveScene() => active ?? new Scene(firstSceneName);
        public static int sceneCount => 1;
        public static AsyncOperation LoadSceneAsync(string sceneName) => new AsyncOperation { scene = sceneName };
        /// <summary>
        /// The mode is ignored, so an additive load replaces the scene just as a single load does,
        /// unlike Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        public static void LoadScene(string sceneName) => Engine.SwitchScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
    }
}
