/*
 * Runs a dining-room order puzzle on a grid of five rows with five slots each, stored row by row
 * so row r covers indices r*5 to r*5+4. m_Key holds the target colour index for each slot, or a
 * negative value for an empty slot. The player picks a colour with OnClickColorTrigger, then
 * clicks a row to drop that colour into the row's first empty slot. Confirm checks each row for
 * matching colours and a matching count, then opens the lock, which paints the target colours into
 * the grid. OpenInit also paints the target, and CloseInit clears the player's entries and
 * selection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlDiningOrderLock : LockBase
    {
        /// <summary>
        /// Needs at least 25 entries, because every row loop reads five slots.
        /// </summary>
        public int[] m_Key;

        private int[] m_MyKey;

        public Image[] m_colorImage;

        /// <summary>
        /// Stays -1 until a colour is picked, and while it is -1 a row click clears that row
        /// instead of adding to it.
        /// </summary>
        private int chooseIndex;

        public Image[] m_colorTrigger;

        public Color[] m_color;
        protected override void OpenInit()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = i * 5; j <i * 5 + 5; j++)
                {
                    if (m_Key[j] >= 0)
                    {
                        m_colorImage[j].color = m_color[m_Key[j]];
                    }
                }
            }
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            chooseIndex = -1;
            m_MyKey = new int[m_Key.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = -1;
            }
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            if (chooseIndex == -1)
            {
                InitKey(index);
            }
            else
            {
                // If the row already holds five colours, SetKey finds no -1 slot and leaves the
                // row unchanged.
                SetKey(index);
            }
        }
        public void OnClickConfirm()
        {
            if (isCheckUp())
            {
                LockOpen();
            }
        }

        private void InitKey(int index)
        {
            for (int i = index * 5; i < index * 5 + 5; i++)
            {
                m_MyKey[i] = -1;
                m_colorImage[i].color = Color.white;
            }
        }
        private void SetKey(int index)
        {
            for (int i = index * 5; i < index * 5 + 5; i++)
            {
                if (m_MyKey[i] == -1)
                {
                    m_MyKey[i] = chooseIndex;
                    m_colorImage[i].color = m_color[chooseIndex];
                    break;
                }
            }
        }
        public void OnClickColorTrigger(int index)
        {
            if (chooseIndex == index)
            {
                return;
            }
            if (chooseIndex >= 0)
            {
                // Each trigger needs a child named "chooseImage" whose image marks the current
                // selection. The old marker is hidden before the new one is shown.
                m_colorTrigger[chooseIndex].transform.Find("chooseImage").GetComponent<Image>().Hide();
            }
            chooseIndex = index;
            m_colorTrigger[chooseIndex].transform.Find("chooseImage").GetComponent<Image>().Show();
        }
        /// <summary>
        /// Compares rows without regard to order. Each placed colour only has to appear somewhere
        /// in the same target row, and the number of filled slots must equal the target's. Example:
        /// target row {1,3,-1,-1,-1} accepts a player row of {3,1,-1,-1,-1}.
        /// </summary>
        private bool isCheckUp()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = i * 5; j < i * 5 + 5; j++)
                {
                    // Empty slots are skipped here and caught by the count check that follows.
                    if (m_MyKey[j] >= 0)
                    {
                        if (!isHaveKey(i, m_MyKey[j]))
                        {
                            return false;
                        }
                    }
                }
            }
            if (!isCheckUpLength())
            {
                return false;
            }
            return true;
        }
        private bool isCheckUpLength()
        {
            for (int i = 0; i < 5; i++)
            {
                if (GetKeyLength(i) != GetMyKeyLength(i))
                {
                    return false;
                }
            }
            return true;
        }
        private int GetKeyLength(int index)
        {
            int count = 0;
            for (int i = index * 5; i < index * 5 + 5; i++)
            {
                // Counts non-negative entries, so any negative value marks a target slot as empty.
                if (m_Key[i] >= 0)
                {
                    count++;
                }
            }
            return count;
        }
        private int GetMyKeyLength(int index)
        {
            int count = 0;
            for (int i = index * 5; i < index * 5 + 5; i++)
            {
                if (m_MyKey[i] >= 0)
                {
                    count++;
                }
            }
            return count;
        }
        private bool isHaveKey(int index,int key)
        {
            for (int i = index * 5; i < index * 5 + 5; i++)
            {
                if (m_Key[i] == key)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Only filled slots are touched; the colour selection is kept.
        /// </summary>
        public override void LockReset()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = i * 5; j < i * 5 + 5; j++)
                {
                    if (m_MyKey[j] >= 0)
                    {
                        m_colorImage[j].color = Color.white;
                        m_MyKey[j] = -1;
                    }
                }
            }
        }
        /// <summary>
        /// Paints the solution whatever the player placed, then calls the base open.
        /// </summary>
        public override void LockOpen()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = i * 5; j < i * 5 + 5; j++)
                {
                    if (m_Key[j] >= 0)
                    {
                        m_colorImage[j].color = m_color[m_Key[j]];
                    }
                }
            }
            base.LockOpen();
        }
        public override void Close()
        {
            base.Close();
        }
    }
}
