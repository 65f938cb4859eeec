/*
 * Lock made of m_MoveTrans pieces split into two halves. Each piece sits at its rest position plus
 * its value in m_MyKey times m_Distance; the first half moves by the negative distance and the
 * second half by the positive one. Trigger 1 toggles the pieces listed in m_moveIndex. Triggers 0
 * and 2 shift the values along each half toward lower or higher indices, dropping the end value
 * and inserting a zero at the other end. After each change m_MyKey is compared with m_Key, and a
 * full match opens the lock. CloseInit records the rest positions that later moves are measured
 * from.
 */
using DG.Tweening;
using UnityEngine;

namespace Welrolio
{
    public class MissionWorkshopLockerLock : LockBase
    {
        /// <summary>
        /// Moving pieces, indexed like m_Key and m_MyKey.
        /// </summary>
        public RectTransform[] m_MoveTrans;
        /// <summary>
        /// Modulus used by the toggle in SetMoveIndex.
        /// </summary>
        public int m_MaxKey;
        public int[] m_Key;
        public Vector2 m_Distance;

        /// <summary>
        /// Rest positions captured in CloseInit; all offsets are added to these.
        /// </summary>
        protected Vector2[] m_RegionPos;
        protected int[] m_MyKey;

        public bool isInit = false;

        /// <summary>
        /// Piece indices toggled by trigger 1.
        /// </summary>
        public int[] m_moveIndex;

        public override void Btn_Open()
        {
            base.Btn_Open();
            if (m_OpreationName.Equals("MissionWorkshopLockerLock385") && !GameDataManager.GetOpreationData("AlSetWorkshopButton"))
            {
                Window_Chat.ChargeStartChatNoSave("10120");
            }
        }

        protected override void OpenInit()
        {
            for (int i = 0; i < m_MoveTrans.Length; i++)
            {
                // Offsets each piece straight to its solved place from where it stands. With
                // m_Key[i] = 2 and m_Distance (0,10), a first-half piece moves by (0,-20) and a
                // second-half piece by (0,20). With 5 pieces, integer division puts indices 2 to 4
                // in the second half.
                Vector2 distance = m_Key[i] * -m_Distance;
                if (i >= m_MoveTrans.Length / 2)
                {
                    distance = m_Key[i] * m_Distance;
                }

                m_MoveTrans[i].anchoredPosition += distance;
            }

            // Triggers stop catching clicks in this state.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }

            base.OpenInit();
        }

        protected override void CloseInit()
        {
            // Every value starts at 0, which is the rest position.
            m_MyKey = new int[m_Key.Length];

            m_RegionPos = new Vector2[m_MoveTrans.Length];
            for (int i = 0; i < m_MoveTrans.Length; i++)
            {
                m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            if (index == 0)
            {
                Btn_Up();
            }
            else if (index == 1)
            {
                Btn_XX();
            }
            else if (index == 2)
            {
                Btn_Next();
            }
        }

        public void Btn_XX()
        {
            for (int i = 0; i < m_moveIndex.Length; i++)
            {
                SetMoveIndex(m_moveIndex[i]);
            }

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }

            LockOpen();
        }

        public void Btn_Up()
        {
            // Pairs index i in the first half with i + half in the second and shifts both the same
            // way; [1,2,3 | 4,5,6] becomes [2,3,0 | 5,6,0]. With an odd length, the last index
            // belongs to neither half.
            for (int i = 0; i < m_MyKey.Length / 2; i++)
            {
                if (i == m_MyKey.Length / 2 - 1)
                {
                    m_MyKey[i] = 0;
                    m_MyKey[i + m_MyKey.Length / 2] = 0;
                }
                else
                {
                    m_MyKey[i] = m_MyKey[i + 1];
                    m_MyKey[i + m_MyKey.Length / 2] = m_MyKey[i + m_MyKey.Length / 2 + 1];
                }
            }

            MoveTranUpdate();
        }

        public void Btn_Next()
        {
            // Runs from the end of each half, so each value is copied one step toward higher
            // indices before it is overwritten; [1,2,3 | 4,5,6] becomes [0,1,2 | 0,4,5].
            for (int i = m_MyKey.Length / 2 - 1; i >= 0; i--)
            {
                if (i == 0)
                {
                    m_MyKey[i] = 0;
                    m_MyKey[i + m_MyKey.Length / 2] = 0;
                }
                else
                {
                    m_MyKey[i] = m_MyKey[i - 1];
                    m_MyKey[i + m_MyKey.Length / 2] = m_MyKey[i + m_MyKey.Length / 2 - 1];
                }

            }
            MoveTranUpdate();
        }

        /// <summary>
        /// Animates every piece to its rest position plus its current offset over 0.1 seconds, then
        /// opens the lock if every value matches m_Key.
        /// </summary>
        private void MoveTranUpdate()
        {
            for (int i = 0; i < m_MoveTrans.Length; i++)
            {
                if (m_MyKey[i] == 0)
                {
                    m_MoveTrans[i].DOAnchorPos(m_RegionPos[i], 0.1f);
                }
                else
                {
                    Vector2 distance = m_MyKey[i] * -m_Distance;
                    if (i >= m_MoveTrans.Length / 2)
                    {
                        distance = m_MyKey[i] * m_Distance;
                    }

                    m_MoveTrans[i].DOAnchorPos(m_RegionPos[i] + distance, 0.1f);
                }
            }
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }

        /// <summary>
        /// Toggles a piece: from 0 its value becomes 1 % m_MaxKey (1, or 0 when m_MaxKey is 1);
        /// from any other value it returns to 0 and rest.
        /// </summary>
        private void SetMoveIndex(int index)
        {
            if (m_MyKey[index] == 0)
            {
                m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
                Vector2 distance = m_MyKey[index] * -m_Distance;
                if (index >= m_MoveTrans.Length / 2)
                {
                    distance = m_MyKey[index] * m_Distance;
                }

                m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + distance, 0.1f);

            }
            else
            {
                m_MyKey[index] = 0;
                m_MoveTrans[index].DOAnchorPos(m_RegionPos[index], 0.1f);
            }
        }

        public override void LockOpen()
        {

            // Sends pieces whose key is zero back to rest and offsets the others before the base
            // opening runs.
            for (int i = 0; i < m_MoveTrans.Length; i++)
            {
                if (m_Key[i] == 0)
                {
                    m_MoveTrans[i].DOAnchorPos(m_RegionPos[i], 0.1f);
                }
                else
                {
                    Vector2 distance = m_MyKey[i] * -m_Distance;
                    if (i >= m_MoveTrans.Length / 2)
                    {
                        distance = m_Key[i] * m_Distance;
                    }

                    m_MoveTrans[i].DOAnchorPos(m_RegionPos[i] + distance, 0.1f);
                }
            }
            base.LockOpen();
        }

        public override void LockReset()
        {
            // Zeroes every value and returns all pieces to rest. It indexes m_MyKey by
            // m_MoveTrans's length, so the two must be equally long.
            for (int i = 0; i < m_MoveTrans.Length; i++)
            {
                m_MyKey[i] = 0;
                m_MoveTrans[i].DOAnchorPos(m_RegionPos[i], 0.1f);
            }
        }

    }
}
