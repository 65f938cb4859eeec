/*
 * Opens the poster popup. Once all four woodchip pickup flags are saved, it shows top message
 * "535" instead.
 */
using UnityEngine;

namespace Welrolio{
	public class AlRoomPoster : BagPopBase {
		public override void Btn_Open(){
			if (GameDataManager.GetOpreationData ("AlPrisonroomGetWoodchipround")
			   && GameDataManager.GetOpreationData ("AlPrisonroomGetWoodchipSquare")
			   && GameDataManager.GetOpreationData ("AlPrisonroomGetWoodchiptriangle")
			   && GameDataManager.GetOpreationData ("AlPrisonroomGetWoodchipStars")) {
				UIRoot.Instance.ShowTop("535");
			} else {
				base.Btn_Open ();
			}
		}
	}
}
