/*
 * Runs a word lock: the string overload of Btn_TriggerClick appends letters to m_CorrectKeys, up
 * to m_maxKey characters, and mirrors them into m_ContentText. A case-insensitive match with m_Key
 * opens the lock. Btn_Delete removes the last character and Btn_Clear empties the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Welrolio
{	
	public class LockEnglishWordBase : LockBase
	{
		public Text m_ContentText;
		public string m_Key = string.Empty;
		public string m_CorrectKeys;
		public int m_maxKey = 4;

		protected override void OpenInit()
		{
			// In the solved state the text field shows the answer itself.
			m_CorrectKeys = m_Key;
			m_ContentText.text = m_CorrectKeys;
			base.OpenInit();
		}

		public virtual void Btn_TriggerClick(string key)
		{
			if (m_CorrectKeys.Length < m_maxKey)
			{
				m_CorrectKeys += key;
				m_ContentText.text = m_CorrectKeys;
				if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
				{
					LockOpen();
				}
			}
		}
		public void Btn_Delete()
		{
			if (m_CorrectKeys.Length >= 1)
			{
				m_CorrectKeys = m_CorrectKeys.Remove(m_CorrectKeys.Length - 1);
				m_ContentText.text = m_CorrectKeys;
			}
		}
		public void Btn_Clear()
		{
			m_ContentText.text = m_CorrectKeys = string.Empty;
		}
	}
}
