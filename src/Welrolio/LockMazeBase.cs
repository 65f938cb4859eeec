/*
 * Runs a grid maze in which a marker's cell index m_NowIndex, row-major and m_ColDount wide, moves
 * one cell per direction click where that cell's MazePointInfo allows. The position is saved as
 * mission data after each move, and the lock opens on reaching m_FinishIndex. With m_NeedToSet,
 * the marker must first be placed from the bag through m_SetTrigger, and that placement is
 * remembered by its own operation flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
	[System.Serializable]
	public class MazePointInfo
	{
		/// <summary>
		/// Indexed by direction: 0 moves up a row, 1 down, 2 left, 3 right.
		/// </summary>
		public bool[] m_CanMove = new bool[4];
	}
	
	public class LockMazeBase : LockBase
	{
		public Image m_ItemImage;

		RectTransform m_ItemTrans;
		public MazePointInfo[] m_MazeInfos;
		public int m_ColDount;
		public int m_FinishIndex;
		int m_NowIndex;

		public Vector2 m_RegionPos;
		public Vector2 m_OffsetDis;

		public bool m_NeedToSet;
		public Image m_SetTrigger;
		public string m_SetItemName;
		public string m_SetFloatingTextId;

		Window_Bag m_Bag;

		protected override void CloseInit()
		{
			if (m_NeedToSet)
			{
				// The placement flag is m_OpreationName + "SetItem"; once saved, the marker shows
				// directly and the set trigger stops taking clicks.
				if (GameDataManager.GetOpreationData(m_OpreationName + "SetItem"))
				{
					m_SetTrigger.raycastTarget = false;
					m_ItemImage.Visiable();
				}
				else
				{
					m_SetTrigger.GetComponent<Button>().onClick.AddListener(delegate () {
						Btn_SetItem();
					});
					m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
				}
			}
			// Resumes from the saved cell, defaulting to 0. With m_ColDount 5 and index 7, the
			// marker sits at row 1, column 2, giving (2*x, -y) + m_RegionPos.
			m_NowIndex = GameDataManager.GetMissionData(m_OpreationName + "Pos", 0);
			m_ItemTrans = m_ItemImage.rectTransform;
			int rowIndex = m_NowIndex / m_ColDount;
			int colIndex = m_NowIndex % m_ColDount;
			m_ItemTrans.anchoredPosition = new Vector2(colIndex * m_OffsetDis.x,-rowIndex * m_OffsetDis.y) + m_RegionPos;
			base.CloseInit();
		}

		protected override void OpenInit()
		{
			if (m_NeedToSet)
			{
				m_SetTrigger.raycastTarget = false;
			}
			int rowIndex = m_FinishIndex / m_ColDount;
			int colIndex = m_FinishIndex % m_ColDount;
			m_ItemImage.rectTransform.anchoredPosition = new Vector2(colIndex * m_OffsetDis.x, -rowIndex * m_OffsetDis.y) + m_RegionPos;
			m_ItemImage.Visiable();
			base.OpenInit();
		}

		public override void Btn_TriggerClick(int index)
		{
			SoundManager.Instance.PlayEffect(m_touchSoundName);
			int rowIndex = m_NowIndex / m_ColDount;
			int colIndex = m_NowIndex % m_ColDount;
			// Only m_CanMove limits a move, so directions leading off the grid must be false in
			// the data.
			if (!m_MazeInfos[m_NowIndex].m_CanMove[index])
			{
				return;
			}
			if (index == 0)
			{
				rowIndex--;
			}
			else if (index == 1)
			{
				rowIndex++;
			}
			else if (index == 2)
			{
				colIndex--;
			}
			else if (index == 3)
			{
				colIndex++;
			}
			m_NowIndex = rowIndex * m_ColDount + colIndex;
			// Finishing any running tween first makes quick clicks move from the previous target
			// rather than a mid-tween position.
			m_ItemTrans.DOComplete();
			m_ItemTrans.DOAnchorPos(new Vector2(colIndex * m_OffsetDis.x,-rowIndex * m_OffsetDis.y) + m_RegionPos,0.1f);
			GameDataManager.SaveMissionData(m_OpreationName + "Pos", m_NowIndex.ToString());
			if (m_NowIndex == m_FinishIndex)
			{
				LockOpen();
			}
		}

		public void Btn_SetItem()
		{
			// A wrong or missing selection shows the floating text when its id is set.
			if (m_Bag.IsSelect(m_SetItemName))
			{
				GameDataManager.SaveOperationData(m_OpreationName + "SetItem");
				m_Bag.UseItem(true);
				m_ItemImage.Show();
				m_SetTrigger.raycastTarget = false;
			}
			else
			{
				if (!string.IsNullOrEmpty(m_SetFloatingTextId))
				{
					UIRoot.Instance.ShowTop(m_SetFloatingTextId);
				}
			}
		}
	}
}
