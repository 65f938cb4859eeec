/*
 * Digit-wheel lock: each click advances one wheel's value modulo m_MaxKey and shows it as text.
 * The lock opens when every wheel equals m_Key; OpenInit shows the solution digits.
 */
using UnityEngine.UI;

namespace Welrolio
{
    public class LockTextBase : LockBase
    {
        public int m_MaxKey = 10;
        protected int[] m_MyKey;
        public int[] m_Key;
        public Text[] m_Texts;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].text = m_Key[i].ToString();
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            // A fresh array, so every wheel starts at 0.
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            // With the default m_MaxKey of 10, a wheel at 9 rolls over to 0.
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            m_Texts[index].text = m_MyKey[index].ToString();
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }
    }
}
