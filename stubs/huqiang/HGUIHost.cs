// Stand-in for the HGUI UI framework (huqiang): HGUIHost, the typed commands of the start (tree, click, input,
// press, drag, pointer down/up) acting on the element tree under the canvas, and the scene objects that tap reaches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using huqiang.Core.HGUI;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

namespace huqiang
{
    public static class HGUIHost
    {
        class PressState { public UserEvent ev; public float start, end; public Vector2 pos; }
        static readonly List<PressState> presses = new List<PressState>();

        static UIElement Canvas => HGUIRender.Instance?.canvas ?? UIPage.Root;

        /// <summary>Active elements under the canvas with their paths ('#n' marks the n-th of same-named siblings).</summary>
        static IEnumerable<(string path, UIElement e)> Walk(UIElement e, string prefix)
        {
            var seen = new Dictionary<string, int>();
            foreach (var c in e.child.ToArray())
            {
                seen.TryGetValue(c.name ?? "", out int n);
                seen[c.name ?? ""] = n + 1;
                if (!c.activeSelf) continue;
                string p = prefix + c.name + (n > 0 ? "#" + n : "");
                yield return (p, c);
                foreach (var x in Walk(c, p + "/")) yield return x;
            }
        }

        public static string Tree()
        {
            var sb = new StringBuilder();
            var page = UIPage.CurrentPage;
            var pop = page?.currentPop;
            sb.Append("page: ").Append(page?.GetType().Name ?? "-").Append(" pop: ").Append(pop == null ? "-" : pop.GetType().Name + (pop.Main != null && !pop.Main.activeSelf ? " (hidden)" : ""));
            var canvas = Canvas;
            if (canvas == null) return sb.ToString();
            foreach (var (path, e) in Walk(canvas, ""))
            {
                sb.Append('\n').Append(path).Append(' ').Append(e.composite != null ? e.composite.GetType().Name : e.GetType().Name);
                var text = e.Content;
                if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                if (e.userEvent != null) sb.Append(e.userEvent.forbid ? " [click forbid]" : " [click]");
                // the position in canvas units, as drag takes its offsets
                var at = e.GlobalPosition;
                sb.Append(" @").Append(Math.Round(at.x)).Append(',').Append(Math.Round(at.y));
            }
            // The scene objects that `tap` can reach: an enabled 2D collider, or a uGUI button or click handler.
            var touchable = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponents<Component>().Any(c =>
                c is Collider2D col ? col.enabled : c is UnityEngine.EventSystems.IPointerClickHandler && (!(c is Behaviour b) || b.isActiveAndEnabled)));
            sb.Append("\nscene:");
            foreach (var g in touchable.GroupBy(g => g.name))
                sb.Append(' ').Append(g.Key).Append(g.Count() > 1 ? " x" + g.Count() : "");
            return sb.ToString();
        }

        /// <summary>The active element at the path, or the first whose path ends with it (events preferred).</summary>
        public static UIElement Find(string path)
        {
            var canvas = Canvas;
            if (canvas == null || string.IsNullOrEmpty(path)) return null;
            var all = Walk(canvas, "").ToList();
            var exact = all.FirstOrDefault(x => x.path == path).e;
            if (exact != null) return exact;
            var m = all.Where(x => x.path.EndsWith("/" + path)).Select(x => x.e).ToList();
            return m.FirstOrDefault(x => x.userEvent != null) ?? m.FirstOrDefault();
        }

        /// <summary>The event of the element or of its nearest ancestor, if it may fire.</summary>
        static UserEvent EventOf(string path)
        {
            for (var e = Find(path); e != null; e = e.parent)
                if (e.userEvent != null) return e.userEvent.Enabled ? e.userEvent : null;
            return null;
        }
        static Vector2 Pos(UserEvent ev) { Vector3 p = ev.GlobalPosition; return new Vector2(p.x, p.y); }

        /// <summary>PointerDown, PointerUp and Click on the element's event.</summary>
        public static bool Click(string path)
        {
            var ev = EventOf(path);
            if (ev == null) return false;
            var p = Pos(ev);
            return Fire(() => { ev.OnPointerDown(p); ev.OnPointerUp(p, true); });
        }

        /// <summary>Types text into an InputBox (the element, or one below it) and confirms it.</summary>
        public static bool Input(string path, string text)
        {
            var e = Find(path);
            var box = e?.composite as InputBox ?? (e == null ? null : Below(e).Select(x => x.composite).OfType<InputBox>().FirstOrDefault());
            if (box == null) return false;
            return Fire(() => box.Type(text));
        }
        static IEnumerable<UIElement> Below(UIElement e) { foreach (var c in e.child) { yield return c; foreach (var x in Below(c)) yield return x; } }

        /// <summary>Holds the element pressed for the given game seconds, then releases it without a click.</summary>
        public static bool Press(string path, float seconds)
        {
            var ev = EventOf(path);
            if (ev == null) return false;
            var p = Pos(ev);
            Fire(() => ev.OnPointerDown(p));
            presses.Add(new PressState { ev = ev, start = Time.time, end = Time.time + seconds, pos = p });
            return true;
        }

        /// <summary>Drags from the element by (dx, dy) canvas units: PointerDown, Drag, DragEnd, PointerUp
        /// (with PointerLeave and one more Drag if the pointer ends outside the element's SizeDelta box).</summary>
        public static bool Drag(string path, float dx, float dy)
        {
            var ev = EventOf(path);
            if (ev == null) return false;
            var p = Pos(ev);
            var d = new Vector2(dx, dy);
            var half = ev.Context.SizeDelta / 2;
            return Fire(() =>
            {
                ev.OnPointerDown(p);
                ev.OnDrag(p + d, d);
                if (Math.Abs(dx) > half.x || Math.Abs(dy) > half.y)
                {
                    ev.PointerLeave?.Invoke(ev, new UserAction { CanPosition = p + d, isPressed = true });
                    ev.OnDrag(p + d, Vector2.zero);
                }
                ev.OnDragEnd(p + d, d);
                ev.OnPointerUp(p + d, false);
            });
        }

        /// <summary>A pointer going down at a canvas position on the element's event (held until PointerUp).</summary>
        public static bool PointerDown(string path, Vector3 canvasPos)
        {
            var ev = EventOf(path);
            if (ev == null) return false;
            Fire(() => ev.OnPointerDown(new Vector2(canvasPos.x, canvasPos.y)));
            presses.Add(new PressState { ev = ev, start = Time.time, end = float.MaxValue, pos = canvasPos });
            return true;
        }
        public static bool PointerUp(string path, Vector3 canvasPos, bool click)
        {
            var ev = EventOf(path);
            if (ev == null) return false;
            presses.RemoveAll(p => p.ev == ev);
            return Fire(() => ev.OnPointerUp(new Vector2(canvasPos.x, canvasPos.y), click));
        }

        /// <summary>Per frame: keeps PressTime in step with game time and ends timed presses.</summary>
        internal static void UpdatePresses()
        {
            foreach (var p in presses.ToArray())
            {
                p.ev.PressTime = DateTime.Now.Ticks - (long)((Time.time - p.start) * 1e7);
                p.ev.RawPosition = p.pos;
                if (Time.time >= p.end) { presses.Remove(p); Fire(() => p.ev.OnPointerUp(p.pos, false)); }
            }
        }

        /// <summary>
        /// Runs a touch's event handlers as Unity's player does: an exception thrown by a handler is logged and the
        /// game goes on with the next frame. True: the touch was delivered.
        /// </summary>
        public static bool Fire(Action handlers)
        {
            try { handlers(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
