/*
 * Moves a sliding block of a grid lock one cell of m_OffsetDis at a time. While dragging, once the
 * pointer is more than 15% of a step away, movement is pinned to the dominant axis. On release, a
 * move shorter than that tweens back. A longer move commits to the neighbouring cell, updates the
 * row or column index, recomputes m_Min and m_Max, and hands the new cell key and the tween to
 * m_Lock. The block ignores raycasts from drag start until its release tween finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welrolio
{
    public class RockerPart : DragBase
    {
        public LockRockerBase m_Lock;
        internal Image m_Trigger;
        public int m_RowCount = 3;
        public int m_ColCount = 3;
        public int m_OffsetDis = 100;
        public int m_NowRowIndex = 1;
        public int m_NowColIndex = 1;
        private float m_MinMoveDis;
        private float m_MoveSpeed;
        private int m_DefaultRowIndex;
        private int m_DefaultColIndex;
        protected Vector2 m_DefaultPos;
        private Vector2 m_RegionPos;
        public override void Init()
        {
            base.Init();
            // With m_OffsetDis 100, tweens travel 200 units per second and a drag must exceed 15
            // units to count as a move.
            m_MoveSpeed = m_OffsetDis * 2;
            m_MinMoveDis = m_OffsetDis * 0.15f;
            m_RegionPos = m_DefaultPos = m_trans.anchoredPosition;
            m_DefaultRowIndex = m_NowRowIndex;
            m_DefaultColIndex = m_NowColIndex;
            m_Trigger = GetComponent<Image>();
            CalculateMinMax();
        }
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            m_RegionPos = m_trans.anchoredPosition;
            // Raycasts stay off during the drag, and each release tween's completion turns them
            // back on.
            m_Trigger.raycastTarget = false;
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            Vector2 offset = m_NowPos - m_RegionPos;
            float absX = Mathf.Abs(offset.x);
            float absY = Mathf.Abs(offset.y);
            // Below the threshold the block follows the pointer on both axes; beyond it the minor
            // axis is pinned to the cell, so an offset of (40, 10) keeps x and resets y.
            if (absX > m_MinMoveDis || absY > m_MinMoveDis)
            {
                if (absX > absY)
                {
                    m_NowPos.y = m_RegionPos.y;
                }
                else
                {
                    m_NowPos.x = m_RegionPos.x;
                }
            }
            m_trans.anchoredPosition = m_NowPos;
        }
        public override void OnEndDrag(PointerEventData eventData)
        {
            Vector2 offset = m_NowPos - m_RegionPos;
            float absX = Mathf.Abs(offset.x);
            float absY = Mathf.Abs(offset.y);
            // When both absolute offsets are equal, the vertical branch is taken.
            if (absX > absY)
            {
                if (absX < m_MinMoveDis)
                {
                    // The snap-back time grows with distance: 12 units at speed 200 takes 0.06 s.
                    m_trans.DOAnchorPos(m_RegionPos, absX / m_MoveSpeed).OnComplete(() =>
                    {
                        m_Trigger.raycastTarget = true;
                    });
                }
                else
                {
                    if (offset.x > 0)
                    {
                        ++m_NowColIndex;
                        m_RegionPos.x += m_OffsetDis;
                    }
                    else
                    {
                        --m_NowColIndex;
                        m_RegionPos.x -= m_OffsetDis;
                    }
                    // The remaining distance to the next cell sets the duration: a 60-unit drag
                    // with step 100 takes 40/200 = 0.2 s.
                    Tweener tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - absX) / m_MoveSpeed).OnComplete(() =>
                    {
                        m_Trigger.raycastTarget = true;
                    });
                    CalculateMinMax();
                    // The cell key is column + row * m_RowCount; with 3 rows, row 1 column 2 gives
                    // 5.
                    int key = m_NowColIndex + m_NowRowIndex * m_RowCount;
                    m_Lock.AddMyKey(key, tweener);
                }
            }
            else
            {
                if (absY < m_MinMoveDis)
                {
                    m_trans.DOAnchorPos(m_RegionPos, absY / m_MoveSpeed).OnComplete(() =>
                    {
                        m_Trigger.raycastTarget = true;
                    });
                }
                else
                {
                    // Dragging up (positive y) lowers the row index, so rows are numbered from the
                    // top.
                    if (offset.y > 0)
                    {
                        --m_NowRowIndex;
                        m_RegionPos.y += m_OffsetDis;
                    }
                    else
                    {
                        ++m_NowRowIndex;
                        m_RegionPos.y -= m_OffsetDis;
                    }
                    Tweener tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - absY) / m_MoveSpeed).OnComplete(() =>
                    {
                        m_Trigger.raycastTarget = true;
                    });
                    CalculateMinMax();
                    int key = m_NowColIndex + m_NowRowIndex * m_RowCount;
                    m_Lock.AddMyKey(key, tweener);
                }
            }
        }

        /// <summary>
        /// Jumps straight back to the cell and position recorded in Init, with no tween, and turns
        /// input back on.
        /// </summary>
        public void ResetRocker()
        {
            m_Trigger.raycastTarget = true;
            m_NowColIndex = m_DefaultColIndex;
            m_NowRowIndex = m_DefaultRowIndex;
            m_RegionPos = m_trans.anchoredPosition = m_DefaultPos;
            CalculateMinMax();
        }
        /// <summary>
        /// Starts from the current cell and extends one step toward each existing neighbour. Column
        /// 0 of 3 extends only m_Max.x. Rows grow downward, so a row below the current one lowers
        /// m_Min.y and a row above raises m_Max.y.
        /// </summary>
        private void CalculateMinMax()
        {
            m_Max = m_Min = m_RegionPos;
            if (m_NowColIndex < m_ColCount - 1)
                m_Max.x += m_OffsetDis;
            if (m_NowColIndex > 0)
                m_Min.x -= m_OffsetDis;
            if (m_NowRowIndex < m_RowCount - 1)
                m_Min.y -= m_OffsetDis;
            if (m_NowRowIndex > 0)
                m_Max.y += m_OffsetDis;
        }
    }
}
