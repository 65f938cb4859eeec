/*
 * Runs a slider lock: trigger i counts m_MyKey[i] through 0 to m_MaxKey-1 and moves m_MoveTrans[i]
 * to its start position plus that count times m_Distance. The lock opens when every count equals
 * m_Key. CloseInit records the start positions; OpenInit shifts pieces straight to their m_Key
 * offsets.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{	
	public class LockMoveBase : LockBase
	{
		public RectTransform[] m_MoveTrans;

		public int m_MaxKey;

		public int[] m_Key;
		protected Vector2[] m_RegionPos;
		public Vector2 m_Distance;
		protected int[] m_MyKey;
		public bool isInit;

		public override void Btn_Open()
		{
			base.Btn_Open();
		}

		protected override void OpenInit()
		{   
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_Triggers[i].raycastTarget = false;
				Vector2 distance = (m_Key[i] * m_Distance);
				// Offsets from the scene position, since m_RegionPos is only filled in CloseInit.
				m_MoveTrans[i].anchoredPosition += distance;
			}
			base.OpenInit();
		}

		protected override void CloseInit()
		{
			m_MyKey = new int[m_Key.Length];
			m_RegionPos = new Vector2[m_Triggers.Length];
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
			}
			base.CloseInit();
		}

		public override void Btn_TriggerClick(int index)
		{
			SoundManager.Instance.PlayEffect(m_touchSoundName);
			// Wraps around: with m_MaxKey 3, clicks give 1, 2, 0, 1.
			m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
			Vector2 distance = (m_MyKey[index] * m_Distance);
			m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + distance, 0.1f);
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
