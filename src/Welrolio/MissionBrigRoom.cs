/*
 * Mission whose Open runs the base open and then starts chat 10029, passing a null callback and
 * true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Welrolio
{
    public class MissionBrigRoom : MissionBase
    {
        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }

        public override void Open()
        {
            base.Open();
            Window_Chat.ChargeStartChat("10029", null,true);
        }
    }
}
