// Stand-in for Unity's UI components (UnityEngine.UI; the engine is not part of this project):
// graphics keep their text, colour, fill and material for the game's code to read back; buttons,
// toggles, input fields, scrollbars and scroll rects answer the player's pointer (PointerInput) as
// in Unity; a grid layout places its children. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        Material m_Material;
        Coroutine m_Fade;

        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>The material set, or else the default UI material.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material { name = "Default UI Material", shader = Shader.Find("UI/Default") };
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        CanvasRenderer canvasRenderer
        {
            get { return PointerInput.Find<CanvasRenderer>(gameObject) ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>Fades the drawn alpha to a value over a time (at once when inactive or for no time).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (m_Fade != null) StopCoroutine(m_Fade);
            if (duration <= 0f || !isActiveAndEnabled) canvasRenderer.SetAlpha(alpha);
            else m_Fade = StartCoroutine(Fade(canvasRenderer, alpha, duration, ignoreTimeScale));
        }

        static IEnumerator Fade(CanvasRenderer renderer, float to, float duration, bool ignoreTimeScale)
        {
            float from = renderer.GetAlpha();
            for (float t = 0f; t < duration;)
            {
                yield return null;
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                renderer.SetAlpha(Mathf.Lerp(from, to, t / duration));
            }
        }
    }

    public class Text : Graphic
    {
        // Unity's rich-text tags, which take no room.
        static readonly Regex s_Tags = new Regex(@"</?(b|i|size|color|material|quad|a)\b[^>]*>");
        string m_Text = "";

        public int fontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        // A plain estimate of the laid-out text: a Latin character half the font size wide, a CJK one
        // the full size; lines 1.15 times the font size high, wrapped at the width of the rectangle.
        float LineWidth(string line)
        {
            float w = 0f;
            foreach (char c in line) w += c < '\u2E80' ? fontSize * 0.5f : fontSize;
            return w;
        }

        string[] Lines() { return s_Tags.Replace(m_Text, "").Split('\n'); }

        public virtual float preferredWidth
        {
            get
            {
                float w = 0f;
                foreach (string line in Lines()) w = Math.Max(w, LineWidth(line));
                return w;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0) return 0f;
                float width = rectTransform.rect.width;
                int lines = 0;
                foreach (string line in Lines()) lines += width > 0f ? Math.Max(1, (int)Math.Ceiling(LineWidth(line) / width)) : 1;
                return lines * fontSize * 1.15f;
            }
        }
    }

    public class Image : Graphic
    {
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite;

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rectangle to the sprite's own size.</summary>
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        internal Graphic m_TargetGraphic;

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;

        public Graphic targetGraphic
        {
            get { if (m_TargetGraphic == null) MakeParts(); return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable() { return interactable; }

        /// <summary>A pressed selectable becomes the selected object.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // On a placeholder (art the project does not hold), the parts Unity's default control has.
        internal virtual void MakeParts() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Joining a group while on turns the group's other toggles off.</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (value != null && m_IsOn && IsActive()) value.NotifyToggleOn(this);
            }
        }

        /// <summary>
        /// Setting it raises onValueChanged when it changes. In an active group, turning one on turns
        /// the others off, and the last one on stays on unless the group allows switching off.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                bool grouped = m_Group != null && m_Group.isActiveAndEnabled && IsActive();
                if (grouped && !value && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
                m_IsOn = value;
                if (grouped && value) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        // The active toggles that have joined this group.
        List<Toggle> Toggles()
        {
            List<Toggle> list = new List<Toggle>();
            foreach (GameObject go in GameObject.all)
                foreach (Component c in go.components)
                    if (c is Toggle t && !t.destroyed && t.group == this && t.IsActive()) list.Add(t);
            return list;
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles())
                if (t != toggle) t.isOn = false;
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return Toggles().Exists(t => t != toggle && t.isOn);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        /// <summary>Setting it raises onValueChanged when it changes.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public class Slider : Selectable
    {
        float m_Value;

        /// <summary>Kept within the slider's range, Unity's default 0 to 1.</summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        float m_Value, m_Size = 0.2f;
        RectTransform m_HandleRect;

        public ScrollEvent onValueChanged = new ScrollEvent();

        /// <summary>The position, 0 to 1; setting it raises onValueChanged when it changes.</summary>
        public float value { get { return m_Value; } set { Set(value, true); } }

        /// <summary>The handle's share of the bar, 0 to 1.</summary>
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }

        public RectTransform handleRect
        {
            get { if (m_HandleRect == null) MakeParts(); return m_HandleRect; }
            set { m_HandleRect = value; }
        }

        internal void Set(float value, bool notify)
        {
            value = Mathf.Clamp01(value);
            if (m_Value == value) return;
            m_Value = value;
            if (notify) onValueChanged.Invoke(value);
        }

        internal override void MakeParts()
        {
            if (!gameObject.placeholder) return;
            Transform handle = transform.Find("Sliding Area/Handle");
            if (m_HandleRect == null) m_HandleRect = (RectTransform)handle;
            if (m_TargetGraphic == null) m_TargetGraphic = handle.GetComponent<Image>();
        }
    }

    /// <summary>
    /// A view on a content larger than it: a drag moves the content (along the enabled axes), which
    /// is then brought back within the view; the scrollbars follow the content and move it.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        RectTransform m_Content, m_Viewport;
        Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        bool m_PartsMade, m_Dragging;

        public bool horizontal = true, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public RectTransform content { get { MakeParts(); return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { MakeParts(); return m_Viewport; } set { m_Viewport = value; } }

        public Scrollbar horizontalScrollbar
        {
            get { MakeParts(); return m_HorizontalScrollbar; }
            set { Link(m_HorizontalScrollbar, value, SetHorizontal); m_HorizontalScrollbar = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get { MakeParts(); return m_VerticalScrollbar; }
            set { Link(m_VerticalScrollbar, value, SetVertical); m_VerticalScrollbar = value; }
        }

        /// <summary>0 with the content's left edge at the view's, 1 with its right edge at the view's.</summary>
        public float horizontalNormalizedPosition
        {
            get { return content != null ? NormalizedPosition(0) : 0f; }
            set { SetNormalizedPosition(value, 0); }
        }

        /// <summary>0 with the content's bottom at the view's, 1 with its top at the view's.</summary>
        public float verticalNormalizedPosition
        {
            get { return content != null ? NormalizedPosition(1) : 0f; }
            set { SetNormalizedPosition(value, 1); }
        }

        void SetHorizontal(float value) { horizontalNormalizedPosition = value; }
        void SetVertical(float value) { verticalNormalizedPosition = value; }

        void Link(Scrollbar old, Scrollbar bar, UnityAction<float> call)
        {
            if (!isActiveAndEnabled) return;
            if (old != null) old.onValueChanged.RemoveListener(call);
            if (bar != null) bar.onValueChanged.AddListener(call);
        }

        void OnEnable()
        {
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontal);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.AddListener(SetVertical);
        }

        void OnDisable()
        {
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontal);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVertical);
            m_Dragging = false;
        }

        // On a placeholder (art the project does not hold), the parts of Unity's default scroll view.
        void MakeParts()
        {
            if (m_PartsMade || !gameObject.placeholder) return;
            m_PartsMade = true;
            if (m_Viewport == null) m_Viewport = (RectTransform)transform.Find("Viewport");
            if (m_Content == null) m_Content = (RectTransform)m_Viewport.Find("Content");
            if (m_HorizontalScrollbar == null) horizontalScrollbar = transform.Find("Scrollbar Horizontal").GetComponent<Scrollbar>();
            if (m_VerticalScrollbar == null) verticalScrollbar = transform.Find("Scrollbar Vertical").GetComponent<Scrollbar>();
        }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        // Where the view and the content lie along an axis (0: x, 1: y), in the view's space; a
        // content smaller than the view counts as view-sized, around its pivot.
        void Extent(int axis, out float viewMin, out float viewSize, out float min, out float size)
        {
            RectTransform view = ViewRect;
            Rect vr = view.rect, cr = m_Content.rect;
            Vector3 a = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(cr.x, cr.y, 0f)));
            Vector3 b = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(cr.x + cr.width, cr.y + cr.height, 0f)));
            viewMin = axis == 0 ? vr.x : vr.y;
            viewSize = axis == 0 ? vr.width : vr.height;
            min = axis == 0 ? Math.Min(a.x, b.x) : Math.Min(a.y, b.y);
            size = axis == 0 ? Math.Abs(b.x - a.x) : Math.Abs(b.y - a.y);
            if (size < viewSize)
            {
                min -= (viewSize - size) * (axis == 0 ? m_Content.pivot.x : m_Content.pivot.y);
                size = viewSize;
            }
        }

        float NormalizedPosition(int axis)
        {
            Extent(axis, out float viewMin, out float viewSize, out float min, out float size);
            float hidden = size - viewSize;
            if (hidden <= 0f) return viewMin > min + 0.001f ? 1f : 0f;
            return (viewMin - min) / hidden;
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            Extent(axis, out float viewMin, out float viewSize, out float min, out float size);
            float offset = viewMin - Mathf.Clamp01(value) * (size - viewSize) - min;
            if (Math.Abs(offset) < 0.001f) return;
            MoveInView(axis == 0 ? new Vector2(offset, 0f) : new Vector2(0f, offset));
        }

        void MoveInView(Vector2 offset)
        {
            RectTransform view = ViewRect;
            Move(view.TransformPoint(offset) - view.TransformPoint(Vector3.zero));
        }

        void Move(Vector3 worldOffset)
        {
            m_Content.position += worldOffset;
            onValueChanged.Invoke(new Vector2(NormalizedPosition(0), NormalizedPosition(1)));
            UpdateScrollbars();
        }

        void UpdateScrollbars()
        {
            if (m_Content == null) return;
            Scrollbar[] bars = { m_HorizontalScrollbar, m_VerticalScrollbar };
            for (int axis = 0; axis < 2; axis++)
            {
                if (bars[axis] == null) continue;
                Extent(axis, out float viewMin, out float viewSize, out float min, out float size);
                bars[axis].size = size > 0f ? viewSize / size : 1f;
                bars[axis].Set(NormalizedPosition(axis), false);
            }
        }

        void LateUpdate() { UpdateScrollbars(); }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_Dragging = eventData.button == PointerEventData.InputButton.Left && IsActive() && content != null;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            Vector2 d = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            if (d != Vector2.zero) Move(PointerInput.WorldDelta(transform, d));
        }

        /// <summary>The content, let go, comes back within the view.</summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            m_Dragging = false;
            Vector2 offset = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? horizontal : vertical)) continue;
                Extent(axis, out float viewMin, out float viewSize, out float min, out float size);
                float o = min > viewMin ? viewMin - min : min + size < viewMin + viewSize ? viewMin + viewSize - (min + size) : 0f;
                if (axis == 0) offset.x = o; else offset.y = o;
            }
            if (offset != Vector2.zero) MoveInView(offset);
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();

        // The layout is made again every frame, as Unity does when it changes.
        void LateUpdate() { SetLayout(); }

        internal abstract void SetLayout();

        /// <summary>The active children, which the layout places.</summary>
        internal List<RectTransform> Children()
        {
            List<RectTransform> list = new List<RectTransform>();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) list.Add((RectTransform)child);
            return list;
        }
    }

    /// <summary>Cells of cellSize placed row by row from the upper left corner, as many to a row as the width holds (Unity's default arrangement).</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;

        internal override void SetLayout()
        {
            Rect r = ((RectTransform)transform).rect;
            List<RectTransform> children = Children();
            float step = cellSize.x + spacing.x;
            int columns = step > 0f ? Math.Max(1, (int)((r.width - padding.horizontal + spacing.x + 0.001f) / step)) : 1;
            for (int i = 0; i < children.Count; i++)
            {
                RectTransform c = children[i];
                c.sizeDelta = cellSize;
                float x = r.x + padding.left + (i % columns) * step + c.pivot.x * cellSize.x;
                float y = r.y + r.height - padding.top - (i / columns) * (cellSize.y + spacing.y) - (1f - c.pivot.y) * cellSize.y;
                c.localPosition = new Vector3(x, y, c.localPosition.z);
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Makes the layouts under a rectangle now rather than at the end of the frame.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (LayoutGroup g in layoutRoot.GetComponentsInChildren<LayoutGroup>())
                if (g.IsActive()) g.SetLayout();
        }
    }

    /// <summary>What it fitted its rectangle to was set in art the project does not hold: it keeps only its enabled state.</summary>
    public class ContentSizeFitter : UIBehaviour { }

    /// <summary>A text's outline: its colour is kept (nothing is drawn).</summary>
    public class Outline : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    /// <summary>Lets the pointer hit the graphics of its canvas (EventSystem.RaycastAll).</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    /// <summary>Sizes a root canvas to the screen, in units of its reference resolution.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;

        void OnEnable() { Fit(); }
        void Update() { Fit(); }

        void Fit()
        {
            Canvas canvas = PointerInput.Find<Canvas>(gameObject);
            if (canvas == null || canvas.renderMode == RenderMode.WorldSpace) return;
            for (Transform t = transform.parent; t != null; t = t.parent)
                if (PointerInput.Find<Canvas>(t.gameObject) != null) return;
            float scale = 1f;
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize && referenceResolution.x > 0f && referenceResolution.y > 0f)
            {
                float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
                if (screenMatchMode == ScreenMatchMode.Expand) scale = Math.Min(w, h);
                else if (screenMatchMode == ScreenMatchMode.Shrink) scale = Math.Max(w, h);
                else scale = (float)Math.Pow(2.0, Mathf.Lerp((float)Math.Log2(w), (float)Math.Log2(h), matchWidthOrHeight));
            }
            ((RectTransform)transform).sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
        }
    }
}
