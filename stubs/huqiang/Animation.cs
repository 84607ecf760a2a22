// Stand-in for the HGUI UI framework (huqiang): tweens of elements (AnimationExtand with MoveAnimat,
// ScaleAnimat, ColorAnimat, RotateAnimat, ImageAnimat, FillAnimat). Times are milliseconds of game time
// (UnityEngine.Time, driven by HGUIRender.Update); at the end the end value is set and the callback runs.
using System;
using System.Collections.Generic;
using huqiang.Core.HGUI;
using UnityEngine;

namespace huqiang
{
    public static class AnimationManage
    {
        internal static readonly List<AnimatBase> list = new List<AnimatBase>();
        public static void Update(float ms)
        {
            foreach (var a in list.ToArray())
                if (list.Contains(a)) a.Step(ms);
        }
        internal static T Find<T>(UIElement e) where T : AnimatBase
        {
            foreach (var a in list) if (a is T t && a.Target == e) return t;
            return null;
        }
    }

    public abstract class AnimatBase
    {
        public UIElement Target;
        /// <summary>Duration in milliseconds.</summary>
        public float Time;
        public float Delay;
        /// <summary>Elapsed milliseconds after the delay.</summary>
        public float Elapsed;
        /// <summary>Hide the element when done.</summary>
        public bool Hide;
        public bool Playing = true;
        bool started;
        protected abstract void Begin();
        protected abstract void Apply(float t);
        protected abstract void Over();
        internal void Step(float ms)
        {
            if (!Playing) return;
            if (Delay > 0) { Delay -= ms; if (Delay > 0) return; ms = -Delay; Delay = 0; }
            if (!started) { started = true; Begin(); }
            Elapsed += ms;
            if (Elapsed < Time) { Apply(Elapsed / Time); return; }
            Apply(1);
            Finish();
        }
        protected virtual void Finish()
        {
            AnimationManage.list.Remove(this);
            if (Hide && Target != null) Target.activeSelf = false;
            Over();
        }
        public void Play() { Playing = true; if (!AnimationManage.list.Contains(this)) AnimationManage.list.Add(this); }
        public void Stop() { Playing = false; }
        public void Dispose() { Playing = false; AnimationManage.list.Remove(this); }
        internal static T Start<T>(T a, UIElement e, float time, float delay, bool hide, bool cover) where T : AnimatBase
        {
            if (cover) AnimationManage.Find<T>(e)?.Dispose();
            a.Target = e; a.Time = Math.Max(0, time); a.Delay = delay; a.Hide = hide;
            a.Play();
            return a;
        }
    }

    public class MoveAnimat : AnimatBase
    {
        public Vector3 StartPosition, EndPosition;
        public Action<MoveAnimat> onOver;
        protected override void Begin() => StartPosition = Target.localPosition;
        protected override void Apply(float t) => Target.localPosition = Vector3.Lerp(StartPosition, EndPosition, t);
        protected override void Over() => onOver?.Invoke(this);
    }
    public class ScaleAnimat : AnimatBase
    {
        public Vector3 StartScale, EndScale;
        public Action<ScaleAnimat> onOver;
        protected override void Begin() => StartScale = Target.localScale;
        protected override void Apply(float t) => Target.localScale = Vector3.Lerp(StartScale, EndScale, t);
        protected override void Over() => onOver?.Invoke(this);
    }
    public class RotateAnimat : AnimatBase
    {
        public Vector3 StartAngle, EndAngle;
        public Action<RotateAnimat> onOver;
        protected override void Begin() => StartAngle = Target.localRotation.eulerAngles;
        protected override void Apply(float t) => Target.localRotation = Quaternion.Euler(Vector3.Lerp(StartAngle, EndAngle, t));
        protected override void Over() => onOver?.Invoke(this);
    }
    public class ColorAnimat : AnimatBase
    {
        public Color StartColor, EndColor;
        public Action<ColorAnimat> onOver;
        protected override void Begin() => StartColor = Target.MainColor;
        protected override void Apply(float t) => Target.MainColor = Color.Lerp(StartColor, EndColor, t);
        protected override void Over() => onOver?.Invoke(this);
    }
    public class FillAnimat : AnimatBase
    {
        public float StartValue, EndValue;
        public Action onOver;
        protected override void Begin() => StartValue = ((HImage)Target).FillAmount;
        protected override void Apply(float t) => ((HImage)Target).FillAmount = StartValue + (EndValue - StartValue) * t;
        protected override void Over() => onOver?.Invoke();
    }
    /// <summary>Frame animation: shows each sprite for Interval ms; loops, or stops on the last frame and calls onOver.</summary>
    public class ImageAnimat : AnimatBase
    {
        public Sprite[] Sprites;
        public float Interval;
        public bool Loop;
        public int Index;
        public Action<ImageAnimat> onOver;
        protected override void Begin() => Show(0);
        void Show(int i) { Index = i; if (Sprites != null && i < Sprites.Length) ((HImage)Target).Sprite = Sprites[i]; }
        protected override void Apply(float t)
        {
            int n = Sprites == null ? 0 : Sprites.Length;
            if (n == 0) return;
            int i = (int)(Elapsed / Math.Max(1, Interval));
            if (Loop) { Show(i % n); Elapsed %= Math.Max(1, Interval) * n; }
            else Show(Math.Min(i, n - 1));
        }
        protected override void Finish() { if (Loop) return; base.Finish(); }
        protected override void Over() => onOver?.Invoke(this);
    }

    public static class AnimationExtand
    {
        public static MoveAnimat MoveTo(this UIElement e, Vector3 pos, float time, bool hide = false, float delay = 0, Action<MoveAnimat> moveEvent = null, bool cover = true)
            => AnimatBase.Start(new MoveAnimat { EndPosition = pos, onOver = moveEvent }, e, time, delay, hide, cover);
        /// <summary>The form the game calls on images and texts, with the callback named callBack.</summary>
        public static MoveAnimat MoveTo<T>(this T e, Vector3 pos, float time, bool hide = false, float delay = 0, Action<MoveAnimat> callBack = null, bool cover = true) where T : UIElement
            => MoveTo((UIElement)e, pos, time, hide, delay, callBack, cover);
        public static ScaleAnimat ScaleTo(this UIElement e, Vector3 scale, float time, bool hide = false, float delay = 0, Action<ScaleAnimat> callBack = null, bool cover = true)
            => AnimatBase.Start(new ScaleAnimat { EndScale = scale, onOver = callBack }, e, time, delay, hide, cover);
        public static RotateAnimat RotateTo(this UIElement e, Vector3 angle, float time, bool hide = false, float delay = 0, Action<RotateAnimat> callBack = null, bool cover = true)
            => AnimatBase.Start(new RotateAnimat { EndAngle = angle, onOver = callBack }, e, time, delay, hide, cover);
        public static ColorAnimat ColorTo(this UIElement e, Color32 color, float time, float delay = 0, Action<ColorAnimat> callBack = null, bool cover = true)
            => AnimatBase.Start(new ColorAnimat { EndColor = color, onOver = callBack }, e, time, delay, false, cover);
        public static FillAnimat DoFillAmount(this HImage e, float target, float time, float delay = 0, Action callBack = null, bool cover = true)
            => AnimatBase.Start(new FillAnimat { EndValue = target, onOver = callBack }, e, time, delay, false, cover);
        public static ImageAnimat Play(this HImage e, Sprite[] sprites, float interval = 33, bool loop = true, Action<ImageAnimat> callBack = null, bool hide = true, bool cover = true)
        {
            var a = AnimatBase.Start(new ImageAnimat { Sprites = sprites, Interval = interval, Loop = loop, onOver = callBack }, e, loop ? float.MaxValue : interval * (sprites?.Length ?? 0), 0, hide && !loop, cover);
            if (sprites != null && sprites.Length > 0) e.Sprite = sprites[0];
            return a;
        }
        public static MoveAnimat FindMoveAni(this UIElement e) => AnimationManage.Find<MoveAnimat>(e);
        public static ScaleAnimat FindScaleAni(this UIElement e) => AnimationManage.Find<ScaleAnimat>(e);
        public static ColorAnimat FindColorAni(this UIElement e) => AnimationManage.Find<ColorAnimat>(e);
        public static ImageAnimat FindSpritesAni(this HImage e) => AnimationManage.Find<ImageAnimat>(e);
    }

    public static class Extand
    {
        /// <summary>0xRRGGBBAA to a colour.</summary>
        public static Color32 ToColor(this uint v) => new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        public static Color32 ToColor(this int v) => ToColor((uint)v);
    }
    public static class MathH
    {
        /// <summary>Point t (0..1) of the quadratic Bezier curve v0, v1 (control), v2.</summary>
        public static Vector3 BezierPoint(float t, ref Vector3 v0, ref Vector3 v1, ref Vector3 v2)
        {
            float u = 1 - t;
            return v0 * (u * u) + v1 * (2 * u * t) + v2 * (t * t);
        }
    }
}
