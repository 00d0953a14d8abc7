// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, the EventSystem with a UI raycast over
// the graphics under a Canvas, pointer event data, the pointer handler interfaces and ExecuteEvents.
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

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { if (current == this) current = null; }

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

        // Calls the function on each component of target that implements T and is active and enabled;
        // true when at least one did.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T handler)) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !(b.enabled && b.gameObject.activeInHierarchy)) continue;
                handlers.Add(handler);
            }
            foreach (T handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }
    }
}
