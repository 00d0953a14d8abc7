// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, the EventSystem with a UI raycast over
// the graphics under a Canvas and the touch input module's work (a tap on the UI becomes pointer down, up and
// click; a touch that moves drags the first object up from it that handles a drag), pointer event data, the
// pointer and drag handler interfaces and ExecuteEvents.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return enabled && gameObject != null && gameObject.activeInHierarchy; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public InputButton button = InputButton.Left;
        public Vector2 position;
        public Vector2 delta;   // the pointer's move since the last frame, in screen pixels

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { if (current == this) current = null; }

        // A finger moves this far from where it went down before it drags; short of it, it still taps.
        const float DragThreshold = 10f;

        // A finger that is down: what it pressed and the click handler under it then, and what it may drag.
        class Pointer
        {
            public PointerEventData data;
            public GameObject over, pressed, drag;
            public Vector2 pressPosition;
            public bool dragging;
        }

        readonly Dictionary<int, Pointer> m_pointers = new Dictionary<int, Pointer>();

        // The input module, which Unity runs from the EventSystem's Update: a touch that begins presses the
        // topmost graphic under it. Pointer down goes to the first object up from it that handles it (else the
        // press goes to the click handler). When the finger lifts (a tap lifts in the frame it began), pointer
        // up goes to the pressed object, and a click when the click handler under the finger is that same
        // object. A finger that moves past the drag threshold drags the first object up from where it went
        // down that handles a drag: the press ends there without a click, and each move is a drag with its delta.
        void Update()
        {
            if (current != this) return;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Pointer pointer;
                if (touch.phase == TouchPhase.Began)
                {
                    pointer = Press(touch.position);
                    if (pointer == null) continue;
                    if (Input.StaysDown(touch.fingerId)) m_pointers[touch.fingerId] = pointer;
                    else Release(pointer, touch.position);
                }
                else if (m_pointers.TryGetValue(touch.fingerId, out pointer))
                {
                    Move(pointer, touch.position);
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        m_pointers.Remove(touch.fingerId);
                        Release(pointer, touch.position);
                    }
                }
            }
        }

        GameObject TopmostAt(PointerEventData data)
        {
            var hits = new List<RaycastResult>();
            RaycastAll(data, hits);
            return hits.Count == 0 ? null : hits[0].gameObject;
        }

        Pointer Press(Vector2 position)
        {
            var data = new PointerEventData(this) { position = position };
            GameObject over = TopmostAt(data);
            if (over == null) return null;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler)
                                 ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            return new Pointer { data = data, over = over, pressed = pressed, pressPosition = position,
                                 drag = ExecuteEvents.GetEventHandler<IDragHandler>(over) };
        }

        void Move(Pointer pointer, Vector2 position)
        {
            pointer.data.delta = position - pointer.data.position;
            pointer.data.position = position;
            if (!pointer.dragging && pointer.drag != null && (position - pointer.pressPosition).magnitude >= DragThreshold)
            {
                pointer.dragging = true;
                if (pointer.pressed != null && pointer.pressed != pointer.drag)
                    ExecuteEvents.Execute(pointer.pressed, pointer.data, ExecuteEvents.pointerUpHandler);
                pointer.pressed = null;
            }
            if (pointer.dragging && pointer.data.delta != Vector2.zero)
                ExecuteEvents.Execute(pointer.drag, pointer.data, ExecuteEvents.dragHandler);
        }

        // The click handler compared is the one under the finger where it lifts (where it went down, if it
        // did not move).
        void Release(Pointer pointer, Vector2 position)
        {
            if (pointer.pressed == null) return;
            ExecuteEvents.Execute(pointer.pressed, pointer.data, ExecuteEvents.pointerUpHandler);
            GameObject over = position == pointer.pressPosition ? pointer.over : TopmostAt(pointer.data);
            if (pointer.pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                ExecuteEvents.Execute(pointer.pressed, pointer.data, ExecuteEvents.pointerClickHandler);
        }

        // Every active graphic under a Canvas whose rect holds the pointer position, topmost (drawn last) first.
        // Canvas corners are taken as screen pixels, as for an overlay canvas; a CanvasGroup with blocksRaycasts
        // off hides its graphics from the raycast.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = new List<Graphic>();
            var corners = new Vector3[4];
            foreach (Graphic g in Graphic.All())
            {
                RectTransform rt = g.rectTransform;
                if (!g.IsActive() || rt == null || g.GetComponentInParent<Canvas>() == null) continue;
                CanvasGroup group = g.GetComponentInParent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts) continue;
                rt.GetWorldCorners(corners);
                float minX = corners[0].x, maxX = corners[0].x, minY = corners[0].y, maxY = corners[0].y;
                foreach (Vector3 c in corners)
                {
                    minX = System.Math.Min(minX, c.x); maxX = System.Math.Max(maxX, c.x);
                    minY = System.Math.Min(minY, c.y); maxY = System.Math.Max(maxY, c.y);
                }
                Vector2 p = eventData.position;
                if (p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY) hits.Add(g);
            }
            hits.Sort((a, b) => ComparePaths(DrawPath(b.transform), DrawPath(a.transform)));
            foreach (Graphic g in hits) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }

        // Drawing order key: the root's creation order, then the sibling index at each level below it.
        static List<int> DrawPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.parent == null ? t.GetInstanceID() : t.GetSiblingIndex());
            return path;
        }

        static int ComparePaths(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag((PointerEventData)e);

        // Calls the function on each component of target that implements T and is active and enabled;
        // true when at least one did. An exception in a handler is logged and the others still run.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (System.Exception e) { EngineLoop.Report(e); }
            }
            return handlers.Count > 0;
        }

        // Executes on the first object from root up through its parents that handles T; returns that object.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }

        // The first object from root up through its parents with an active, enabled component that handles T.
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            if (target == null) return handlers;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T handler)) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !(b.enabled && b.gameObject.activeInHierarchy)) continue;
                handlers.Add(handler);
            }
            return handlers;
        }
    }
}
