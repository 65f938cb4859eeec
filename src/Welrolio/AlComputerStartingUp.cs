/*
 * Keypad lock. Each button press appends its index to the entry shown in m_ContentText, up to
 * m_maxKey characters, and the lock opens as soon as the entry equals m_Key, ignoring case.
 * Btn_Delete removes the last character.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlComputerStartingUp : LockBase
    {
        public Text m_ContentText;
        public string m_CorrectKeys;
        public int m_maxKey = 7;

        [Header("正确的数字，字母")]
        public string m_Key = string.Empty;

        protected override void OpenInit()
        {
            // On open, the entry buffer is set to m_Key before the base opening logic runs.
            m_CorrectKeys = m_Key;
            base.OpenInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            // Once the entry reaches m_maxKey characters (7 by default), presses do nothing and
            // play no sound; only Btn_Delete shortens it.
            if (m_CorrectKeys.Length < m_maxKey)
            {
                m_CorrectKeys = m_CorrectKeys + index;
                SoundManager.Instance.PlayEffect(m_touchSoundName);
                m_ContentText.text = m_CorrectKeys;
                // Checked after every press, so no confirm button is needed.
                if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
                {
                    LockOpen();
                }

            }
        }
        public override void LockOpen()
        {

            base.LockOpen();

        }

        public void Btn_Delete()
        {
            // On an empty entry, nothing happens.
            if (m_CorrectKeys.Length >= 1)
            {
                m_CorrectKeys = m_CorrectKeys.Remove(m_CorrectKeys.Length - 1);
                m_ContentText.text = m_CorrectKeys;
            }
        }



    }
}
