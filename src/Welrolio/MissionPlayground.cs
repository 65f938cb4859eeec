/*
 * Opening the playground mission starts chat "10171" each time it opens.
 */
using UnityEngine;

namespace Welrolio{
	public class MissionPlayground : MissionBase
	{
		public override void Init (MissionName Name)
		{
			base.Init (Name);
		}

		public override void Open(){
			base.Open ();
			Window_Chat.ChargeStartChat ("10171", null, true);
		}
	}
}
