/*
 * Drag handle that forwards begin, move and end drag events, with itself and the pointer delta, to
 * the lock given to Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welrolio
{
	public class AlClinicLockIntersectItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public Vector2 m_TargetPos;
		AlClinicLockLaserIntersect m_Lock;
		public void Init (AlClinicLockLaserIntersect Lock)
		{
			// Init must run before any drag, since every drag handler calls through this
			// reference.
			m_Lock = Lock;
		}
		public Vector2 m_MaxPos = new Vector2(240,200);
		public Vector2 m_MinPos = new Vector2(-240, -200);
		public void OnBeginDrag(PointerEventData eventData)
		{

			m_Lock.DragBegin(this);
		}

		public void OnDrag (PointerEventData eventData)
		{
			m_Lock.DragMove(this, eventData.delta);
		}

		public void OnEndDrag(PointerEventData eventData)
		{

			m_Lock.DragEnd(this);
		}
	}
}
