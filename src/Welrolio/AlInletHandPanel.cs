/*
 * Plays a short hand-washing scene when the panel opens, then moves the game on to the room
 * mission. The common and bag windows are hidden during the hand and soap animation. When it ends,
 * the towel, toothbrush and toilet soap leave the bag, the key soap is added, progress is saved
 * and the windows are shown again. Closing the panel and opening MissionRoom waits until chat
 * "10008" finishes.
 */
using DG.Tweening;
using UnityEngine;

namespace Welrolio
{
    public class AlInletHandPanel : MissionPanelBase
    {
        public UnityEngine.UI.Image m_handImage;
        public UnityEngine.UI.Image m_soapImage;

        public override void Open()
        {
            base.Open();
            StartAnimation();
        }
        private void StartAnimation()
        {
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive(false);
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive(false);
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Sequence seq = DOTween.Sequence();
            seq.Append(m_handImage.Show());
            seq.AppendInterval(0.5f);
            seq.Append(m_handImage.Hide());
            seq.Append(m_soapImage.Show());
            seq.AppendCallback(()=> {
                // This chat callback fires later, while the item swap and window restore below
                // happen straight away.
                Window_Chat.ChargeStartChat("10008", () =>
                {
                    Close();
                    MissionManager.Instance.OpenMission(MissionName.MissionRoom);
                });
                SaveOperation();
                GameDataManager.LastMission = (int)MissionName.MissionRoom;
                bag.DeleteItem(ItemName.Welrolio_Inlet_Towel);
                bag.DeleteItem(ItemName.Welrolio_Inlet_Toothbrush);
                bag.DeleteItem(ItemName.Welrolio_Inlet_ToiletSoap);
                bag.GetItem(GameDataManager.GetItemInfo(ItemName.Welrolio_Inlet_ToiletKeySoap));
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive(true);
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive(true);
            });
            
        }
    }
}
