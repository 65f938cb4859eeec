/*
 * A draggable piece of a Hanoi tower lock. Init finds the piece's Image and the parent lock. When
 * a drag ends, the lock's ChargeMove judges the drop; if the piece's column index is unchanged
 * afterwards, the piece snaps back to where the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 汉诺塔的一块 放下时交给锁判断
    /// </summary>
    public class HanoiTowerPart : DragBase
    {
        public Image m_Trigger;
        /// <summary>
        /// 所在的柱子
        /// </summary>
        public int m_ColIndex;
        /// <summary>
        /// 编号
        /// </summary>
        public int m_Key;
        private LockHanoiTowerBase m_Lock;
        private Vector2 m_BeginPos;

        public override void Init()
        {
            base.Init();
            m_Trigger = GetComponent<Image>();
            // The nearest LockHanoiTowerBase among the parents decides every move.
            m_Lock = GetComponentInParent<LockHanoiTowerBase>();
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            // The start position is remembered so a rejected move can undo the drag.
            m_BeginPos = m_trans.anchoredPosition;
            m_trans.SetAsLastSibling();
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            int lastCol = m_ColIndex;
            m_Lock.ChargeMove(this);
            // An unchanged column means the move was rejected.
            if (m_ColIndex == lastCol)
            {
                m_trans.anchoredPosition = m_BeginPos;
            }
        }
    }
}
