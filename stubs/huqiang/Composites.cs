// Stand-in for the HGUI UI framework (huqiang): composites made of elements (ScrollY, ScrollX, InputBox,
// UISlider, OptionGroup). A scroll's first layout child is its item template; Refresh makes one item per datum.
using System;
using System.Collections;
using System.Collections.Generic;
using huqiang.Core.HGUI;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

namespace huqiang.UIComposite
{
    /// <summary>Base of the behaviours attached to an element by a layout token.</summary>
    public class CompositeBase
    {
        public UIElement Main;
        public virtual void Initial(UIElement main, LayoutNode spec) { Main = main; main.composite = this; }

        public static Type TypeOf(string token)
        {
            switch (token)
            {
                case "ScrollY": return typeof(ScrollY);
                case "ScrollX": return typeof(ScrollX);
                case "InputBox": return typeof(InputBox);
                case "TextBox": return typeof(TextBox);
                case "UISlider": return typeof(UISlider);
            }
            return null;
        }
        public static CompositeBase Attach(UIElement e, Type t, LayoutNode spec)
        {
            var c = (CompositeBase)Activator.CreateInstance(t);
            c.Initial(e, spec);
            return c;
        }
        protected UserEvent EnsureEvent() => Main.userEvent ?? new UserEvent(Main);
    }

    public enum ScrollType { None, Loop, BounceBack }

    public class ScrollItem
    {
        public UIElement target;
        public object obj;
        public object datacontext;
        public int index;
    }

    /// <summary>A list of items built from the template, one per element of BindingData (a list or array).</summary>
    public class ScrollContent : CompositeBase
    {
        public object BindingData;
        public readonly List<ScrollItem> Items = new List<ScrollItem>();
        public Vector2 ItemSize = new Vector2(100, 100);
        public int SelectIndex = -1;
        public ScrollType scrollType = ScrollType.BounceBack;
        public Vector2 Position;
        protected LayoutNode template;
        Type viewType;
        Action<object, object, int> update;

        public UserEvent eventCall => EnsureEvent();
        public override void Initial(UIElement main, LayoutNode spec)
        {
            base.Initial(main, spec);
            template = spec != null && spec.Children.Count > 0 ? spec.Children[0] : null;
            if (template != null && template.Attrs.ContainsKey("size"))
            {
                var p = template.Attrs["size"].Split(',');
                ItemSize = new Vector2(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        public void SetItemUpdate<T, U>(Action<T, U, int> action, bool reuse = false)
        {
            if (viewType != typeof(T)) Clear();
            viewType = typeof(T);
            update = (o, d, i) => action((T)o, (U)d, i);
        }
        public void Refresh(float x = 0, float y = 0)
        {
            Position = new Vector2(x, y);
            var list = BindingData as IList;
            int n = list?.Count ?? 0;
            if (template == null) { if (n > 0) Debug.LogWarning($"{Main.name}: list without an item template"); n = 0; }
            while (Items.Count > n) { Items[Items.Count - 1].target.SetParent(null); Items.RemoveAt(Items.Count - 1); }
            for (int i = 0; i < n; i++)
            {
                if (i == Items.Count)
                {
                    var e = HGUIManager.Build(template);
                    e.SetParent(Main);
                    object view = viewType == null ? null : UIBase.BindView(viewType, e);
                    Items.Add(new ScrollItem { target = e, obj = view });
                }
                var it = Items[i];
                it.index = i; it.datacontext = list[i];
                it.target.localPosition = Place(i);
                if (update != null) update(it.obj, list[i], i);
            }
        }
        protected virtual Vector3 Place(int i)
        {
            int cols = Math.Max(1, (int)(Main.SizeDelta.x / Math.Max(1, ItemSize.x)));
            return new Vector3((i % cols) * ItemSize.x, -(i / cols) * ItemSize.y, 0);
        }
        public void Clear()
        {
            foreach (var it in Items) it.target.SetParent(null);
            Items.Clear();
        }
    }

    public class ScrollY : ScrollContent { }

    public class ScrollX : ScrollContent
    {
        protected override Vector3 Place(int i)
        {
            int rows = Math.Max(1, (int)(Main.SizeDelta.y / Math.Max(1, ItemSize.y)));
            return new Vector3((i / rows) * ItemSize.x, -(i % rows) * ItemSize.y, 0);
        }
    }

    /// <summary>A composite whose text is kept here and shown in its own HText or the first one below it.</summary>
    public class TextComposite : CompositeBase
    {
        string text = "";
        HText Label => Main as HText ?? Main?.GetComponentInChildren<HText>();
        protected string Shown
        {
            get => text;
            set
            {
                text = value ?? "";
                var t = Label;
                if (t != null) t.Text = text;
            }
        }
        public override void Initial(UIElement main, LayoutNode spec)
        {
            base.Initial(main, spec);
            var t = Label;
            if (t != null) text = t.Text;
        }
    }

    /// <summary>A text input: InputString is shown in its HText; the host's input command types into it.</summary>
    public class InputBox : TextComposite
    {
        public UserEvent InputEvent;
        public Action<InputBox> OnDone, OnSubmit, OnValueChanged;
        public string InputString { get => Shown; set => Shown = value; }
        public override void Initial(UIElement main, LayoutNode spec)
        {
            base.Initial(main, spec);
            InputEvent = EnsureEvent();
        }
        /// <summary>Typing then confirming: OnValueChanged, then OnSubmit (or OnDone if there is no OnSubmit).</summary>
        public void Type(string s)
        {
            InputString = s;
            OnValueChanged?.Invoke(this);
            if (OnSubmit != null) OnSubmit(this); else OnDone?.Invoke(this);
        }
    }

    /// <summary>A horizontal slider; its FillImage child shows the value and dragging it changes it.</summary>
    public class UISlider : CompositeBase
    {
        float percentage;
        public HImage FillImage;
        public UIElement Nob;
        public Action<UISlider> OnValueChanged;
        public float Percentage
        {
            get => percentage;
            set
            {
                percentage = Mathf.Clamp(value, 0, 1);
                if (FillImage != null) FillImage.FillAmount = percentage;
                if (Nob != null) Nob.localPosition = new Vector3((percentage - 0.5f) * Main.SizeDelta.x, Nob.localPosition.y, 0);
            }
        }
        public override void Initial(UIElement main, LayoutNode spec)
        {
            base.Initial(main, spec);
            FillImage = main.FindInChildren("FillImage") as HImage;
            if (FillImage == null) { FillImage = new HImage { name = "FillImage" }; FillImage.SetParent(main); }
            Nob = main.FindInChildren("Nob");
            percentage = FillImage.FillAmount;
            EnsureEvent().CompositeDrag = (e, a, v) =>
            {
                Percentage += v.x / Math.Max(1, Main.SizeDelta.x);
                OnValueChanged?.Invoke(this);
            };
        }
    }

    /// <summary>Radio buttons: clicking one of the added events selects it and reports the change.</summary>
    public class OptionGroup
    {
        UserEvent selected;
        public UserEvent LastSelect;
        public Action<OptionGroup, UserAction> SelectChanged;
        public UserEvent Selecet { get => selected; set => Select(value, null); }
        public void AddEvent(UserEvent ev)
        {
            if (ev != null) ev.GroupClick = (e, a) => Select(e, a);
        }
        void Select(UserEvent ev, UserAction action)
        {
            if (ev == selected) return;
            LastSelect = selected;
            selected = ev;
            SelectChanged?.Invoke(this, action);
        }
    }
}
