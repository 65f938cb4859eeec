/*
 * Shows a failure scene with a skip action. Skipping goes back to MissionInlet through the base
 * back handler, then adds the warden key strings item to the bag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionFail1 : MissionBase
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
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo(ItemName.Welrolio_Warden_Keystrings));
        }
    }
}
