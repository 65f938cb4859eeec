/*
 * Opens the upper popup. Once "RoomNoteBookPanelStar" is saved, it shows top message "535"
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio {
	public class RoomUpperPanel : BagPopBase {

		public override void Btn_Open(){
			if (GameDataManager.GetOpreationData ("RoomNoteBookPanelStar")) {
				UIRoot.Instance.ShowTop ("535");
			}else{
				base.Btn_Open ();
			}
		}
	}

}
