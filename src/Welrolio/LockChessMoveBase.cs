/*
 * Runs a sliding-piece puzzle on a grid m_ColCount wide, stored row-major in m_MyKey. In the grid,
 * 0 is an empty cell, -1 is a cell nothing moves into, and a value n is the piece drawn by
 * m_MoveTrans[n-1]. Clicking a piece moves it into an empty neighbouring cell, and the lock opens
 * when m_MyKey equals m_Key in every cell. CloseInit snapshots the starting grid into m_initKey so
 * LockReset can restore it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{	
	public class LockChessMoveBase : LockBase
	{
		public RectTransform[] m_MoveTrans;
		public int m_ColCount;
		public Vector2 m_RegionPos;
		public Vector2 m_Distance;
		/// <summary>
		/// 对应的Key
		/// </summary>
		public int[] m_Key;
		/// <summary>
		/// 我的Key
		/// </summary>
		public int[] m_MyKey;
		public int[] m_initKey;

		protected override void OpenInit()
		{
			base.OpenInit();

			int pieceIndex = 0;
			for(int i = 0; i < m_Key.Length;i++)
			{
				if(m_Key[i] == -1 || m_Key[i] == 0)
				{
					continue;
				}
				// Pieces are laid out by running count, not by their cell: piece k goes to column
				// k % (m_ColCount-1) + 1 and row k / (m_ColCount-1), so column 0 is skipped. With
				// m_ColCount 4, k=0 gives (1,0), k=2 gives (3,0) and k=3 gives (1,1). m_ColCount
				// must be at least 2.
				int colIndex = pieceIndex % (m_ColCount - 1) + 1;
				int rowIndex = pieceIndex / (m_ColCount - 1);
				m_MoveTrans[pieceIndex].anchoredPosition = new Vector2(colIndex * m_Distance.x,-rowIndex * m_Distance.y) + m_RegionPos;
				pieceIndex++;
			}
		}

		protected override void CloseInit()
		{
			base.CloseInit();
			// Copies the grid as set in the inspector before any move, so every later LockReset
			// returns to this layout; LockReset then places the pieces.
			m_initKey = new int[m_MyKey.Length];
			for(int i = 0;i < m_MyKey.Length;i++)
			{
				m_initKey[i] = m_MyKey[i];
			}
			LockReset();
		}

		public override void Btn_TriggerClick(int index)
		{
			SoundManager.Instance.PlayEffect(m_touchSoundName);
			// Clicks on empty or -1 cells do nothing.
			if(m_MyKey[index] == 0 || m_MyKey[index] == -1)
			{
				return;
			}
			int rowIndex = index / m_ColCount;
			int colIndex = index % m_ColCount;
			int nextKey = -1;
			// For the left column, the right neighbour is tried first. Otherwise the cell below
			// and then below-right is tried, then the cell above and then above-right. The two
			// blocks both run, so a hit above replaces a hit below.
			if(colIndex == 0)
			{
				if(m_MyKey[index + 1] == 0)
				{
					nextKey = index + 1;
				}
				else
				{
					int belowIndex = index + m_ColCount;
					int aboveIndex = index - m_ColCount;
					if(belowIndex < m_MyKey.Length)
					{
						if(m_MyKey[belowIndex] == 0)
						{
							nextKey = belowIndex;
						}
						else if(m_MyKey[belowIndex + 1] == 0)
						{
							nextKey = belowIndex + 1;
						}
					}
					if(aboveIndex >= 0)
					{
						if(m_MyKey[aboveIndex] == 0)
						{
							nextKey = aboveIndex;
						}
						else if(m_MyKey[aboveIndex + 1] == 0)
						{
							nextKey = aboveIndex + 1;
						}
					}
				}
			}
			else if(colIndex == m_ColCount - 1)
			{
				if(m_MyKey[index - 1] == 0)
				{
					nextKey = index - 1;
				}
				else
				{
					int belowIndex = index + m_ColCount;
					int aboveIndex = index - m_ColCount;
					if(belowIndex < m_MyKey.Length)
					{
						if(m_MyKey[belowIndex] == 0)
						{
							nextKey = belowIndex;
						}
						else if(m_MyKey[belowIndex - 1] == 0)
						{
							nextKey = belowIndex - 1;
						}
					}
					if(aboveIndex >= 0)
					{
						if(m_MyKey[aboveIndex] == 0)
						{
							nextKey = aboveIndex;
						}
						else if(m_MyKey[aboveIndex - 1] == 0)
						{
							nextKey = aboveIndex - 1;
						}
					}
				}
			}
			else
			{
				// For a middle cell, right is tried before left. For m_ColCount 3 and index 4, the
				// order is 5, 3, then 7, 6, 8, then 1, 0, 2, with any hit above overriding one
				// below.
				if(m_MyKey[index + 1] == 0)
				{
					nextKey = index + 1;
				}
				else if(m_MyKey[index - 1] == 0)
				{
					nextKey = index - 1;
				}
				else
				{
					int belowIndex = index + m_ColCount;
					int aboveIndex = index - m_ColCount;
					if(belowIndex < m_MyKey.Length)
					{
						if(m_MyKey[belowIndex] == 0)
						{
							nextKey = belowIndex;
						}
						else if(m_MyKey[belowIndex - 1] == 0)
						{
							nextKey = belowIndex - 1;
						}
						else if(m_MyKey[belowIndex + 1] == 0)
						{
							nextKey = belowIndex + 1;
						}
					}
					if(aboveIndex >= 0)
					{
						if(m_MyKey[aboveIndex] == 0)
						{
							nextKey = aboveIndex;
						}
						else if(m_MyKey[aboveIndex - 1] == 0)
						{
							nextKey = aboveIndex - 1;
						}
						else if(m_MyKey[aboveIndex + 1] == 0)
						{
							nextKey = aboveIndex + 1;
						}
					}
				}
			}

			if(nextKey == -1)
			{
				return;
			}
			// The tween target uses the destination cell's own column and row. For m_ColCount 3
			// and nextKey 5, that is row 1, column 2, giving (2*dx, -dy) + m_RegionPos.
			rowIndex = nextKey / m_ColCount;
			colIndex = nextKey % m_ColCount;
			m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(new Vector2(colIndex * m_Distance.x,-rowIndex * m_Distance.y) + m_RegionPos,0.1f);
			// The grid is updated right after the tween starts, so the solved check below sees the
			// new layout.
			m_MyKey[nextKey] = m_MyKey[index];
			m_MyKey[index] = 0;

			// Every cell must match, including 0 and -1 cells.
			for (int i = 0; i < m_MyKey.Length; i++)
			{
				if (m_MyKey[i] != m_Key[i])
				{
					return;
				}
			}
			LockOpen();
		}

		public override void LockOpen()
		{
			// Pieces are snapped to the count-based layout OpenInit uses before the base opening
			// runs.
			int pieceIndex = 0;
			for(int i = 0; i < m_Key.Length;i++)
			{
				if(m_Key[i] == -1 || m_Key[i] == 0)
				{
					continue;
				}
				int colIndex = pieceIndex % (m_ColCount - 1) + 1;
				int rowIndex = pieceIndex / (m_ColCount - 1);
				m_MoveTrans[pieceIndex].anchoredPosition = new Vector2(colIndex * m_Distance.x,-rowIndex * m_Distance.y) + m_RegionPos;
				pieceIndex++;
			}
			base.LockOpen();
		}

		public override void LockReset()
		{
			// Restores each cell from m_initKey and puts piece m_initKey[i] at the next
			// count-based slot; m_initKey must already be filled by CloseInit.
			int pieceIndex = 0;
			for(int i = 0; i < m_initKey.Length;i++)
			{
				m_MyKey[i] = m_initKey[i];
				if(m_initKey[i] == -1 || m_initKey[i] == 0)
				{
					continue;
				}
				int colIndex = pieceIndex % (m_ColCount - 1) + 1;
				int rowIndex = pieceIndex / (m_ColCount - 1);
				Debug.Log("i " + i + "colIndex" + colIndex + "rowIndex" + rowIndex + "m_initKey[i]" + m_initKey[i]);
				m_MoveTrans[m_initKey[i] - 1].anchoredPosition = new Vector2(colIndex * m_Distance.x,-rowIndex * m_Distance.y) + m_RegionPos;
				pieceIndex++;
			}
		}
	}
}
