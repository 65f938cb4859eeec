/*
 * Opens the monitor room and starts chat 10170 after the base open on every Open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionMonitoRoom : MissionBase
    {
        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }

        public override void Open()
        {
            base.Open();
            Window_Chat.ChargeStartChat("10170", null, true);
        }
    }
}
