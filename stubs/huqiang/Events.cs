// Stand-in for the HGUI UI framework (huqiang): pointer events (UserEvent, GestureEvent, UserAction).
// The host's click/press/drag commands fire them (see HGUIHost); forbid and inactive elements stop them.
using System;
using huqiang.Core.HGUI;
using UnityEngine;

namespace huqiang.UIEvent
{
    /// <summary>One pointer (touch) as the events see it; positions are canvas coordinates.</summary>
    public class UserAction
    {
        public Vector2 CanPosition;
        public Vector2 Motion;
        public bool isPressed;
    }

    public class UserEvent
    {
        public UIElement Context;
        public object DataContext;
        /// <summary>Darkens the element while pressed (kept as a flag).</summary>
        public bool AutoColor = true;
        /// <summary>When true the event does not fire.</summary>
        public bool forbid;
        /// <summary>Lets the pointer reach elements below (kept as a flag).</summary>
        public bool Penetrate;
        /// <summary>Pointer position of the last press, click or release, canvas coordinates (a drag keeps the press point).</summary>
        public Vector2 RawPosition;
        public bool Pressed;
        /// <summary>DateTime ticks when the current press began.</summary>
        public long PressTime;
        public Action<UserEvent, UserAction> Click, PointerDown, PointerUp, PointerEntry, PointerLeave;
        public Action<UserEvent, UserAction, Vector2> Drag, DragEnd;
        /// <summary>Set by an OptionGroup or composite owning this event; runs before Click.</summary>
        internal Action<UserEvent, UserAction> GroupClick;
        internal Action<UserEvent, UserAction, Vector2> CompositeDrag;

        public UserEvent(UIElement context) { Context = context; if (context != null) context.userEvent = this; }
        public Vector3 GlobalPosition => Context == null ? Vector3.zero : Context.GlobalPosition;
        /// <summary>True if the event may fire: not forbidden and its element active in the tree.</summary>
        public bool Enabled => !forbid && Context != null && Context.activeInHierarchy;

        UserAction Action(Vector2 pos, bool raw = true) { if (raw) RawPosition = pos; return new UserAction { CanPosition = pos, isPressed = Pressed }; }
        public virtual void OnPointerDown(Vector2 pos)
        {
            Pressed = true; PressTime = DateTime.Now.Ticks;
            var a = Action(pos);
            PointerEntry?.Invoke(this, a);
            PointerDown?.Invoke(this, a);
        }
        public virtual void OnPointerUp(Vector2 pos, bool click)
        {
            Pressed = false;
            var a = Action(pos);
            PointerUp?.Invoke(this, a);
            if (click)
            {
                UIAudioManager.PlayClick();
                GroupClick?.Invoke(this, a);
                Click?.Invoke(this, a);
            }
        }
        public virtual void OnDrag(Vector2 pos, Vector2 delta)
        {
            var a = Action(pos, false); a.Motion = delta;
            CompositeDrag?.Invoke(this, a, delta);
            Drag?.Invoke(this, a, delta);
        }
        public virtual void OnDragEnd(Vector2 pos, Vector2 delta)
        {
            var a = Action(pos, false); a.Motion = delta;
            DragEnd?.Invoke(this, a, delta);
        }
    }

    /// <summary>A UserEvent that also reports a two-finger pinch (DeltaPix, pixels per frame).</summary>
    public class GestureEvent : UserEvent
    {
        public Action<GestureEvent> TowFingerMove;
        public float DeltaPix;
        public GestureEvent(UIElement context) : base(context) { }
        public void OnPinch(float deltaPix) { DeltaPix = deltaPix; TowFingerMove?.Invoke(this); }
    }
}
