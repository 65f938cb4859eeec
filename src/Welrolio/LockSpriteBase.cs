/*
 * Sprite-cycling lock: each click advances a trigger's counter modulo m_Sprites.Length and shows
 * the matching sprite. That sprite is mirrored onto m_mainTrigger at the same index when one
 * exists. The lock opens when every counter equals m_Key; OpenInit and LockOpen display the
 * solution, and LockReset returns all to sprite 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class LockSpriteBase : LockBase
    {
        public Sprite[] m_Sprites;
        public int[] m_Key;
        protected int[] m_MyKey;
        public Image[] m_mainTrigger;
        protected int[] m_initKey;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // m_Key must have at least as many entries as m_Triggers and m_mainTrigger, and
                // each of its values must index m_Sprites.
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            for (int i = 0; i < m_mainTrigger.Length; i++)
            {
                m_mainTrigger[i].sprite = m_Sprites[m_Key[i]];
            }

            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = 0;
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }
            // Reads m_MyKey by the same index, so m_mainTrigger must not be longer than m_Key.
            for (int i = 0; i < m_mainTrigger.Length; i++)
            {
                m_mainTrigger[i].sprite = m_Sprites[m_MyKey[i]];
            }
        }

        public override void LockOpen()
        {
            base.LockOpen();
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            for (int i = 0; i < m_mainTrigger.Length; i++)
            {
                m_mainTrigger[i].sprite = m_Sprites[m_Key[i]];
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            // Unlike the other locks here, this one also runs the base click handling before its
            // own.
            base.Btn_TriggerClick(index);
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            // With three sprites, a counter goes 0, 1, 2, 0.
            m_MyKey[index] = (m_MyKey[index] + 1) % m_Sprites.Length;
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
            if (index < m_mainTrigger.Length)
            {
                m_mainTrigger[index].sprite = m_Sprites[m_MyKey[index]];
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
    }
}
