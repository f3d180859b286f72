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
        /// The UI graphics under the pointer, the topmost first. The pointer is on the object that a PointerInput
        /// gesture pressed (or the one a drag ends over), from the press until the end of the frame after
        /// the release (eventData's position is not looked at); there, it is over the raycast-target graphics of that object and of its
        /// parents whose canvas has a GraphicRaycaster, as in Unity. A blank placeholder pressed (a button of a
        /// prefab the project does not hold, not an object of the 3D scene) is there as its prefab's graphic would be.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (PointerInput.pointerObject == null) return;
            for (Transform t = PointerInput.pointerObject.transform; t != null; t = t.parent)
            {
                Graphic g = PointerInput.Find<Graphic>(t.gameObject);
                bool blank = g == null && t == PointerInput.pointerObject.transform && t.gameObject.placeholder && PointerInput.Find<Collider>(t.gameObject) == null;
                if ((blank || g != null && g.raycastTarget && g.IsActive()) && Raycast(t))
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
    /// The player's pointer, as a mouse on the device: a click, a held press, a drag or typing on an
    /// object. A gesture spans frames, as Unity delivers it: the press is seen by the frame after it,
    /// each move and the release by later frames. On a UI object, its events go to the enabled
    /// components of the object that handle them, or of its nearest parent that has some. On an
    /// object of the 3D scene the pointer stands at the object's screen point; as for any press, the
    /// collider that the main camera sees under the pointer gets OnMouseDown, then OnMouseUp and
    /// OnMouseUpAsButton (when it is still under the pointer), as Unity sends them.
    /// </summary>
    public static class PointerInput
    {
        // The object under the pointer (for the UI raycast), from the press until the end of the frame after the release.
        internal static GameObject pointerObject;
        static readonly Queue<Action> steps = new Queue<Action>();
        // The frame at whose end the last step was taken (the frame after it sees that step).
        static int stepFrame = -1;
        static bool released = true;
        // The gesture under way: its event data, the object of its drag handler, the collider's object that got OnMouseDown.
        static PointerEventData data;
        static GameObject dragged, mouseDown;

        /// <summary>Frames a drag moves over; it then rests a frame at its end before the release.</summary>
        const int DragFrames = 10;

        /// <summary>Whether a gesture is still under way (frames must run for it to end).</summary>
        public static bool Busy { get { return steps.Count > 0; } }

        /// <summary>At the end of each frame: the next step of the gesture, seen by the next frame.</summary>
        internal static void FrameEnded()
        {
            if (steps.Count > 0) Next();
            else if (released && stepFrame < Time.frameCount) pointerObject = null;
        }

        static void Next()
        {
            stepFrame = Time.frameCount;
            try { steps.Dequeue()(); }
            catch (Exception e) { EngineLoop.Report(e); }
        }

        // Queues the steps of a gesture, one a frame; the first is taken at once when no step was taken for the coming frame.
        static void Gesture(List<Action> gesture)
        {
            bool now = steps.Count == 0 && stepFrame != Time.frameCount;
            foreach (Action a in gesture) steps.Enqueue(a);
            if (now) Next();
        }

        static int Frames(float seconds) { return Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameStep)); }

        /// <summary>Presses the pointer on an object and releases it on the next frame: pointer down, up, and click when the object that took the press is still under it. Whether it will be taken: by a click handler (UI), or by the object's collider (3D).</summary>
        public static bool Click(GameObject target) { return Press(target, 0f); }

        /// <summary>A click whose press is held for that many seconds (at least a frame) before the release.</summary>
        public static bool Press(GameObject target, float seconds)
        {
            if (target == null || !target.activeInHierarchy) return false;
            Vector2 at = ScreenPoint(target.transform);
            List<Action> gesture = new List<Action> { () => Down(target, at) };
            for (int i = 1; i < Frames(seconds); i++) gesture.Add(() => { });
            gesture.Add(Up);
            Gesture(gesture);
            return Takes(target, at);
        }

        /// <summary>Presses on an object and moves the pointer by (dx, dy) screen pixels over frames, the button held, then releases: begin drag, drags, end drag, no click. Whether a drag or press handler (UI) or the object's collider (3D) takes it.</summary>
        public static bool Drag(GameObject target, Vector2 delta)
        {
            if (target == null || !target.activeInHierarchy) return false;
            Vector2 from = ScreenPoint(target.transform);
            return Drag(target, from, from + delta, null);
        }

        /// <summary>A drag from an object that ends over another one (a UI slot, or an object of the 3D scene), released there.</summary>
        public static bool DragTo(GameObject target, GameObject over)
        {
            if (target == null || !target.activeInHierarchy || over == null || !over.activeInHierarchy) return false;
            return Drag(target, ScreenPoint(target.transform), ScreenPoint(over.transform), over);
        }

        static bool Drag(GameObject target, Vector2 from, Vector2 to, GameObject over)
        {
            List<Action> gesture = new List<Action> { () => Down(target, from) };
            for (int i = 1; i <= DragFrames; i++)
            {
                Vector2 at = from + (to - from) * ((float)i / DragFrames);
                bool last = i == DragFrames;
                gesture.Add(() => Move(at, last ? over : null));
            }
            gesture.Add(() => { });
            gesture.Add(Up);
            Gesture(gesture);
            if (RootCanvas(target.transform) == null) return Takes(target, from);
            return Handler<IDragHandler>(target) != null || Handler<IPointerDownHandler>(target) != null;
        }

        /// <summary>Clicks into an input field (the object or its nearest parent with one) and types a text in place of its own: its value changes, then its edit ends. Whether there was an interactable field.</summary>
        public static bool Type(GameObject target, string text)
        {
            GameObject go = target != null && target.activeInHierarchy ? Handler<InputField>(target) : null;
            if (go == null) return false;
            InputField field = Find<InputField>(go);
            if (!field.IsInteractable()) return false;
            Vector2 at = ScreenPoint(go.transform);
            Gesture(new List<Action>
            {
                () => Down(go, at), Up,
                () =>
                {
                    field.text = text;
                    field.onEndEdit.Invoke(field.text);
                },
            });
            return true;
        }

        // Whether a press at a point reaches the object: its click handler (UI), or its collider, seen there by the main camera (3D).
        static bool Takes(GameObject target, Vector2 at)
        {
            if (RootCanvas(target.transform) != null) return Handler<IPointerClickHandler>(target) != null;
            GameObject hit = MouseHit(at);
            return hit != null && (hit.transform.IsChildOf(target.transform) || target.transform.IsChildOf(hit.transform));
        }

        static void Down(GameObject target, Vector2 at)
        {
            EventSystem es = EventSystem.current;
            pointerObject = target;
            released = false;
            dragged = null;
            Input.SetMouse(at, true);
            data = new PointerEventData(es) { position = at, pressPosition = at };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            mouseDown = MouseHit(at);
            SendMouse(mouseDown, "OnMouseDown");
            if (Handler<Selectable>(target) != es.currentSelectedGameObject) es.SetSelectedGameObject(null);
            data.pointerPress = Execute<IPointerDownHandler>(target, true, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(target);
        }

        // The pointer moves, the button held; the first move begins the drag of the pressed object's drag handler.
        static void Move(Vector2 at, GameObject over)
        {
            GameObject target = data.pointerCurrentRaycast.gameObject;
            if (dragged == null && (dragged = Handler<IDragHandler>(target)) != null)
            {
                Execute<IBeginDragHandler>(dragged, false, h => h.OnBeginDrag(data));
                if (data.pointerPress != null && data.pointerPress != dragged)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, false, h => h.OnPointerUp(data));
                    data.pointerPress = null;
                }
            }
            data.delta = at - data.position;
            data.position = at;
            Input.SetMouse(at, true);
            if (over != null) pointerObject = over;
            if (dragged != null) Execute<IDragHandler>(dragged, false, h => h.OnDrag(data));
        }

        static void Up()
        {
            released = true;
            Input.SetMouse(data.position, false);
            if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, false, h => h.OnPointerUp(data));
            GameObject clicked = dragged == null ? Handler<IPointerClickHandler>(pointerObject) : null;
            if (clicked != null && data.pointerPress == clicked) Execute<IPointerClickHandler>(clicked, false, h => h.OnPointerClick(data));
            if (dragged != null) Execute<IEndDragHandler>(dragged, false, h => h.OnEndDrag(data));
            if (mouseDown == null) return;
            GameObject go = mouseDown;
            mouseDown = null;
            SendMouse(go, "OnMouseUp");
            if (MouseHit(data.position) == go) SendMouse(go, "OnMouseUpAsButton");
        }

        // The object of the collider that the main camera sees at a screen point, or null.
        static GameObject MouseHit(Vector2 at)
        {
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(at), out hit, cam.farClipPlane, cam.cullingMask & Physics.DefaultRaycastLayers)) return null;
            return hit.collider.gameObject;
        }

        // A mouse message to the scripts of a collider's object, as Unity sends it.
        static void SendMouse(GameObject go, string message)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.Send(mb, message);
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

        // A UI object's root canvas covers the screen; an object under no canvas, or one with a collider
        // and no graphic (an object of the 3D scene that a canvas holds), is seen by the main camera.
        static RectTransform RootCanvas(Transform t)
        {
            if (Find<Collider>(t.gameObject) != null && Find<Graphic>(t.gameObject) == null) return null;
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
                // The middle of the object's collider, where it has one.
                Collider col = Find<Collider>(t.gameObject);
                Vector3 at = col != null ? col.WorldBounds.center : t.position;
                Camera cam = Camera.main;
                return cam != null ? (Vector2)cam.WorldToScreenPoint(at) : (Vector2)at;
            }
            return CanvasPoint(root, t.position, 0f);
        }

        /// <summary>Where a point of a root canvas, which covers the screen, stands on the screen (at a depth).</summary>
        internal static Vector3 CanvasPoint(RectTransform root, Vector3 world, float depth)
        {
            Rect r = root.rect;
            Vector3 p = root.InverseTransformPoint(world);
            return new Vector3((p.x - r.x) / r.width * Screen.width, (p.y - r.y) / r.height * Screen.height, depth);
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
