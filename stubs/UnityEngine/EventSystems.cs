// Stand-in for Unity's UnityEngine.EventSystems: pointer data, handler interfaces, raycast results
// and an EventSystem that sends a tap or a drag at a screen point to the top-most handler, as the
// device's input module would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }
        public EventSystem currentInputModule { get; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        /// <summary>
        /// This is always null in this stub, whereas Unity returns the event camera of the
        /// raycaster that took the press, which is null only for overlay canvases.
        /// </summary>
        public Camera pressEventCamera { get { return null; } }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float index;
        public int depth;
        public Vector2 screenPosition;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        /// <summary>The scene's event system, made on first use.</summary>
        public static EventSystem current
        {
            get
            {
                // Unity's getter returns null when the scene has no EventSystem, but this stub
                // makes one instead.
                if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        /// <summary>Asks every raycaster in the scene, top-most hit first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Hits from different raycasters are appended in the order FindObjectsOfType gives and
            // are not sorted here, whereas Unity sorts all of them by depth and sort order before
            // they are used.
            foreach (BaseRaycaster r in FindObjectsOfType<BaseRaycaster>().Where(r => r.isActiveAndEnabled)) r.Raycast(eventData, raycastResults);
        }

        /// <summary>Host only: a tap at the screen point — down, up and click on the top-most handlers.</summary>
        public GameObject Tap(Vector2 screenPoint)
        {
            var data = new PointerEventData(this) { position = screenPoint, pressPosition = screenPoint };
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            if (results.Count == 0) return null;
            data.pointerCurrentRaycast = data.pointerPressRaycast = results[0];
            GameObject hit = results[0].gameObject;
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(hit, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(hit, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            return ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(hit, data, (h, d) => h.OnPointerClick((PointerEventData)d));
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (T h in target.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                functor(h, eventData);
                any = true;
            }
            return any;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, functor)) return t.gameObject;
            }
            return null;
        }
    }
}
