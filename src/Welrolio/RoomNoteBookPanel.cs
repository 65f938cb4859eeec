/*
 * A notebook popup with several page panels. The arrows move between panels, and UpdatePage
 * toggles the arrows, passes the page index to the card (which can snap only on index 3), and
 * saves "AlRoomPage8" when page 3 is reached. Using the paper item reveals the card. Without the
 * paper, one of three chats is picked at random.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio {
	public class RoomNoteBookPanel : BagPopBase {
		public AlRoomCardMove m_card;
		public GameObject[] m_pagePanel;
		private int m_pageIndex = 0;
		public Image m_upPage;
		public Image m_nextPage;
		public Image m_notItemTip;
		public override void Open ()
		{
			base.Open ();
			// m_pageIndex is not reset here, so the notebook reopens on the last viewed page.
			UpdatePage ();
			if (GameDataManager.GetOpreationData ("AlRoomUseCardPaper")) {
				m_notItemTip.raycastTarget = false;
				m_card.gameObject.SetActive (true);
			}
		}
		private void HideAllPagePanels(){
			for (int i = 0; i < m_pagePanel.Length; i++) {
				m_pagePanel [i].SetActive (false);
			}
		}
		public void OnClickUpPage(){
			if (m_pageIndex > 0) {
				HideAllPagePanels ();
				m_pageIndex--;
				m_pagePanel [m_pageIndex].SetActive (true);
				UpdatePage ();
			}
		}

		public void OnClickNextPage(){
			if (m_pageIndex < m_pagePanel.Length -1 ) {
				HideAllPagePanels ();
				m_pageIndex++;
				m_pagePanel [m_pageIndex].SetActive (true);
				UpdatePage ();
			}
		}

		public void UpdatePage(){
			// Both arrows are enabled first. Index 0 then hides the back arrow, and the last index
			// hides the next arrow.
			m_upPage.SetActive (true);
			m_nextPage.SetActive (true);
			if (m_pageIndex == 0) {
				m_upPage.SetActive (false);
			} else if ( m_pageIndex == m_pagePanel.Length -1) {
				m_nextPage.SetActive (false);
			}
			m_card.page = m_pageIndex;
			// Index 3 is the fourth panel, the same page that AlRoomCardMove requires for
			// snapping.
			if (m_pageIndex == 3) {
				GameDataManager.SaveOperationData ("AlRoomPage8");
			}
		}

		public void OnClickStar(){
			Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag> (WindowName.Window_Bag);
			// The notebook item is removed, then the star click is forwarded to the current
			// mission, which must be a MissionRoom for the cast to succeed.
			bag.DeleteItem ("Welrolio_Prisonroom_notebook");
			((MissionRoom)MissionManager.Instance.m_MissionNow).OnClickStar ();
		}

		public void OnClickNotItemTip(){
			Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag> (WindowName.Window_Bag);
			if (bag.IsSelect ("Welrolio_Prisonroom_paper")) {
				bag.DeleteItem ("Welrolio_Prisonroom_paper");
				GameDataManager.SaveOperationData ("AlRoomUseCardPaper");
				m_notItemTip.raycastTarget = false;
				m_card.gameObject.SetActive (true);
			} else {
				// Random.Range with ints excludes the maximum, so index is 0, 1 or 2.
				int index = Random.Range (0, 3);
				string[] chatIds = new string[] { "10078", "10079", "10080" };
				Window_Chat.ChargeStartChatNoSave (chatIds [index]);
			}
		}
	}

}
