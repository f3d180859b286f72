// Stand-in for Unity's UnityEngine.EventSystems (the engine is not part of this project): the
// handler interfaces, pointer events, the event system, and PointerInput, the player's pointer: it
// clicks, drags and types into UI objects named by the player, sending the events Unity's event
// system sends for a mouse doing the same.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) { }

        /// <summary>Screen positions, in pixels.</summary>
        public Vector2 position, delta, pressPosition;
        public InputButton button;
        /// <summary>The object that took the press (its pointer-down handler, or else its click handler).</summary>
        public GameObject pointerPress;
        public RaycastResult pointerCurrentRaycast;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        GameObject m_Selected;

        /// <summary>The enabled event system; one is made (kept across scene loads) when there is none, as a scene holds one in Unity.</summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    s_Current = go.AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }

        void OnEnable() { s_Current = this; }
        void OnDisable() { if (s_Current == this) s_Current = null; }

        public bool IsPointerOverGameObject()
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(null, hits);
            return hits.Count > 0;
        }

        /// <summary>
        /// The UI graphics under the pointer, the topmost first. The pointer is on the object of the last
        /// PointerInput click or drag until the end of the frame that follows it (eventData's position is
        /// not looked at); there, it is over the raycast-target graphics of that object and of its
        /// parents whose canvas has a GraphicRaycaster, as in Unity.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (PointerInput.pointerObject == null) return;
            for (Transform t = PointerInput.pointerObject.transform; t != null; t = t.parent)
            {
                Graphic g = PointerInput.Find<Graphic>(t.gameObject);
                if (g != null && g.raycastTarget && g.IsActive() && Raycast(t))
                    raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
            }
        }

        // Whether the nearest canvas above a graphic has a raycaster that sees it.
        static bool Raycast(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (PointerInput.Find<Canvas>(t.gameObject) == null) continue;
                GraphicRaycaster r = PointerInput.Find<GraphicRaycaster>(t.gameObject);
                return r != null && r.IsActive();
            }
            return false;
        }
    }

    /// <summary>
    /// The player's pointer over the UI: a click, a drag or typing on an object, sending its events
    /// (and the mouse button's) as Unity's event system does for the mouse. An event goes to the
    /// enabled components of the object that handle it, or of its nearest parent that has one.
    /// </summary>
    public static class PointerInput
    {
        // Where the pointer is: the object of the last click or drag, until the end of the next frame.
        internal static GameObject pointerObject;
        static int pressFrame;

        static PointerInput()
        {
            EngineLoop.FrameEnded += () => { if (Time.frameCount > pressFrame) pointerObject = null; };
        }

        /// <summary>Presses and releases the mouse on an object: pointer down, up, and click when the same object takes both. Whether a click handler took it.</summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            PointerEventData data = Press(target);
            GameObject clicked = Handler<IPointerClickHandler>(target);
            Release(data);
            if (clicked == null || data.pointerPress != clicked) return false;
            Execute<IPointerClickHandler>(clicked, false, h => h.OnPointerClick(data));
            return true;
        }

        /// <summary>Presses on an object, moves by (dx, dy) screen pixels and releases: begin drag, drag, end drag, no click. Whether a drag handler took it.</summary>
        public static bool Drag(GameObject target, Vector2 delta)
        {
            if (target == null || !target.activeInHierarchy) return false;
            PointerEventData data = Press(target);
            GameObject dragged = Handler<IDragHandler>(target);
            if (dragged != null)
            {
                Execute<IBeginDragHandler>(dragged, false, h => h.OnBeginDrag(data));
                if (data.pointerPress != null && data.pointerPress != dragged)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, false, h => h.OnPointerUp(data));
                    data.pointerPress = null;
                }
            }
            data.delta = delta;
            data.position += delta;
            if (dragged != null) Execute<IDragHandler>(dragged, false, h => h.OnDrag(data));
            Release(data);
            if (dragged != null) Execute<IEndDragHandler>(dragged, false, h => h.OnEndDrag(data));
            return dragged != null;
        }

        /// <summary>Clicks into an input field (the object or its nearest parent with one) and types a text in place of its own: its value changes, then its edit ends. Whether there was an interactable field.</summary>
        public static bool Type(GameObject target, string text)
        {
            GameObject go = target != null && target.activeInHierarchy ? Handler<InputField>(target) : null;
            if (go == null) return false;
            InputField field = Find<InputField>(go);
            if (!field.IsInteractable()) return false;
            Click(go);
            try
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
            }
            catch (Exception e) { EngineLoop.Report(e); }
            return true;
        }

        static PointerEventData Press(GameObject target)
        {
            EventSystem es = EventSystem.current;
            Vector2 at = ScreenPoint(target.transform);
            pointerObject = target;
            pressFrame = Time.frameCount;
            Input.SetMouse(at, true);
            PointerEventData data = new PointerEventData(es) { position = at, pressPosition = at };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            if (Handler<Selectable>(target) != es.currentSelectedGameObject) es.SetSelectedGameObject(null);
            data.pointerPress = Execute<IPointerDownHandler>(target, true, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(target);
            return data;
        }

        static void Release(PointerEventData data)
        {
            Input.SetMouse(data.position, false);
            if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, false, h => h.OnPointerUp(data));
        }

        /// <summary>The first component of a kind on an object (none is added to a placeholder here).</summary>
        internal static T Find<T>(GameObject go) where T : class
        {
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) return t;
            return null;
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in go.components)
                if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        // The object or its nearest parent that handles an event.
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // Sends an event to the handlers of an object (or, bubbling, of its nearest parent that has
        // some); a handler's exception is logged and the others still get it. The object that took it.
        static GameObject Execute<T>(GameObject go, bool bubble, Action<T> call) where T : class
        {
            for (Transform t = go.transform; t != null; t = bubble ? t.parent : null)
            {
                List<T> handlers = Handlers<T>(t.gameObject);
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h); }
                    catch (Exception e) { EngineLoop.Report(e); }
                }
                return t.gameObject;
            }
            return null;
        }

        // A UI object's root canvas covers the screen; an object under no canvas is seen by the main camera.
        static RectTransform RootCanvas(Transform t)
        {
            RectTransform root = null;
            for (; t != null; t = t.parent)
                if (Find<Canvas>(t.gameObject) != null) root = (RectTransform)t;
            return root;
        }

        internal static Vector2 ScreenPoint(Transform t)
        {
            RectTransform root = RootCanvas(t);
            if (root == null)
            {
                Camera cam = Camera.main;
                return cam != null ? (Vector2)cam.WorldToScreenPoint(t.position) : (Vector2)t.position;
            }
            Rect r = root.rect;
            Vector3 p = root.InverseTransformPoint(t.position);
            return new Vector2((p.x - r.x) / r.width * Screen.width, (p.y - r.y) / r.height * Screen.height);
        }

        /// <summary>A move of the pointer on the screen, in the world space of a UI object's canvas.</summary>
        internal static Vector3 WorldDelta(Transform t, Vector2 screenDelta)
        {
            RectTransform root = RootCanvas(t);
            if (root == null) return screenDelta;
            Rect r = root.rect;
            Vector3 local = new Vector3(screenDelta.x * r.width / Screen.width, screenDelta.y * r.height / Screen.height, 0f);
            return root.TransformPoint(local) - root.TransformPoint(Vector3.zero);
        }
    }
}
