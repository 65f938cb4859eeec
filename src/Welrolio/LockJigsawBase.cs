/*
 * Runs a jigsaw lock fed from the bag. Btn_SetPart takes the selected item whose name starts with
 * m_PartName and places the part numbered by the rest of that name. ChargeCorrect opens the lock
 * once every part reports m_Complete. Awake runs Init when m_Init is false; Init fetches the bag
 * window and initialises each part.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Welrolio
{	
	public class LockJigsawBase : LockBase
	{
		public JigsawPart[] m_Parts;

		public string m_PartName;

		public bool m_NeedSetAll;

		protected Window_Bag m_Bag;

		private bool m_Init;

		private void Awake() 
		{
			if (m_Init)
			{
				return;
			}
			Init();
		}

		public override void Init(params string[] parameters)
		{
			m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
			for (int i = 0; i < m_Parts.Length; i++)
			{
				m_Parts[i].Init();
			}
			base.Init(parameters);
		}

		protected override void OpenInit()
		{
			base.OpenInit();
		}

		public void Btn_SetPart()
		{
			if (m_Bag.m_SelectedItem != null && m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith(m_PartName))
			{
				// The suffix is 1-based: with m_PartName "Piece", the item "Piece3" selects
				// m_Parts[2]. A suffix that is not a number makes int.Parse throw. The saved flag
				// combines "Set", this object's name and the part's name.
				int index = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Replace(m_PartName, string.Empty)) - 1;
				GameDataManager.SaveOperationData("Set" + gameObject.name + m_Parts[index].name);
				m_Bag.UseItem(true);
				m_Parts[index].m_Trigger.Show(true);
				m_Parts[index].m_trans.SetAsLastSibling();
			}
		}

		public void ChargeCorrect()
		{
			for (int i = 0; i < m_Parts.Length; i++)
			{
				if (!m_Parts[i].m_Complete)
				{
					return;
				}
			}
			LockOpen();
		}

		/// <summary>
		/// Every part is forced to its completed state before the shared opening runs.
		/// </summary>
		public override void LockOpen()
		{
			for (int i = 0; i < m_Parts.Length; i++)
			{
				m_Parts[i].SetComplete();
			}
			base.LockOpen();
		}
	}
}
