/*
 * Runs a rocker lock: AddMyKey appends each key the rocker reports to m_MyKey. Once it is as long
 * as m_Key, a match opens the lock and clears the tween's completion callback. A miss clears the
 * entry and resets the rocker when that tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{	
	public class LockRockerBase : LockBase
	{
		public RockerPart m_Rocker;

		public string m_Key;
		private string m_MyKey;

		protected override void OpenInit()
		{
			base.OpenInit();
			m_Rocker.Init();
			m_Rocker.m_Trigger.raycastTarget = false;
		}

		protected override void CloseInit()
		{
			base.CloseInit();
			m_Rocker.Init();
		}

		public void AddMyKey(int Key,Tweener Tweener)
		{
			m_MyKey += Key;
			if (m_MyKey.Length >= m_Key.Length)
			{
				if (m_MyKey == m_Key)
				{
					LockOpen();
					Tweener.OnComplete(null);
				}
				else
				{
					m_MyKey = string.Empty;
					Tweener.OnComplete(() => {
						m_Rocker.ResetRocker();
					});
				}
			}
		}
	}
}
