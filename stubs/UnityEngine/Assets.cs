// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering, UnityEngine.Experimental.Rendering.Universal): assets and
// render/sound components that keep the values they are given (TextAsset, Font, Sprite, Texture2D with real pixels, Material, Shader,
// SpriteRenderer, MeshRenderer, Animator, AudioSource/AudioClip, Canvas, Light2D), ListPool, and the empty imported namespaces.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public long dataSize => data.Length;
        public override string ToString() => text;
    }

    public struct CharacterInfo { public int index, advance, size, glyphWidth, glyphHeight; public FontStyle style; }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object
    {
        readonly HashSet<char> requested = new HashSet<char>();
        public int fontSize = 16;
        public Material material;
        public Font() { }
        public Font(string name) { this.name = name; }
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { foreach (var c in characters ?? "") requested.Add(c); }
        public bool HasCharacter(char c) => true;
        /// <summary>A fixed-advance glyph: half the size for ASCII, the full size otherwise.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            // Succeeds for every character, requested or not; Unity returns false for a character
            // that is not in the font texture, which dynamic fonts fill through
            // RequestCharactersInTexture.
            int s = size > 0 ? size : fontSize;
            int adv = ch < 128 ? s / 2 : s;
            info = new CharacterInfo { index = ch, advance = adv, size = s, glyphWidth = adv, glyphHeight = s, style = style };
            return true;
        }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }
    /// <summary>A texture whose pixels are a real array (row 0 at the bottom, like Unity).</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = Math.Max(1, width); base.height = Math.Max(1, height); format = textureFormat;
            pixels = new Color[base.width * base.height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0.804f, 0.804f, 0.804f, 1f);
        }
        public override int width { get => base.width; set { } }
        public override int height { get => base.height; set { } }
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge, so GetPixel(-3, 0) reads pixel
        /// (0, 0); Unity clamps or repeats them according to wrapMode, which this stub ignores.
        /// </summary>
        int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == pixels.Length) pixels = (Color[])colors.Clone(); }
        public Color32[] GetPixels32() => Array.ConvertAll(pixels, c => (Color32)c);
        public void SetPixels32(Color32[] colors) { if (colors != null && colors.Length == pixels.Length) pixels = Array.ConvertAll(colors, c => (Color)c); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int w, int h) { base.width = Math.Max(1, w); base.height = Math.Max(1, h); pixels = new Color[base.width * base.height]; return true; }
        /// <summary>
        /// Decodes nothing: any non-empty array gives true and size and pixels stay as they were,
        /// while Unity decodes PNG or JPG data, resizes to it and returns false for unreadable
        /// data.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public byte[] EncodeToPNG() => new byte[0];
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        /// <summary>
        /// Centred on the origin whatever the pivot; Unity places sprite bounds relative to the
        /// pivot, so a bottom-left pivot moves the centre by half the size.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new Shader for any name; Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_ST_off", Vector2.zero); set => props["_MainTex_ST_off"] = value; }
        public Vector2 mainTextureScale { get => Get("_MainTex_ST_scale", Vector2.one); set => props["_MainTex_ST_scale"] = value; }
        public int renderQueue { get; set; } = 3000;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source?.shader; name = source?.name ?? ""; if (source != null) foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        T Get<T>(string k, T d) => props.TryGetValue(k, out var v) && v is T t ? t : d;
        /// <summary>
        /// True only for properties set on this material or copied from its source; Unity answers
        /// from the properties the shader declares.
        /// </summary>
        public bool HasProperty(string n) => props.ContainsKey(n);
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => props[n] = v;
        public int GetInt(string n) => Get(n, 0);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) { if (n == "_MainTex") mainTextureOffset = v; else props[n + "_off"] = v; }
        public Vector2 GetTextureOffset(string n) => n == "_MainTex" ? mainTextureOffset : Get(n + "_off", Vector2.zero);
        public void EnableKeyword(string k) => props["kw:" + k] = true;
        public void DisableKeyword(string k) => props.Remove("kw:" + k);
    }

    /// <summary>Renderers only keep their values; material is a per-renderer copy of sharedMaterial, made on first read.</summary>
    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] Material _shared;
        [NonSerialized] Material _instance;
        public bool enabled { get => _enabled; set => _enabled = value; }
        /// <summary>
        /// Only enabled and active here; Unity's isVisible means seen by some camera.
        /// </summary>
        public bool isVisible => _enabled && gameObject.activeInHierarchy;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material sharedMaterial { get => _shared; set { _shared = value; _instance = null; } }
        public Material material
        {
            get { if (_instance == null) { _instance = _shared == null ? new Material((Shader)null) : new Material(_shared); _shared = _instance; } return _instance; }
            set { _shared = value; _instance = value; }
        }
        public Material[] materials { get => new[] { material }; set => material = value != null && value.Length > 0 ? value[0] : null; }
        public Material[] sharedMaterials { get => new[] { _shared }; set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        /// <summary>
        /// A box at the position sized by the world scale, with no mesh or sprite involved; Unity
        /// gives the world bounds of what is drawn.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
        public SpriteDrawMode drawMode;
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public float speed => 1f;
        public bool loop => true;
        public int shortNameHash => stateName?.GetHashCode() ?? 0;
        public int fullPathHash => shortNameHash;
        public bool IsName(string name) => stateName != null && (stateName == name || stateName.EndsWith("." + name));
    }
    /// <summary>Keeps parameters and the state last played; time advances with the frames (a state lasts one second).</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [SerializeField] string state = "";
        float startTime;
        public float speed = 1f;
        public bool applyRootMotion;
        public RuntimeAnimatorController runtimeAnimatorController;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; startTime = Time.time - normalizedTime; }
        public void CrossFade(string stateName, float duration) => Play(stateName);
        public void Update(float deltaTime) => startTime -= deltaTime;
        public void Rebind() { parameters.Clear(); state = ""; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state, normalizedTime = (Time.time - startTime) * speed };
        /// <summary>
        /// The clips' animation events, as the controller would hold them (set in a prefab): `param:from>to:Event@seconds,...;...`.
        /// When an int parameter changes from `from` to `to`, each event is sent (SendMessage) to the object after its seconds (`Event/arg` passes a text argument).
        /// </summary>
        [SerializeField] string events = "";
        public void SetInteger(string name, int value)
        {
            int old = GetInteger(name);
            parameters[name] = value;
            foreach (var rule in events.Split(';', StringSplitOptions.RemoveEmptyEntries))
                if (rule.Split(':') is var r && r.Length == 3 && r[0] == name && r[1] == old + ">" + value && GetComponent<MonoBehaviour>() is MonoBehaviour mb)
                    foreach (var e in r[2].Split(',')) mb.StartCoroutine(Event(e.Split('@')[0], float.Parse(e.Split('@')[1], System.Globalization.CultureInfo.InvariantCulture)));
        }
        System.Collections.IEnumerator Event(string method, float seconds) { yield return new WaitForSeconds(seconds); var m = method.Split('/'); if (this) gameObject.SendMessage(m[0], m.Length > 1 ? m[1] : null); }
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>
        /// A trigger stays true until ResetTrigger, since no transition here consumes it as Unity's
        /// would.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
    }
    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }
    /// <summary>Plays nothing: keeps clip, volume and the playing flag (a non-looping clip stops after its length).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;
        public int priority = 128;
        float endTime = -1;
        bool playing;
        public bool isPlaying => playing && (loop || clip == null || Time.time < endTime);
        /// <summary>
        /// The end time uses the clip length alone, ignoring pitch and start time; Play(ulong) also
        /// drops its delay, which Unity waits out before playing.
        /// </summary>
        public void Play() { playing = true; endTime = Time.time + (clip?.length ?? 0f); }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() => playing = false;
        /// <summary>
        /// Pausing leaves endTime as it is, so a non-looping clip's length runs out while paused,
        /// where Unity resumes from the paused position.
        /// </summary>
        public void Pause() => playing = false;
        public void UnPause() => playing = true;
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public float scaleFactor = 1f;
        public bool overrideSorting;
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; !(t is null); t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true, blocksRaycasts = true; }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    /// <summary>A Java object handle: there is no Java here, so it only keeps its class name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void Dispose() { }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    /// <summary>A 2D light: only its values.</summary>
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>A pool of lists: Get returns an empty list (a reused one when available), Release clears and keeps it.</summary>
    public static class ListPool<T>
    {
        static readonly Stack<List<T>> pool = new Stack<List<T>>();
        public static List<T> Get() => pool.Count > 0 ? pool.Pop() : new List<T>();
        public static void Release(List<T> list) { if (list == null) return; list.Clear(); pool.Push(list); }
    }
}

namespace UnityEngine.Rendering.Universal { }
namespace UnityEngine.Events { }
namespace UnityEngine.Networking { }
namespace UnityEngine.Profiling { }
