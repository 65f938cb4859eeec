/*
 * Runs a stacking puzzle in which each LockHaoiTowerInfo is a column with a layout parent, a
 * target order m_Key of m_Parts indices, and a live list m_MyKey of the parts it holds. CloseInit
 * computes each column's drop box in world space. ChargeMove takes a part's current position,
 * finds the column box containing it, moves the part there and updates which top parts are
 * clickable. It then runs ChargeCorrect, which compares every column with its target. OpenInit
 * instead parents each part straight into its target column.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
	[System.Serializable]
	public class LockHaoiTowerInfo
	{
		public RectTransform m_VerticalLayout;
		public int[] m_Key;
		public List<HanoiTowerPart> m_MyKey;
		/// <summary>
		/// World-space drop box corners, filled in CloseInit.
		/// </summary>
		internal Vector2 m_MaxPos;
		internal Vector2 m_MinPos;
	}
	
	public class LockHanoiTowerBase : LockBase
	{
		public LockHaoiTowerInfo[] m_Infos;
		public HanoiTowerPart[] m_Parts;

		RectTransform m_Trans;

		protected override void OpenInit()
		{
			for (int i = 0; i < m_Parts.Length; i++)
			{
				m_Parts[i].Init();
				m_Parts[i].m_Trigger.raycastTarget = false;
			}
			for (int i = 0; i < m_Infos.Length; i++)
			{
				LockHaoiTowerInfo info = m_Infos[i];
				for (int j = 0; j < info.m_Key.Length; j++)
				{
					// Each m_Key entry is an index into m_Parts.
					m_Parts[info.m_Key[j]].m_trans.SetParent(info.m_VerticalLayout);
				}
			}
			base.OpenInit();
		}
		
		protected override void CloseInit()
		{
			m_Trans = GetComponent<RectTransform>();
			Vector2 scale = UIRoot.Instance.transform.localScale;
			for (int i = 0; i < m_Infos.Length; i++)
			{
				Vector2 pos = m_Infos[i].m_VerticalLayout.position;
				Vector2 size = m_Infos[i].m_VerticalLayout.sizeDelta;
				// The box half-width is half the layout width and the half-height is 0.75 of its
				// height, both scaled by UIRoot's scale because position is world space while
				// sizeDelta is local. For example, width 200 at scale 0.5 gives a half-width of
				// 50.
				Vector2 offset = new Vector2(size.x * scale.x * 0.5f,m_Infos[i].m_VerticalLayout.sizeDelta.y * scale.y * 0.75f);

				m_Infos[i].m_MinPos = pos - offset;
				m_Infos[i].m_MaxPos = pos + offset;

				for (int j = 0; j < m_Infos[i].m_MyKey.Count; j++)
				{
					m_Infos[i].m_MyKey[j].Init();
				}
			}
			base.CloseInit();
		}

		public override void LockOpen()
		{
			for (int i = 0; i < m_Parts.Length; i++)
			{
				m_Parts[i].m_Trigger.raycastTarget = false;
			}
			base.LockOpen();
		}

		public void ChargeMove(HanoiTowerPart Item)
		{
			Vector2 itemPos = Item.m_trans.position;

			int resultIndex = -1;
			// Relies on m_Infos being ordered left to right: being left of a box ends the search,
			// and when boxes overlap the last matching one wins.
			for (int i = 0; i < m_Infos.Length; i++)
			{
				if (itemPos.x < m_Infos[i].m_MinPos.x)
				{
					break;
				}
				else if (itemPos.x > m_Infos[i].m_MaxPos.x)
				{
					continue;
				}
				else
				{
					resultIndex = i;
				}
			}
			if (resultIndex == -1)
			{
				return;
			}
			if (itemPos.y < m_Infos[resultIndex].m_MinPos.y || itemPos.y > m_Infos[resultIndex].m_MaxPos.y)
			{
				return;
			}
			// The part leaves the column recorded in m_ColIndex, and that column's new last part
			// becomes clickable again.
			int lastCol = Item.m_ColIndex;
			m_Infos[lastCol].m_MyKey.Remove(Item);
			if (m_Infos[lastCol].m_MyKey.Count > 0)
			{
				m_Infos[lastCol].m_MyKey[m_Infos[lastCol].m_MyKey.Count - 1].m_Trigger.raycastTarget = true;
			}
			m_Infos[resultIndex].m_MyKey.Add(Item);
			Item.m_ColIndex = resultIndex;
			Item.m_trans.SetParent(m_Infos[resultIndex].m_VerticalLayout);
			// The newest part is the first child in the layout but the last entry in m_MyKey; the
			// previous top, at Count-2, stops taking clicks, so only the newest part in a column
			// is clickable.
			Item.m_trans.SetAsFirstSibling();
			if (m_Infos[resultIndex].m_MyKey.Count >= 2)
			{
				m_Infos[resultIndex].m_MyKey[m_Infos[resultIndex].m_MyKey.Count - 2].m_Trigger.raycastTarget = false;
			}
			ChargeCorrect();
		}

		public void ChargeCorrect()
		{
			for (int i = 0; i < m_Infos.Length; i++)
			{
				// Solved only when every column has its target count and m_MyKey[j].m_Key equals
				// m_Key[j] at each position.
				if (m_Infos[i].m_Key.Length != m_Infos[i].m_MyKey.Count)
				{
					return;
				}
				for (int j = 0; j < m_Infos[i].m_Key.Length; j++)
				{
					if (m_Infos[i].m_Key[j] != m_Infos[i].m_MyKey[j].m_Key)
					{
						return;
					}
				}
			}
			LockOpen();
		}
	}
}
