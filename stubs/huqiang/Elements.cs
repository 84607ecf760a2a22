// Stand-in for the HGUI UI framework (huqiang): the element tree (UIElement, HImage, HText, TextBox),
// HGUIRender (the per-frame driver) and HGUIManager (models read from the layout text file).
using System;
using System.Collections.Generic;
using System.Text;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

namespace huqiang.Core.HGUI
{
    /// <summary>A node of the UI tree. Transform values are plain fields, as the game mutates their parts.</summary>
    public class UIElement
    {
        public string name;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public Vector2 SizeDelta = new Vector2(100, 100);
        public Color MainColor = Color.white;
        public UserEvent userEvent;
        public CompositeBase composite;
        public readonly List<UIElement> child = new List<UIElement>();
        bool active = true;
        UIElement _parent;

        public UIElement() { }
        public UIElement(string name) { this.name = name; }
        /// <summary>The element itself (the game reaches elements and events alike through Context).</summary>
        public UIElement Context => this;
        public bool activeSelf { get => active; set => active = value; }
        /// <summary>True when this element and all its ancestors are active.</summary>
        public bool activeInHierarchy => active && (_parent == null || _parent.activeInHierarchy);
        public UIElement parent { get => _parent; set => SetParent(value); }
        public int childCount => child.Count;
        public UIElement GetChild(int i) => child[i];
        public void SetParent(UIElement p)
        {
            if (_parent == p) return;
            _parent?.child.Remove(this);
            _parent = p;
            p?.child.Add(this);
        }
        public T GetComponentInChildren<T>() where T : UIElement
        {
            foreach (var c in child)
            {
                if (c is T t) return t;
                var r = c.GetComponentInChildren<T>();
                if (r != null) return r;
            }
            return null;
        }
        /// <summary>Depth-first search below this element (not the element itself).</summary>
        public UIElement FindInChildren(string n)
        {
            foreach (var c in child)
            {
                if (c.name == n) return c;
                var r = c.FindInChildren(n);
                if (r != null) return r;
            }
            return null;
        }
        /// <summary>Position in canvas coordinates (sum of the ancestors' scaled offsets).</summary>
        public Vector3 GlobalPosition
        {
            get
            {
                if (_parent == null) return localPosition;
                Vector3 s = _parent.GlobalScale;
                return _parent.GlobalPosition + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
        }
        public Vector3 GlobalScale
        {
            get
            {
                Vector3 s = _parent == null ? Vector3.one : _parent.GlobalScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }
        /// <summary>Text shown by the host's tree, if any.</summary>
        public virtual string Content => composite is InputBox ib ? ib.InputString : composite is TextBox tb ? tb.Text : null;
        public override string ToString() => GetType().Name + " " + name;
    }

    public class HImage : UIElement
    {
        public Sprite Sprite;
        public float FillAmount = 1;
        public UVRect uvrect = new UVRect { width = 1, height = 1 };
        public Vector2 Pivot = new Vector2(0.5f, 0.5f);
        /// <summary>Marks the mesh for rebuild; the stand-in has no mesh.</summary>
        public void ReSized() { }
        /// <summary>Sizes the element to its sprite (a blank sprite keeps the size).</summary>
        public void SetNativeSize()
        {
            if (Sprite != null && Sprite.texture != null) SizeDelta = new Vector2(Sprite.texture.width, Sprite.texture.height);
        }
    }

    /// <summary>Texture coordinates of an image (scrolled by the game for moving backgrounds).</summary>
    public struct UVRect { public float x, y, width, height; }

    public class HText : UIElement
    {
        public string Text = "";
        public Color shadowColor = Color.black;
        public bool RichText = true;
        public static int dirtyCount;
        /// <summary>Re-layout of every text (after a font change); counted only.</summary>
        public static void DirtyAll() { dirtyCount++; }
        public override string Content => Text;
    }

    /// <summary>A text area: writes its Text into its own HText or the first one below it.</summary>
    public class TextBox : huqiang.UIComposite.TextComposite
    {
        public string Text { get => Shown; set => Shown = value; }
    }

    /// <summary>The UI canvas holder. Its Update drives queued thread work, animations and the current page.</summary>
    public class HGUIRender : MonoBehaviour
    {
        public static HGUIRender Instance;
        public UIElement canvas = new UIElement("Canvas") { SizeDelta = new Vector2(1080, 1920) };
        public HGUIRender() { Instance = this; }
        void Awake() { Instance = this; DontDestroyOnLoad(gameObject); }
        void Update()
        {
            float ms = Time.deltaTime * 1000f;
            App.Update();
            AnimationManage.Update(ms);
            HGUIHost.UpdatePresses();
            UIPage.CurrentPage?.Update(ms);
        }
    }

    /// <summary>One line of the layout file: an element and its children.</summary>
    public class LayoutNode
    {
        public string Name, Type = "UIElement";
        public List<string> Tokens = new List<string>();
        public Dictionary<string, string> Attrs = new Dictionary<string, string>();
        public List<LayoutNode> Children = new List<LayoutNode>();
        public bool Has(string token) => Tokens.Contains(token);
    }

    public static class HGUIManager
    {
        /// <summary>asset name -> model name -> model.</summary>
        public static readonly Dictionary<string, Dictionary<string, LayoutNode>> models = new Dictionary<string, Dictionary<string, LayoutNode>>();
        /// <summary>Loaded prefab objects by name (ElementAsset fills it).</summary>
        public static readonly Dictionary<string, GameObject> prefabAssets = new Dictionary<string, GameObject>();

        /// <summary>Parses the layout text (see the contract) and keeps its models under the asset name.</summary>
        public static void LoadModels(byte[] bytes, string name)
        {
            var table = new Dictionary<string, LayoutNode>();
            var stack = new List<LayoutNode>();
            string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
            int lineNo = 0;
            foreach (var raw in text.Split('\n'))
            {
                lineNo++;
                string line = raw.TrimEnd('\r', ' ', '\t');
                string trimmed = line.TrimStart(' ');
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                int depth = (line.Length - trimmed.Length) / 2;
                var node = ParseLine(trimmed);
                if (depth == 0) { table[node.Name] = node; stack.Clear(); stack.Add(node); continue; }
                if (depth > stack.Count) { Debug.LogWarning($"layout {name}:{lineNo}: bad indentation"); depth = stack.Count; }
                stack[depth - 1].Children.Add(node);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(node);
            }
            models[name] = table;
        }

        static LayoutNode ParseLine(string s)
        {
            var n = new LayoutNode();
            var toks = new List<string>();
            var sb = new StringBuilder();
            bool quote = false;
            foreach (char c in s)
            {
                if (c == '"') { quote = !quote; continue; }
                if (c == ' ' && !quote) { if (sb.Length > 0) { toks.Add(sb.ToString()); sb.Clear(); } continue; }
                sb.Append(c);
            }
            if (sb.Length > 0) toks.Add(sb.ToString());
            n.Name = toks[0];
            for (int i = 1; i < toks.Count; i++)
            {
                int eq = toks[i].IndexOf('=');
                if (eq > 0) n.Attrs[toks[i].Substring(0, eq)] = toks[i].Substring(eq + 1).Replace("\\n", "\n");
                else if (i == 1) n.Type = toks[i];
                else n.Tokens.Add(toks[i]);
            }
            return n;
        }

        public static LayoutNode FindModel(string asset, string model)
        {
            if (models.TryGetValue(asset, out var t) && t.TryGetValue(model, out var m)) return m;
            foreach (var kv in models) if (kv.Value.TryGetValue(model, out m)) return m;
            return null;
        }

        /// <summary>Makes the element tree of a model (a ScrollY/ScrollX keeps its first child as item template).</summary>
        public static UIElement Build(LayoutNode n)
        {
            UIElement e;
            switch (n.Type)
            {
                case "HImage": e = new HImage(); break;
                case "HText": e = new HText(); break;
                default: e = new UIElement(); break;
            }
            e.name = n.Name;
            if (n.Attrs.TryGetValue("text", out var text) && e is HText ht) ht.Text = text;
            if (n.Attrs.TryGetValue("active", out var act)) e.activeSelf = act != "false";
            if (n.Attrs.TryGetValue("pos", out var pos)) e.localPosition = ParseVec(pos);
            if (n.Attrs.TryGetValue("size", out var size)) e.SizeDelta = ParseVec(size);
            bool scroll = n.Has("ScrollY") || n.Has("ScrollX");
            for (int i = scroll ? 1 : 0; i < n.Children.Count; i++) Build(n.Children[i]).SetParent(e);
            if (n.Has("GestureEvent")) e.userEvent = new GestureEvent(e);
            else if (n.Has("UserEvent")) e.userEvent = new UserEvent(e);
            foreach (var t in n.Tokens)
            {
                var ct = CompositeBase.TypeOf(t);
                if (ct != null) CompositeBase.Attach(e, ct, n);
            }
            return e;
        }

        static Vector3 ParseVec(string s)
        {
            var p = s.Split(',');
            float F(int i) => i < p.Length ? float.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture) : 0;
            return new Vector3(F(0), F(1), F(2));
        }
    }
}

namespace huqiang.Core.UIData
{
    public static class HTextLoader
    {
        public static readonly List<Font> fonts = new List<Font>();
    }
}
