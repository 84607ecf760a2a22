// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): uGUI components keeping their values
// (Text, Image, Button with onClick, ScrollRect, InputField, Scrollbar), mesh effects (Shadow, VertexHelper, UIVertex), a GraphicRaycaster
// that hit-tests graphic rectangles, EventSystem/PointerEventData/RaycastResult, and UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's uGUI, event and EventSystem classes so that UI code runs without the
    /// engine: components keep their field values, events call runtime listeners, and
    /// GraphicRaycaster with EventSystem hit-tests graphic rectangles against the pointer position.
    /// Several members do less than Unity's or nothing at all, as the comments below note.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position, normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0, uv1, uv2, uv3;
        public static UIVertex simpleVert => new UIVertex { normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1), color = new Color32(255, 255, 255, 255) };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    /// <summary>Runtime listeners only; a cloned component gets a fresh, empty event.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        /// <summary>
        /// Always 0 in this stub; Unity counts listeners saved with the object.
        /// </summary>
        public int GetPersistentEventCount() => 0;
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => Engine.EnsureRect(gameObject);
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual Texture mainTexture => null;
        /// <summary>
        /// These dirty calls do nothing here; Unity queues a rebuild of the graphic.
        /// </summary>
        public void SetAllDirty() { }
        public void SetVerticesDirty() { }
        public void SetLayoutDirty() { }
        public void SetMaterialDirty() { }
        public void SetNativeSizeOf(Vector2 size) => rectTransform.sizeDelta = size;
        /// <summary>
        /// Sets color at once; Unity fades the CanvasRenderer over the duration and leaves color as
        /// it was.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color.a = alpha;
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
        /// <summary>Whether a screen point lies inside this graphic's rectangle (screen-space canvas: world = pixels; otherwise through the camera).</summary>
        public virtual bool Raycast(Vector2 screenPoint)
        {
            var rt = rectTransform; var r = rt.rect;
            var a = rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0)); var b = rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            var cv = canvas;
            if (cv == null || cv.renderMode != RenderMode.ScreenSpaceOverlay)
            {
                var cam = cv != null && cv.worldCamera != null ? cv.worldCamera : Camera.main;
                a = cam.WorldToScreenPoint(a); b = cam.WorldToScreenPoint(b);
            }
            return screenPoint.x >= Mathf.Min(a.x, b.x) && screenPoint.x <= Mathf.Max(a.x, b.x) && screenPoint.y >= Mathf.Min(a.y, b.y) && screenPoint.y <= Mathf.Max(a.y, b.y);
        }
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool supportRichText = true, resizeTextForBestFit, alignByGeometry;
        public float lineSpacing = 1f;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        /// <summary>
        /// A rough guess of half fontSize for each ASCII character and a full fontSize for any
        /// other; Unity measures the font.
        /// </summary>
        public float preferredWidth => m_Text.Sum(c => c < 128 ? fontSize / 2f : fontSize);
        public float preferredHeight => fontSize * lineSpacing * (1 + m_Text.Count(c => c == '\n'));
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        /// <summary>
        /// Aliases sprite in this stub; in Unity, setting overrideSprite leaves sprite unchanged.
        /// </summary>
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public bool fillClockwise = true, preserveAspect, useSpriteMesh;
        public float alphaHitTestMinimumThreshold;
        public override Texture mainTexture => sprite?.texture;
        /// <summary>Size of the sprite in pixels.</summary>
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
    }
    public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable() => interactable && isActiveAndEnabled;
        public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>A click: selects the button in the EventSystem and fires onClick when it is active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any mouse button clicks here; Unity's Button reacts only to the left button.
            if (!IsInteractable()) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
            onClick.Invoke();
        }
    }
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
    }
    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        [SerializeField] float m_Value;
        /// <summary>
        /// numberOfSteps is ignored here; Unity snaps the value to the steps.
        /// </summary>
        public float value { get => m_Value; set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
        public float size = 0.2f;
        public int numberOfSteps;
    }
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue, maxValue = 1f;
        [SerializeField] float m_Value;
        public float value { get => m_Value; set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 velocity;
        [SerializeField] Vector2 m_Normalized = new Vector2(0, 1);
        /// <summary>
        /// Only stores the value; Unity reads and moves the content's position.
        /// </summary>
        public Vector2 normalizedPosition { get => m_Normalized; set { if (m_Normalized == value) return; m_Normalized = value; onValueChanged.Invoke(value); } }
        public float horizontalNormalizedPosition { get => m_Normalized.x; set => normalizedPosition = new Vector2(value, m_Normalized.y); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
        public void StopMovement() => velocity = Vector2.zero;
    }
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public ContentType contentType;
        public LineType lineType;
        public int characterLimit;
        public Text textComponent;
        public Graphic placeholder;
        /// <summary>
        /// Always false and ActivateInputField does nothing, so no edit session is ever open in
        /// this stub.
        /// </summary>
        public bool isFocused => false;
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set { var v = value ?? ""; if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit); if (v == m_Text) return; m_Text = v; if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string('*', v.Length) : v; onValueChanged.Invoke(v); }
        }
        public void ActivateInputField() { }
        public void DeactivateInputField() => onEndEdit.Invoke(m_Text);
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>
        /// Never read here; Unity skips back-facing graphics when it is set.
        /// </summary>
        public bool ignoreReversedGraphics = true;
        /// <summary>Every raycast-target graphic under this object that contains the pointer, top-most (drawn last) first.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = GetComponentsInChildren<Graphic>().Where(g => g.raycastTarget && g.isActiveAndEnabled && g.Raycast(eventData.position)).Reverse().ToList();
            for (int i = 0; i < hits.Count; i++)
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].gameObject, module = this, index = resultAppendList.Count, depth = hits.Count - i, screenPosition = eventData.position, worldPosition = hits[i].transform.position });
        }
    }
    public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution = new Vector2(1080, 1920); public float matchWidthOrHeight; }
    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }
    public class LayoutElement : UIBehaviour { public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1; public bool ignoreLayout; }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1) });
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void PopulateUIVertex(ref UIVertex v, int i) => v = verts[i];
        public void SetUIVertex(UIVertex v, int i) => verts[i] = v;
        /// <summary>The triangles as a flat list, three vertices each.</summary>
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (var i in indices) stream.Add(verts[i]); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) { foreach (var v in stream) { indices.Add(verts.Count); verts.Add(v); } }
        public void AddUIVertexQuad(UIVertex[] quad) { int s = verts.Count; verts.AddRange(quad); AddTriangle(s, s + 1, s + 2); AddTriangle(s + 2, s + 3, s); }
        public void Dispose() => Clear();
    }
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }
    /// <summary>Copies a range of vertices shifted by (x, y) in the effect colour, placing the copies before the originals.</summary>
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var v = verts[i];
                verts.Add(v);
                var p = v.position; p.x += x; p.y += y; v.position = p;
                var c = color;
                if (useGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
                v.color = c;
                verts[i] = v;
            }
        }
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var list = new List<UIVertex>();
            vh.GetUIVertexStream(list);
            ApplyShadow(list, effectColor, 0, list.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(list);
        }
    }
    /// <summary>
    /// A single shadow copy here; Unity's Outline adds four copies around the graphic.
    /// </summary>
    public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// Gives back the EventSystem; in Unity this returns the input module.
        /// </summary>
        public EventSystem currentInputModule => eventSystem;
        protected EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public GameObject selectedObject { get => eventSystem?.currentSelectedGameObject; set => eventSystem?.SetSelectedGameObject(value); }
        public bool used { get; private set; }
        public void Use() => used = true;
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance;
        public int index, depth, sortingLayer, sortingOrder;
        public Vector3 worldPosition, worldNormal;
        public Vector2 screenPosition;
        public bool isValid => module != null && gameObject != null;
        public void Clear() => this = default;
    }
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public virtual Camera eventCamera => Camera.main;
    }
    /// <summary>The selection holder. current is the enabled one in the scene, made on first use if there is none.</summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem made;
        GameObject selected;
        public static EventSystem current
        {
            get
            {
                if (made) return made;
                made = FindObjectOfType<EventSystem>();
                // Unity returns null when the scene has no EventSystem; this stub creates one.
                if (!made) made = new GameObject("EventSystem").AddComponent<EventSystem>();
                return made;
            }
            set => made = value;
        }
        public GameObject currentSelectedGameObject => selected ? selected : null;
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        /// <summary>
        /// Stores the object without the deselect and select events Unity sends.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) => selected = go;
        public void SetSelectedGameObject(GameObject go, BaseEventData data) => selected = go;
        /// <summary>Whether a raycast-target UI graphic lies under the current touch or mouse.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId)
        {
            var list = new List<RaycastResult>();
            // pointerId is ignored and a new raycast is made at the mouse position; Unity checks
            // the input module's last raycast for that pointer.
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, list);
            return list.Count > 0;
        }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Results stay in raycaster order; Unity sorts them.
            foreach (var r in FindObjectsOfType<BaseRaycaster>()) if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
        }
    }
}
