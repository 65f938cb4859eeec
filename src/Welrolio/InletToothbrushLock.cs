/*
 * Swap puzzle: the player clicks two triggers to exchange their numbers, and the lock opens when
 * m_MyKey matches m_Key element by element. Closed state shows m_MyKey and opened state shows
 * m_Key. CloseInit snapshots the starting order into m_initKey, which LockReset restores. m_Key
 * and m_MyKey need at least as many entries as m_Triggers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class InletToothbrushLock : LockBase
    {
        public int[] m_Key;
        public int[] m_MyKey;

        /// <summary>
        /// Filled only by CloseInit, so LockReset relies on CloseInit having run first.
        /// </summary>
        private int[] m_initKey;
        /// <summary>
        /// Index of the first clicked trigger awaiting its partner, or -1 when nothing is selected.
        /// </summary>
        private int chooseIndex = -1;
        
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].rectTransform.Find("numberText").GetComponent<Text>().text = m_Key[i].ToString();
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            chooseIndex = -1;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].rectTransform.Find("numberText").GetComponent<Text>().text = m_MyKey[i].ToString();
            }
            m_initKey = new int[m_MyKey.Length];
            m_MyKey.CopyTo(m_initKey, 0);
            base.CloseInit();
        }
        

        public override void Btn_TriggerClick(int index)
        {
            // The first click greys the trigger (about 0.39 per channel). The second click swaps
            // both values and labels, un-greys the first trigger and clears the selection.
            // Clicking the same trigger twice swaps it with itself and just deselects.
            if (chooseIndex == -1)
            {
                chooseIndex = index;
                m_Triggers[index].ShowColour(new Color(100f / 255f, 100f / 255f, 100f / 255f, 1));
            }
            else
            {
                int temp = m_MyKey[chooseIndex];
                m_Triggers[chooseIndex].rectTransform.Find("numberText").GetComponent<Text>().text = m_MyKey[index].ToString();
                m_Triggers[index].rectTransform.Find("numberText").GetComponent<Text>().text = temp.ToString();

                m_Triggers[chooseIndex].ShowColour(Color.white);
                m_MyKey[chooseIndex] = m_MyKey[index];
                m_MyKey[index] = temp;
                chooseIndex = -1;
            }

            // The solved check runs after every click, including a plain selection. Example: with
            // m_Key {1,2,3} and m_MyKey {2,1,3}, clicking 0 then 1 gives {1,2,3} and opens the
            // lock.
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
        /// Clears any highlight, copies the snapshot back into m_MyKey and relabels every trigger.
        /// </summary>
        public override void LockReset()
        {
            if (chooseIndex != -1)
                m_Triggers[chooseIndex].ShowColour(Color.white);

            chooseIndex = -1;

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = m_initKey[i];
            }

            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].rectTransform.Find("numberText").GetComponent<Text>().text = m_MyKey[i].ToString();
            }
        }

        /// <summary>
        /// Clears a leftover highlight and shows the solved order before the base class finishes
        /// opening.
        /// </summary>
        public override void LockOpen()
        {
            if (chooseIndex != -1)
            {
                m_Triggers[chooseIndex].ShowColour(Color.white);
            }

            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].rectTransform.Find("numberText").GetComponent<Text>().text = m_Key[i].ToString();
            }

            base.LockOpen();
        }

        /// <summary>
        /// Replaces the base shake with chat 10052.
        /// </summary>
        public override void PopBaseShake()
        {
            Window_Chat.ChargeStartChatNoSave("10052");
        }

        public override void Close()
        {
            base.Close();
        }

        public override void Open()
        {
            base.Open();
            Window_Chat.ChargeStartChat("10005");
        }

        /// <summary>
        /// Shakes the camera at 0.6, then starts chat 10054 after a delay of 1.
        /// </summary>
        public void OnClickTowelRack()
        {
            UIRoot.Instance.m_cameraShake.shake = 0.6f;
            CoroutineManager.Instance.DelayStart(1, delegate() { Window_Chat.ChargeStartChatNoSave("10054"); });
        }
    }
}
