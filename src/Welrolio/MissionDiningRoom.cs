/*
 * Controls the dining-room scene, gating its exit, police officer, order window and pop-ups on
 * saved operation flags. Opening hides the police once the sewing-machine lock flag is set. It
 * also starts chat "10085", which adds the bad meal code item when it ends. The go-home chat is
 * clickable only between taking the stove key and using the workshop key in the room. That same
 * stage blocks the base-person and desk pop-ups with chat "10092".
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionDiningRoom : MissionBase
    {
        public Image m_policeImage;

        public BagPopBase m_orderPop;

        public BagPopBase m_basePersonPop;

        public BagPopBase m_deskop;

        public Image m_gohomeChat;
        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }
        public override void Open()
        {
            // Also stops the hidden police image from catching clicks.
            if (GameDataManager.GetOpreationData(OperationName.AlWorkshopSewingMachineLock))
            {
                m_policeImage.InVisiable();
                m_policeImage.raycastTarget = false;
            }
            Window_Chat.ChargeStartChat("10085", ()=> {

                m_Bag.GetItem(GameDataManager.GetItemInfo(ItemName.Welrolio_Canteen_MealcodeBad));

            });
            if (GameDataManager.GetOpreationData(OperationName.AlAWorkshopStoveGetKey) && !GameDataManager.GetOpreationData(OperationName.AlRoomUseWorkshopKey))
            {
                m_gohomeChat.raycastTarget = true;
            }
            else
            {
                m_gohomeChat.raycastTarget = false;
            }
            base.Open();
        }
        public override void Btn_OnClickBack(string missionName)
        {
            // Leaving for MissionInlet is checked in priority order. The stove key always allows
            // it. Otherwise, holding the paper strip blocks with "10039". Otherwise, an unfinished
            // sewing-machine lock blocks with "10058". Otherwise the exit is allowed.
            if (missionName.Equals("MissionInlet"))
            {
                if (GameDataManager.GetOpreationData(OperationName.AlAWorkshopStoveGetKey))
                {
                    base.Btn_OnClickBack(missionName);
                }
                else if (GameDataManager.GetOpreationData(OperationName.WelrolioCanteenGetPaperstrip))
                {
                    Window_Chat.ChargeStartChatNoSave("10039");
                }
                else if (!GameDataManager.GetOpreationData(OperationName.AlWorkshopSewingMachineLock))
                {
                    Window_Chat.ChargeStartChatNoSave("10058");
                }
                else
                {
                    base.Btn_OnClickBack(missionName);
                }
            }
            else
            {
                base.Btn_OnClickBack(missionName);
            }
        }
        public void OnClickPolice()
        {
            // The sound plays on every click, before the chat is chosen.
            SoundManager.Instance.PlayEffect(SoundName.touchPolice);
            // The chat is chosen by priority: paper strip first, then clinic glue, then the
            // default "10099".
            if (GameDataManager.GetOpreationData(OperationName.WelrolioCanteenGetPaperstrip))
            {
                Window_Chat.ChargeStartChatNoSave("10039");
            }else if (GameDataManager.GetOpreationData(OperationName.AlUseClinicGlue))
            {
                Window_Chat.ChargeStartChatNoSave("10071");
            }
            else
            {
                Window_Chat.ChargeStartChatNoSave("10099");
            }
        }
        public void OnClickOrderWindows()
        {
            // The order pop-up opens only after the clinic glue has been used; before that a hint
            // chat plays.
            if (GameDataManager.GetOpreationData(OperationName.AlUseClinicGlue))
            {
                m_orderPop.Btn_Open();
            }
            else
            {
                Window_Chat.ChargeStartChatNoSave("10047");
            }
        }
        public void OnClickBasePersonPop()
        {
            if (GameDataManager.GetOpreationData(OperationName.AlAWorkshopStoveGetKey) && !GameDataManager.GetOpreationData(OperationName.AlRoomUseWorkshopKey))
            {
                Window_Chat.ChargeStartChatNoSave("10092");
            }
            else
            {
                m_basePersonPop.Btn_Open();
            }
        }
        public void OnClickDeskop()
        {
            if (GameDataManager.GetOpreationData(OperationName.AlAWorkshopStoveGetKey) && !GameDataManager.GetOpreationData(OperationName.AlRoomUseWorkshopKey))
            {
                Window_Chat.ChargeStartChatNoSave("10092");
            }
            else
            {
                m_deskop.Btn_Open();
            }
        }
    }
}
