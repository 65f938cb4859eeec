/*
 * A card that follows the pointer inside a clamped rectangle. If it is released close enough to
 * m_targetPoint while the notebook shows page 3, it snaps to the target, stops moving, plays the
 * completion tween and stores m_Value = 1. Init uses that stored value to put an already placed
 * card straight back in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Welrolio{
	public class AlRoomCardMove : OperationBase ,IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public Vector2 m_MaxPos = new Vector2(240, 200);
		public Vector2 m_MinPos = new Vector2(-240, -200);
		public Image m_image;
		private bool dragging =false;
		private bool isMove = true;
		public Vector2 m_targetPoint;
		public float m_excursion;
		public int page;

		public override void Init ()
		{
			// m_Value 1 means the card was already placed, so it is pinned and dragging stays
			// disabled.
			if (m_Value == 1) {
				RectTransform rect = (RectTransform)transform;
				rect.anchoredPosition = m_targetPoint;
				isMove = false;
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!isMove) {
				return;
			}
			dragging = true;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if(!dragging)return;
			
			if (dragging)
			{
				// The position comes from Input.mousePosition through the main camera and is made
				// local to the parent before clamping. With the default bounds, a pointer at local
				// x 300 puts the card at x 240.
				Vector3 mousePos = Input.mousePosition;
				Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePos);
				Vector3 localMousePos = transform.parent.InverseTransformPoint(worldMousePos);
				localMousePos.x = Mathf.Clamp(localMousePos.x, m_MinPos.x,m_MaxPos.x );
				localMousePos.y = Mathf.Clamp(localMousePos.y, m_MinPos.y, m_MaxPos.y);
				RectTransform rect = (RectTransform)transform;
				rect.anchoredPosition = localMousePos;
			}
		}
		public void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
			RectTransform rect = (RectTransform)transform;
			if (isMove) {
				// The x bounds are inclusive and the y bounds are strict. With target (0,0) and
				// excursion 20, x = 20 still snaps but y = 20 does not.
				if(rect.anchoredPosition.x<=m_targetPoint.x+m_excursion){
					if(rect.anchoredPosition.x>=m_targetPoint.x-m_excursion){
						if(rect.anchoredPosition.y<m_targetPoint.y+m_excursion){
							// page is set by RoomNoteBookPanel.UpdatePage, so the card only snaps
							// while the fourth page is open.
							if(rect.anchoredPosition.y>m_targetPoint.y-m_excursion && page == 3){
								rect.anchoredPosition = m_targetPoint;
								isMove = false;
								CompleteTween();
								m_Value = 1;
							}
						}
					}
				}
			}
		}
	}
}
