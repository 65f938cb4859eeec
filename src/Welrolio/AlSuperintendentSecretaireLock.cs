/*
 * Symbol lock. Each slot cycles through m_Sprites, with m_MyKey holding each slot's sprite index;
 * each slot's m_spriteTrigger image may be mirrored on an m_mainTrigger image. Every click
 * advances one slot and compares all slots with m_Key, and a full match shows the solution and
 * opens the lock.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 管理员密室的锁
    /// </summary>
    public class AlSuperintendentSecretaireLock : LockBase
    {
        public Sprite[] m_Sprites;
        public int[] m_Key;
        protected int[] m_MyKey;//0-1-2-3-4
        public Image[] m_mainTrigger;
        public Image[] m_spriteTrigger;
        protected int[] m_initKey;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_spriteTrigger.Length; i++)
            {
                // On open, both image sets show the key's symbols; m_Key must be at least as long
                // as each image array.
                m_spriteTrigger[i].sprite = m_Sprites[m_Key[i]];
            }
            for (int i = 0; i < m_mainTrigger.Length; i++)
            {
                m_mainTrigger[i].sprite = m_Sprites[m_Key[i]];
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            // Allocates entries at 0; clicks and LockReset need this array.
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                // Every slot goes back to the first sprite.
                m_MyKey[i] = 0;
                m_spriteTrigger[i].sprite = m_Sprites[m_MyKey[i]];
            }
            for (int i = 0; i < m_mainTrigger.Length; i++)
            {
                m_mainTrigger[i].sprite = m_Sprites[m_MyKey[i]];
            }
        }
        public override void LockOpen()
        {
            for (int i = 0; i < m_spriteTrigger.Length; i++)
            {
                m_spriteTrigger[i].sprite = m_Sprites[m_Key[i]];
            }
            for (int i = 0; i < m_mainTrigger.Length; i++)
            {
                m_mainTrigger[i].sprite = m_Sprites[m_Key[i]];
            }
            base.LockOpen();
        }

        public override void Btn_TriggerClick(int index)
        {
            // The base click handling runs before this lock's own step.
            base.Btn_TriggerClick(index);
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            // Wraps by sprite count: with 4 sprites, 3 becomes 0.
            m_MyKey[index] = (++m_MyKey[index]) % m_Sprites.Length;
            m_spriteTrigger[index].sprite = m_Sprites[m_MyKey[index]];
            // Only slots that have a main image update it.
            if (index < m_mainTrigger.Length)
            {
                m_mainTrigger[index].sprite = m_Sprites[m_MyKey[index]];
            }
            //中间位置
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
