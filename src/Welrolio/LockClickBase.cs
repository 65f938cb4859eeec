/*
 * Runs a sequence lock: each trigger click appends its index as text to m_MyKey. Once m_MyKey is
 * as long as m_Key, a match calls LockOpen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{	
	public class LockClickBase : LockBase
	{
		public string m_Key;
		private string m_MyKey;

		public override void Btn_TriggerClick(int index)
		{
			SoundManager.Instance.PlayEffect(m_touchSoundName);
			m_MyKey += index;
			if (m_MyKey.Length >= m_Key.Length)
			{
				if (m_Key == m_MyKey)
				{
					LockOpen();
				}
				else
				{
					// A miss clears the entry, and every trigger stays unclickable through 4 yoyo
					// loops of 0.1 toward black before its raycast is restored.
					m_MyKey = string.Empty;
					for (int i = 0; i < m_Triggers.Length; i++)
					{
						m_Triggers[i].raycastTarget = false;
						int triggerIndex = i;
						m_Triggers[i].DOColor(Color.black, 0.1f).SetLoops(4,LoopType.Yoyo).OnComplete(delegate {
							m_Triggers[triggerIndex].raycastTarget = true;
						});
					}
				}
			}
		}
	}
}
