// Stand-in for the HGUI UI framework (huqiang): DataBuffer, ElementAsset (a bundle x.unity3d is the folder
// StreamingAssets/x.unity3d/) and PrefabText (prefabs written in the contract's indented text format).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace huqiang.Data
{
    /// <summary>A binary message buffer, the argument of UIBase.Cmd(DataBuffer).</summary>
    public class DataBuffer
    {
        public byte[] buffer;
    }

    /// <summary>The handle of LoadAssetsAsync: PlayOver is called on a later frame, once the folder has been read.</summary>
    public class AssetLoad
    {
        public string path, bundleName;
        public string[] files;
        public bool isDone;
        internal int frame;
        public Action<AssetLoad, object> PlayOver;
    }

    public static class ElementAsset
    {
        public static readonly List<AssetBundle> bundles = new List<AssetBundle>();
        static readonly HashSet<string> loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly List<AssetLoad> pending = new List<AssetLoad>();
        static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
        static GameObject prefabHolder;

        public static AssetLoad LoadAssetsAsync(string path)
        {
            var a = new AssetLoad { path = path, bundleName = Path.GetFileName(path.TrimEnd('/', '\\')), frame = Time.frameCount };
            pending.Add(a);
            return a;
        }
        /// <summary>Completes the loads started before this frame (called from the frame loop).</summary>
        public static void Update()
        {
            var done = pending.Where(a => a.frame < Time.frameCount).ToArray();
            pending.RemoveAll(a => Array.IndexOf(done, a) >= 0);
            foreach (var a in done)
            {
                a.files = Directory.Exists(a.path) ? Directory.GetFiles(a.path).Select(Path.GetFileName).ToArray() : new string[0];
                if (!Directory.Exists(a.path)) Debug.LogWarning("ElementAsset: no bundle folder " + a.path);
                loaded.Add(a.bundleName);
                a.isDone = true;
                a.PlayOver?.Invoke(a, a.bundleName);
            }
        }

        static string BundleDir(string bundle)
        {
            string root = Application.streamingAssetsPath;
            string dir = Path.Combine(root, bundle);
            if (Directory.Exists(dir) || !Directory.Exists(root)) return dir;
            return Directory.GetDirectories(root).FirstOrDefault(d => string.Equals(Path.GetFileName(d), bundle, StringComparison.OrdinalIgnoreCase)) ?? dir;
        }
        /// <summary>The file for an asset name: exact, any case, or with an extension added.</summary>
        public static string FindFile(string bundle, string name, params string[] exts)
        {
            string dir = BundleDir(bundle);
            if (!Directory.Exists(dir)) return null;
            string f = Path.Combine(dir, name);
            if (File.Exists(f)) return f;
            foreach (var file in Directory.GetFiles(dir))
            {
                string n = Path.GetFileName(file);
                if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return file;
                foreach (var e in exts) if (string.Equals(n, name + e, StringComparison.OrdinalIgnoreCase)) return file;
            }
            return null;
        }

        public static T LoadAssets<T>(string bundle, string name) where T : class => FindResource<T>(bundle, name);

        /// <summary>
        /// TextAsset: the file's text (null if missing). AudioClip: a clip with that name. Sprite: a blank sprite.
        /// GameObject: the prefab built from its text file (null if there is none, as in Unity).
        /// </summary>
        public static T FindResource<T>(string bundle, string name) where T : class
        {
            string key = typeof(T).Name + ":" + bundle + "/" + name;
            if (cache.TryGetValue(key, out var o)) return o as T;
            object r = null;
            if (typeof(T) == typeof(TextAsset))
            {
                var f = FindFile(bundle, name, ".bytes", ".txt");
                if (f == null) Debug.LogWarning($"ElementAsset: {bundle}/{name} not found");
                else r = new TextAsset(File.ReadAllText(f, Encoding.UTF8)) { name = name };
            }
            else if (typeof(T) == typeof(AudioClip)) r = MakeClip(name);
            else if (typeof(T) == typeof(Sprite)) r = Blank(name);
            else if (typeof(T) == typeof(GameObject)) r = LoadPrefab(bundle, name);
            if (r != null) cache[key] = r;
            return r as T;
        }

        /// <summary>
        /// Every clip made here is one second of silence: 44100 samples, one channel, at 44100 Hz,
        /// not streamed. A real asset load would instead give the sound stored under that name.
        /// </summary>
        internal static AudioClip MakeClip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
        internal static Sprite Blank(string name)
        {
            // Each sprite is drawn on a new 1x1 texture with its pivot at the centre, rather than
            // on the sheet's picture. Anything that reads the sprite's texture size therefore sees
            // 1 by 1.
            var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        static GameObject LoadPrefab(string bundle, string name)
        {
            if (prefabHolder == null)
            {
                prefabHolder = new GameObject("HGUI prefabs");
                prefabHolder.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(prefabHolder);
            }
            if (huqiang.Core.HGUI.HGUIManager.prefabAssets.TryGetValue(name, out var go) && go) return go;
            var f = FindFile(bundle, name, ".prefab", ".txt");
            if (f != null) go = PrefabText.Build(File.ReadAllText(f, Encoding.UTF8), name, prefabHolder.transform);
            else
            {
                Debug.LogWarning($"ElementAsset: prefab {bundle}/{name} not found");
                return null;
            }
            huqiang.Core.HGUI.HGUIManager.prefabAssets[name] = go;
            return go;
        }

        /// <summary>A sprite of a sheet; pictures need not exist (a blank sprite with that name).</summary>
        public static Sprite FindSprite(string bundle, string sheet, string name)
        {
            string key = "Sprite:" + bundle + "/" + sheet + "/" + name;
            if (cache.TryGetValue(key, out var o)) return (Sprite)o;
            var s = Blank(name);
            cache[key] = s;
            return s;
        }
        /// <summary>All sprites of a sheet: one per file of the folder &lt;bundle&gt;/&lt;sheet&gt;/ in name order, else one blank sprite.</summary>
        public static Sprite[] FindSprites(string bundle, string sheet)
        {
            string key = "Sprites:" + bundle + "/" + sheet;
            if (cache.TryGetValue(key, out var o)) return (Sprite[])o;
            string dir = Path.Combine(BundleDir(bundle), sheet);
            var names = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new[] { sheet + "_0" };
            var r = names.Select(Blank).ToArray();
            cache[key] = r;
            return r;
        }
    }

    /// <summary>Builds a GameObject tree from the prefab text format (one object per line, 2 spaces per level).</summary>
    public static class PrefabText
    {
        static readonly MethodInfo addComponent = typeof(GameObject).GetMethods().First(m => m.Name == "AddComponent" && m.IsGenericMethodDefinition);

        public static GameObject Build(string text, string name, Transform parent = null)
        {
            GameObject root = null;
            var stack = new List<GameObject>();
            var refs = new List<(GameObject go, string key, string value)>();
            foreach (var raw in text.TrimStart('\uFEFF').Split('\n'))
            {
                string line = raw.TrimEnd('\r', ' ', '\t');
                string t = line.TrimStart(' ');
                if (t.Length == 0 || t.StartsWith("#")) continue;
                int depth = (line.Length - t.Length) / 2;
                var toks = t.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(root == null && name != null ? name : toks[0]);
                if (root == null) { root = go; depth = 0; if (parent != null) go.transform.SetParent(parent); }
                else
                {
                    depth = Math.Max(1, Math.Min(depth, stack.Count));
                    go.transform.SetParent(stack[depth - 1].transform);
                    stack.RemoveRange(depth, stack.Count - depth);
                }
                stack.Add(go);
                for (int i = 1; i < toks.Length; i++)
                {
                    int eq = toks[i].IndexOf('=');
                    if (eq > 0 && toks[i].IndexOf('.') is int dot && dot > 0 && dot < eq) refs.Add((go, toks[i].Substring(0, eq), toks[i].Substring(eq + 1)));
                    else if (eq > 0) Attr(go, toks[i].Substring(0, eq), toks[i].Substring(eq + 1));
                    else
                    {
                        var type = FindType(toks[i]);
                        if (type == null) Debug.LogWarning($"prefab {name}: no component type {toks[i]}");
                        else if (type != typeof(Transform)) addComponent.MakeGenericMethod(type).Invoke(go, null);
                    }
                }
            }
            if (root == null) return null;
            foreach (var c in root.GetComponentsInChildren<Component>(true)) Serialized(c);
            foreach (var (go, key, value) in refs) Reference(root, go, key, value);
            return root;
        }

        /// <summary>As a prefab deserialises: serialized array fields left unset are empty, not null.</summary>
        static void Serialized(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType.IsArray && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        }

        /// <summary>
        /// `Component.field=a|b/c` sets a serialized field to the objects at those paths under the root
        /// (a Transform, a component of the field's element type, or an array of them), or to a number or text.
        /// </summary>
        static void Reference(GameObject root, GameObject go, string key, string value)
        {
            int dot = key.IndexOf('.');
            var comp = go.GetComponent(FindType(key.Substring(0, dot)));
            var f = comp?.GetType().GetField(key.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) { Debug.LogWarning("prefab: no field " + key); return; }
            Type el = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (el.IsPrimitive || el == typeof(string)) { f.SetValue(comp, Convert.ChangeType(value, el, System.Globalization.CultureInfo.InvariantCulture)); return; }
            // a [Serializable] wrapper of one component array (CanteenPointList): `a+b|c` = two wrappers, of a,b and of c
            if (!typeof(UnityEngine.Object).IsAssignableFrom(el) && el.GetFields().FirstOrDefault() is FieldInfo inner && inner.FieldType.IsArray)
            {
                Type ce = inner.FieldType.GetElementType();
                var ws = value.Split('|').Select(w =>
                {
                    var paths = w.Split('+');
                    var a = Array.CreateInstance(ce, paths.Length);
                    for (int i = 0; i < paths.Length; i++) a.SetValue(root.transform.Find(paths[i])?.GetComponent(ce), i);
                    var o = Activator.CreateInstance(el);
                    inner.SetValue(o, a);
                    return o;
                }).ToArray();
                var wa = Array.CreateInstance(el, ws.Length);
                Array.Copy(ws, wa, ws.Length);
                f.SetValue(comp, f.FieldType.IsArray ? wa : ws[0]);
                return;
            }
            var found = value.Split('|').Select(path =>
            {
                Transform t = root.transform.Find(path);
                return el == typeof(Transform) ? (object)t : el == typeof(GameObject) ? t?.gameObject : t?.GetComponent(el);
            }).ToArray();
            if (!f.FieldType.IsArray) { f.SetValue(comp, found[0]); return; }
            var arr = Array.CreateInstance(el, found.Length);
            for (int i = 0; i < found.Length; i++) arr.SetValue(found[i], i);
            f.SetValue(comp, arr);
        }

        static void Attr(GameObject go, string key, string value)
        {
            if (key == "sprite") { go.GetComponent<SpriteRenderer>().sprite = ElementAsset.Blank(value); return; }
            var p = value.Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Vector3 v = new Vector3(p[0], p.Length > 1 ? p[1] : 0, p.Length > 2 ? p[2] : 0);
            switch (key)
            {
                case "pos": go.transform.localPosition = v; break;
                case "scale": go.transform.localScale = v; break;
                case "layer": go.layer = (int)p[0]; break;
                default: Debug.LogWarning("prefab: unknown attribute " + key); break;
            }
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        /// <summary>A Component type by full or simple name, in all loaded assemblies.</summary>
        public static Type FindType(string n)
        {
            if (types.TryGetValue(n, out var t)) return t;
            Type simple = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (var x in all)
                {
                    if (!typeof(Component).IsAssignableFrom(x) || x.IsAbstract) continue;
                    if (x.FullName == n) { t = x; break; }
                    if (simple == null && x.Name == n) simple = x;
                }
                if (t != null) break;
            }
            return types[n] = t ?? simple;
        }
    }
}
