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
				int rowIndex = pieceIndex % (m_ColCount - 1) + 1;
				int colIndex = pieceIndex / (m_ColCount - 1);
				m_MoveTrans[pieceIndex].anchoredPosition = new Vector2(rowIndex * m_Distance.x,-colIndex * m_Distance.y) + m_RegionPos;
				pieceIndex++;
			}
		}

		protected override void CloseInit()
		{
			base.CloseInit();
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
			if(m_MyKey[index] == 0 || m_MyKey[index] == -1)
			{
				return;
			}
			int colIndex = index / m_ColCount;
			int rowIndex = index % m_ColCount;
			int nextKey = -1;
			if(rowIndex == 0)
			{
				if(m_MyKey[index + 1] == 0)
				{
					nextKey = index + 1;
				}
				else
				{
					int temp = index + m_ColCount;
					int temp1 = index - m_ColCount;
					if(temp < m_MyKey.Length)
					{
						if(m_MyKey[temp] == 0)
						{
							nextKey = temp;
						}
						else if(m_MyKey[temp + 1] == 0)
						{
							nextKey = temp + 1;
						}
					}
					if(temp1 >= 0)
					{
						if(m_MyKey[temp1] == 0)
						{
							nextKey = temp1;
						}
						else if(m_MyKey[temp1 + 1] == 0)
						{
							nextKey = temp1 + 1;
						}
					}
				}
			}
			else if(rowIndex == m_ColCount - 1)
			{
				if(m_MyKey[index - 1] == 0)
				{
					nextKey = index - 1;
				}
				else
				{
					int temp = index + m_ColCount;
					int temp1 = index - m_ColCount;
					if(temp < m_MyKey.Length)
					{
						if(m_MyKey[temp] == 0)
						{
							nextKey = temp;
						}
						else if(m_MyKey[temp - 1] == 0)
						{
							nextKey = temp - 1;
						}
					}
					if(temp1 >= 0)
					{
						if(m_MyKey[temp1] == 0)
						{
							nextKey = temp1;
						}
						else if(m_MyKey[temp1 - 1] == 0)
						{
							nextKey = temp1 - 1;
						}
					}
				}
			}
			else
			{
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
					int temp = index + m_ColCount;
					int temp1 = index - m_ColCount;
					if(temp < m_MyKey.Length)
					{
						if(m_MyKey[temp] == 0)
						{
							nextKey = temp;
						}
						else if(m_MyKey[temp - 1] == 0)
						{
							nextKey = temp - 1;
						}
						else if(m_MyKey[temp + 1] == 0)
						{
							nextKey = temp + 1;
						}
					}
					if(temp1 >= 0)
					{
						if(m_MyKey[temp1] == 0)
						{
							nextKey = temp1;
						}
						else if(m_MyKey[temp1 - 1] == 0)
						{
							nextKey = temp1 - 1;
						}
						else if(m_MyKey[temp1 + 1] == 0)
						{
							nextKey = temp1 + 1;
						}
					}
				}
			}

			if(nextKey == -1)
			{
				return;
			}
			colIndex = nextKey / m_ColCount;
			rowIndex = nextKey % m_ColCount;
			m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(new Vector2(rowIndex * m_Distance.x,-colIndex * m_Distance.y) + m_RegionPos,0.1f);
			m_MyKey[nextKey] = m_MyKey[index];
			m_MyKey[index] = 0;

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
			int pieceIndex = 0;
			for(int i = 0; i < m_Key.Length;i++)
			{
				if(m_Key[i] == -1 || m_Key[i] == 0)
				{
					continue;
				}
				int rowIndex = pieceIndex % (m_ColCount - 1) + 1;
				int colIndex = pieceIndex / (m_ColCount - 1);
				m_MoveTrans[pieceIndex].anchoredPosition = new Vector2(rowIndex * m_Distance.x,-colIndex * m_Distance.y) + m_RegionPos;
				pieceIndex++;
			}
			base.LockOpen();
		}

		public override void LockReset()
		{
			int pieceIndex = 0;
			for(int i = 0; i < m_initKey.Length;i++)
			{
				m_MyKey[i] = m_initKey[i];
				if(m_initKey[i] == -1 || m_initKey[i] == 0)
				{
					continue;
				}
				int rowIndex = pieceIndex % (m_ColCount - 1) + 1;
				int colIndex = pieceIndex / (m_ColCount - 1);
				Debug.Log("i " + i + "rowIndex" + rowIndex + "colIndex" + colIndex + "m_initKey[i]" + m_initKey[i]);
				m_MoveTrans[m_initKey[i] - 1].anchoredPosition = new Vector2(rowIndex * m_Distance.x,-colIndex * m_Distance.y) + m_RegionPos;
				pieceIndex++;
			}
		}
	}
}
