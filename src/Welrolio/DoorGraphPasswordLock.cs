/*
 * Keypad lock: each trigger click appends its index digit to the entry shown in m_ContentText, up
 * to m_maxKey characters. The lock opens as soon as the entry equals m_Key, ignoring case; opening
 * closes this window and opens the brig room mission. Btn_Delete removes the last digit and
 * Btn_Clear empties the entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class DoorGraphPasswordLock : LockBase
    {
        public Text m_ContentText;

        /// <summary>
        /// Entry length cap; clicks beyond it neither add a digit nor play a sound.
        /// </summary>
        public int m_maxKey = 7;

        public string m_CorrectKeys;
        public string m_Key = string.Empty;

        protected override void OpenInit()
        {
            // The entry starts as the full code.
            m_CorrectKeys = m_Key;
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            if (m_CorrectKeys.Length < m_maxKey)
            {
                m_CorrectKeys += index.ToString();
                SoundManager.Instance.PlayEffect(m_touchSoundName);
                m_ContentText.text = m_CorrectKeys;
                // Checked after every added digit, so a key of 123 opens on the third press.
                if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
                {
                    LockOpen();
                }
            }
        }

        public override void LockOpen()
        {
            base.LockOpen();
            Close();
            MissionManager.Instance.OpenMission(MissionName.MissionBrigRoom);
        }

        public void Btn_Delete()
        {
            if (m_CorrectKeys.Length >= 1)
            {
                SoundManager.Instance.PlayEffect(m_touchSoundName);
                m_CorrectKeys = m_CorrectKeys.Remove(m_CorrectKeys.Length - 1);
                m_ContentText.text = m_CorrectKeys;
            }
        }
        public void Btn_Clear()
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            m_CorrectKeys = string.Empty;
            m_ContentText.text = m_CorrectKeys;
        }
    }
}
