/*
 * Lets a UI element be dragged with the pointer. Each drag event moves the element to the
 * pointer's position in its parent's space, clamped between m_Min and m_Max. Subclasses override
 * the virtual handlers and call the base ones.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welrolio
{
    /// <summary>
    /// 拖拽基类 跟随手指移动 限制在m_Min和m_Max之间
    /// </summary>
    public class DragBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform m_trans;
        public Vector2 m_NowPos;
        public Vector2 m_Min;
        public Vector2 m_Max;

        protected virtual void Awake()
        {
            // Cached in Awake; the drag handlers use it.
            m_trans = transform as RectTransform;
        }

        public virtual void Init()
        {
            // Init removes all limits; subclasses narrow them afterwards if needed.
            m_Min = new Vector2(float.MinValue, float.MinValue);
            m_Max = new Vector2(float.MaxValue, float.MaxValue);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_NowPos = m_trans.anchoredPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 pos;
            // Converts the screen point to a local point in the parent, which is the space
            // anchoredPosition is set in.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans.parent as RectTransform, eventData.position, eventData.pressEventCamera, out pos);
            // Clamped per axis: a point of (500, -20) with limits (0, 0) to (300, 300) becomes
            // (300, 0).
            m_NowPos = new Vector2(Mathf.Clamp(pos.x, m_Min.x, m_Max.x), Mathf.Clamp(pos.y, m_Min.y, m_Max.y));
            m_trans.anchoredPosition = m_NowPos;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
