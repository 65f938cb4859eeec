/*
 * Swap-order lock: triggers carry the numbers 1..n, and one click selects a trigger and greys it.
 * A second click swaps the two numbers and labels. After each swap, the numbers joined in order
 * are compared with every accepted string in m_Keys. OpenInit hides the labels at once, and
 * LockOpen fades them out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class LockSwapBase : LockBase
    {
        private int[] m_MyKey;
        /// <summary>
        /// -1 means no trigger is waiting for its swap partner.
        /// </summary>
        public int m_NowSelect = -1;
        public Text[] m_Texts;
        public string[] m_Keys;

        protected override void CloseInit()
        {
            base.CloseInit();
            m_MyKey = new int[m_Triggers.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                // Labels start at 1, not 0, so four triggers read 1, 2, 3, 4 before any swap.
                m_MyKey[i] = i + 1;
                m_Texts[i].text = m_MyKey[i].ToString();
            }
        }

        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].InVisiable();
            }
        }

        public override void LockOpen()
        {
            base.LockOpen();
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].Hide(1f);
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            if (m_NowSelect == -1)
            {
                m_NowSelect = index;
                m_Triggers[index].color = Color.grey;
            }
            else
            {
                int temp = m_MyKey[m_NowSelect];
                m_MyKey[m_NowSelect] = m_MyKey[index];
                m_MyKey[index] = temp;
                m_Texts[m_NowSelect].text = m_MyKey[m_NowSelect].ToString();
                m_Texts[index].text = m_MyKey[index].ToString();
                m_Triggers[m_NowSelect].color = Color.white;
                m_NowSelect = -1;
                string key = string.Empty;
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    // For numbers {2,1,3} the joined key is "213"; any match in m_Keys opens the
                    // lock.
                    key += m_MyKey[i];
                }
                for (int i = 0; i < m_Keys.Length; i++)
                {
                    if (m_Keys[i] == key)
                    {
                        LockOpen();
                        return;
                    }
                }
            }
        }
    }
}
