// Stand-in for the HGUI UI framework (huqiang): UIBase, UIPage and PopWindow, the base classes of the
// game's pages and pop-up windows. LoadUI<T> builds a layout model and binds the view's fields by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using UnityEngine;

namespace huqiang.UIModel
{
    public class UIBase
    {
        /// <summary>The element made by LoadUI (the model instance).</summary>
        public UIElement Main;
        /// <summary>The element the UI is placed under.</summary>
        public UIElement Parent;
        public UIBase UIParent;
        public object DataContext;
        public bool Disposed;
        static readonly List<UIElement> released = new List<UIElement>();

        /// <summary>Drops elements left over by disposed UIs (the stand-in keeps no other cache).</summary>
        public static void ClearUI() { released.Clear(); }

        public virtual void Initial(UIElement parent, UIBase ui, object obj = null)
        {
            Parent = parent; UIParent = ui; DataContext = obj;
        }
        public virtual void Show(object obj = null) { if (Main != null) Main.activeSelf = true; }
        public virtual void Hide() { if (Main != null) Main.activeSelf = false; }
        public virtual void Update(float time) { }
        public virtual void ReSize() { }
        public virtual bool ChangeLanguage() => true;
        public virtual void Cmd(DataBuffer dat) { }
        public virtual void Cmd(string cmd, object dat = null) { }
        public virtual void Cmd(int cmd, object dat = null) { }
        // One-argument forms: callers on a window type whose override has no default still reach Cmd(x, null).
        public void Cmd(string cmd) => Cmd(cmd, null);
        public void Cmd(int cmd) => Cmd(cmd, null);
        public virtual void Dispose()
        {
            Disposed = true;
            if (Main != null) { Main.SetParent(null); released.Add(Main); }
        }

        /// <summary>Builds model <paramref name="name"/> of asset <paramref name="asset"/> under Parent and binds a new T to it.</summary>
        public T LoadUI<T>(string asset, string name) where T : class
        {
            var model = HGUIManager.FindModel(asset, name);
            if (model == null)
            {
                Debug.LogError($"HGUI: model {asset}/{name} not found");
                model = new LayoutNode { Name = name };
            }
            if (Main != null) Main.SetParent(null);
            Main = HGUIManager.Build(model);
            Main.SetParent(Parent);
            return (T)BindView(typeof(T), Main);
        }

        /// <summary>Makes a view object and sets each of its fields to the same-named element below root.</summary>
        public static object BindView(Type viewType, UIElement root)
        {
            var view = Activator.CreateInstance(viewType, true);
            for (var t = viewType; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    bool ui = typeof(UIElement).IsAssignableFrom(ft), ev = typeof(UserEvent).IsAssignableFrom(ft);
                    bool comp = typeof(CompositeBase).IsAssignableFrom(ft);
                    if (!ui && !ev && !comp) continue;
                    var e = root.name == f.Name ? root : root.FindInChildren(f.Name);
                    if (e == null) { Debug.LogWarning($"HGUI: {viewType.Name}.{f.Name}: no element '{f.Name}' in {root.name}"); continue; }
                    object value = null;
                    if (ui) value = ft.IsInstanceOfType(e) ? e : null;
                    else if (ev)
                    {
                        if (e.userEvent == null || !ft.IsInstanceOfType(e.userEvent))
                            e.userEvent = ft == typeof(GestureEvent) ? new GestureEvent(e) : new UserEvent(e);
                        value = e.userEvent;
                    }
                    else
                    {
                        if (!ft.IsInstanceOfType(e.composite)) CompositeBase.Attach(e, ft, null);
                        value = e.composite;
                    }
                    if (value == null) Debug.LogWarning($"HGUI: {viewType.Name}.{f.Name}: element is {e.GetType().Name}, not {ft.Name}");
                    else f.SetValue(view, value);
                }
            return view;
        }
    }

    public class PopWindow : UIBase
    {
        /// <summary>Registers the window with its page, so the page updates and disposes it.</summary>
        public override void Initial(UIElement parent, UIBase ui, object obj = null)
        {
            base.Initial(parent, ui, obj);
            if (ui is UIPage page && !page.pops.Contains(this)) page.pops.Add(this);
        }
        public override void Dispose()
        {
            if (UIParent is UIPage page)
            {
                page.pops.Remove(this);
                if (page.currentPop == this) page.currentPop = null;
            }
            base.Dispose();
        }
    }

    public class UIPage : UIBase
    {
        public static UIPage CurrentPage;
        /// <summary>The element pages are placed under (the canvas given to App.Initial).</summary>
        public static UIElement Root;
        public PopWindow currentPop;
        public readonly List<PopWindow> pops = new List<PopWindow>();

        /// <summary>Shows the current page again if it is a T; otherwise disposes it and makes a new T the current page.</summary>
        public static void LoadPage<T>(object dat = null) where T : UIPage, new()
        {
            if (CurrentPage is T) { CurrentPage.Show(dat); return; }
            var old = CurrentPage;
            CurrentPage = null;
            old?.Dispose();
            var page = new T();
            CurrentPage = page;
            page.Initial(Root ?? HGUIRender.Instance?.canvas ?? (Root = new UIElement("Canvas")), dat);
            page.ReSize();
        }

        public virtual void Initial(UIElement parent, object dat = null) { base.Initial(parent, null, dat); }

        /// <summary>Hides the shown window and shows a T: the page's existing one, or a new one made under Main.</summary>
        public virtual T PopUpWindow<T>(object obj = null) where T : PopWindow, new()
        {
            if (currentPop != null && !(currentPop is T)) currentPop.Hide();
            foreach (var p in pops)
                if (p is T t && !t.Disposed)
                {
                    currentPop = t;
                    t.Show(obj);
                    return t;
                }
            var w = new T();
            currentPop = w;
            w.Initial(Main ?? Parent, this, obj);
            return w;
        }
        /// <summary>Like PopUpWindow but under the given parent element.</summary>
        public T ShowPopWindow<T>(object obj, UIElement parent) where T : PopWindow, new()
        {
            if (currentPop != null && !(currentPop is T)) currentPop.Hide();
            foreach (var p in pops)
                if (p is T t && !t.Disposed)
                {
                    currentPop = t;
                    t.Main?.SetParent(parent);
                    t.Show(obj);
                    return t;
                }
            var w = new T();
            currentPop = w;
            w.Initial(parent, this, obj);
            return w;
        }
        public void HidePopWindow()
        {
            currentPop?.Hide();
            currentPop = null;
        }
        /// <summary>Updates every shown window of the page.</summary>
        public override void Update(float time)
        {
            foreach (var p in pops.ToArray())
                if (!p.Disposed && (p.Main == null || p.Main.activeSelf)) p.Update(time);
        }
        public override void Dispose()
        {
            foreach (var p in pops.ToArray()) p.Dispose();
            pops.Clear();
            currentPop = null;
            base.Dispose();
        }
    }
}
