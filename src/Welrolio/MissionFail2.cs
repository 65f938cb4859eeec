/*
 * Shows a failure scene whose skip action only goes back to MissionInlet through the base back
 * handler, with no item given.
 */
using DG.Tweening;

using UnityEngine;
namespace Welrolio
{
    public class MissionFail2 : MissionBase
    {
        public override void Init(MissionName Name)
        {
            base.Init(Name);

        }
        public override void Open()
        {
            base.Open();
        }
        public void OnClickSkip()
        {
            Btn_OnClickBack("MissionInlet");
        }
    }
}
