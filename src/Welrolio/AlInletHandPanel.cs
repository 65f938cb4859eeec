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
            StartAinmation();
        }
        private void StartAinmation()
        {
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive(false);
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive(false);
            Window_Bag m_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Sequence m_OpenSequence = DOTween.Sequence();
            m_OpenSequence.Append(m_handImage.Show());
            m_OpenSequence.AppendInterval(0.5f);
            m_OpenSequence.Append(m_handImage.Hide());
            m_OpenSequence.Append(m_soapImage.Show());
            m_OpenSequence.AppendCallback(()=> {
                Window_Chat.ChargeStartChat("10008", () =>
                {
                    Close();
                    MissionManager.Instance.OpenMission(MissionName.MissionRoom);
                });
                SaveOperation();
                GameDataManager.LastMission = 1;
                m_bag.DeleteItem(ItemName.Welrolio_Inlet_Towel);
                m_bag.DeleteItem(ItemName.Welrolio_Inlet_Toothbrush);
                m_bag.DeleteItem(ItemName.Welrolio_Inlet_ToiletSoap);
                m_bag.GetItem(GameDataManager.GetItemInfo(ItemName.Welrolio_Inlet_ToiletKeySoap));
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive(true);
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive(true);
            });
            
        }
    }
}
