/*
 * A swap puzzle lock: each trigger shows the sprite indexed by its key value. The first click
 * selects a trigger and the second swaps the two values and their sprites in both m_Triggers and
 * m_FullTriggers. The lock opens when m_MyKey equals m_Key. CloseInit snapshots the starting order
 * for LockReset, and LockOpen shows the solved sprites, moves the batten, and then runs the base
 * unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
	public class EXChanageLock : LockBase
	{	
		public int[] m_Key;
		public int[] m_MyKey;
		private int[] m_initKey;
		public Sprite[] m_spriste;
		public GameObject m_battenObject;
		public Image[] m_FullTriggers;
		/// <summary>
		/// -1 means no trigger is selected.
		/// </summary>
		private int chooseIndex = -1;
		protected override void OpenInit ()
		{ 		
			for (int i = 0; i < m_Triggers.Length; i++) {
				m_Triggers[i].sprite = m_spriste [m_Key [i]];
				m_FullTriggers[i].sprite = m_spriste [m_Key [i]];
			}
			base.OpenInit ();
			// Set after base.OpenInit so that the batten ends up at y 250 in the open state.
			m_battenObject.transform.localPosition = new Vector3 (m_battenObject.transform.localPosition.x,250 , 0);
		}

		protected override void CloseInit ()
		{ 
			chooseIndex = -1;
			for (int i = 0; i < m_Triggers.Length; i++) {
				m_Triggers[i].sprite = m_spriste [m_MyKey [i]];
				m_FullTriggers[i].sprite = m_spriste [m_MyKey [i]];
			}
			m_initKey = new int[m_MyKey.Length];
			// A copy is kept so that later swaps in m_MyKey leave the reset snapshot unchanged.
			m_MyKey.CopyTo (m_initKey, 0);
			base.CloseInit ();
		}

		public override void Btn_TriggerClick (int index)
		{ 	
			// Clicking the same trigger twice swaps it with itself, which changes nothing and only
			// clears the selection.
			if (chooseIndex == -1) {
				chooseIndex = index;
				m_Triggers[index].ShowColour(new Color (100/255f, 100/255f, 100/255f, 1));
			} else {
				// Example: with m_MyKey [2,0,1], selecting 0 and then 2 gives [1,0,2]. tempKey
				// keeps the first value before it is overwritten.
				int tempKey = m_MyKey[chooseIndex];
				m_Triggers[chooseIndex].sprite = m_spriste [m_MyKey [index]];
				m_Triggers[index].sprite = m_spriste [m_MyKey [chooseIndex]];
				m_Triggers[chooseIndex].ShowColour(Color.white);

				m_FullTriggers[chooseIndex].sprite = m_spriste [m_MyKey [index]];
				m_FullTriggers[index].sprite = m_spriste [m_MyKey [chooseIndex]];

				m_MyKey [chooseIndex] = m_MyKey [index];
				m_MyKey [index] = tempKey;
				chooseIndex = -1;
			}
			// This check also runs after a selecting click, but it can only pass when the values
			// already match.
			for (int i = 0; i < m_MyKey.Length; i++) {
				if(m_MyKey[i]!=m_Key[i])
				{
					return;
				}
			}
			LockOpen ();
		}

		#region 解锁结算

		public override void LockReset ()
		{
			// Clears the grey highlight so that no trigger stays marked after the reset.
			if(chooseIndex!=-1){m_Triggers[chooseIndex].ShowColour(Color.white);}
			chooseIndex = -1;
			if (m_initKey != null) {
				m_initKey.CopyTo (m_MyKey, 0);
			}
			for (int i = 0; i < m_Triggers.Length; i++) {
				m_Triggers[i].sprite = m_spriste [m_initKey [i]];
				m_FullTriggers[i].sprite = m_spriste [m_initKey [i]];
			}
		}
		public override void LockOpen ()
		{    
			if(chooseIndex!=-1){m_Triggers[chooseIndex].ShowColour(new Color (255, 255, 255, 255));}
			for (int i = 0; i < m_Triggers.Length; i++) {
				m_Triggers[i].sprite = m_spriste [m_Key [i]];
				m_FullTriggers[i].sprite = m_spriste [m_Key [i]];
			}
			// LockOver runs before the batten tween starts.
			LockOver ();
			Sequence seq = DOTween.Sequence ();
			seq.Append (m_battenObject.transform.DOLocalMoveY (250, 1));
			seq.AppendCallback (() => {
				// The base unlock runs only after the 1 s batten move has finished.
				base.LockOpen ();
			});
		}

		public override void Close ()
		{ 
			base.Close ();
		}

		#endregion
	}

}
