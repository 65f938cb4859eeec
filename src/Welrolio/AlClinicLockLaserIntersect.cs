/*
 * A lock puzzle in which several points are dragged, each inside its own box, and the lock opens
 * once every point lies within m_MistakeValue of its target. OpenInit shows the solved state by
 * placing every item on its target. CloseInit hands this lock to each item. The items report drags
 * through DragBegin, DragMove and DragEnd, and only DragEnd checks for the solution.
 */
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 诊所激光交叉锁 把每个点拖到目标位置
    /// </summary>
    public class AlClinicLockLaserIntersect : LockBase
    {
        public AlClinicLockIntersectItem[] m_Items;
        /// <summary>
        /// 允许的误差
        /// </summary>
        public float m_MistakeValue = 20;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Items.Length; i++)
            {
                (m_Items[i].transform as RectTransform).anchoredPosition = m_Items[i].m_TargetPos;
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].Init(this);
            }
            base.CloseInit();
        }

        public void DragBegin(AlClinicLockIntersectItem Item)
        {
            // The dragged item moves to the end of its parent's children so it draws above the
            // others.
            Item.transform.SetAsLastSibling();
        }

        public void DragMove(AlClinicLockIntersectItem Item, Vector2 Delta)
        {
            // Once the lock is open, further drags do nothing.
            if (m_LockOpened)
            {
                return;
            }
            RectTransform trans = Item.transform as RectTransform;
            Vector3 scale = trans.lossyScale;
            // The pointer delta is divided by the item's world scale to give anchored units: a
            // delta of 10 at scale 0.5 moves the item 20.
            Vector2 pos = trans.anchoredPosition + new Vector2(Delta.x / scale.x, Delta.y / scale.y);
            // Each axis is clamped on its own to the item's box, so a point can slide along an
            // edge.
            trans.anchoredPosition = new Vector2(Mathf.Clamp(pos.x, Item.m_MinPos.x, Item.m_MaxPos.x), Mathf.Clamp(pos.y, Item.m_MinPos.y, Item.m_MaxPos.y));
        }

        public void DragEnd(AlClinicLockIntersectItem Item)
        {
            if (m_LockOpened)
            {
                return;
            }
            for (int i = 0; i < m_Items.Length; i++)
            {
                // Any one item farther than the tolerance ends the check: at a distance of 25 with
                // a tolerance of 20 the lock stays shut, while exactly 20 passes.
                if (Vector2.Distance((m_Items[i].transform as RectTransform).anchoredPosition, m_Items[i].m_TargetPos) > m_MistakeValue)
                {
                    return;
                }
            }
            // Reached only when every item is within tolerance.
            LockOpen();
        }
    }
}
