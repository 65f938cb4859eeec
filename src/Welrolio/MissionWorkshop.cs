/*
 * Workshop scene that blocks leaving for the dining room until three saved operation flags are
 * set, showing a different chat for the first unmet step in a fixed order. Other exits go straight
 * to the base handler. Open stops m_gohomeChat from taking clicks once the workshop key flag is
 * set, and OpenStovePop opens the stove pop-up together with a chat.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionWorkshop : MissionBase
    {

        public Image m_clothImage;

        public BagPopBase m_stovePop;

        public Image m_gohomeChat;

        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }

        public override void Open()
        {
            base.Open();
            // With raycastTarget off, the image no longer catches clicks.
            if(GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
            {
                m_gohomeChat.raycastTarget = false;
            }
        }

        public override void Btn_OnClickBack(string missionName)
        {
            // The flags are checked in order, so only the chat for the earliest missing flag
            // appears. These chats are started without saving.
            if (missionName.Equals("MissionDiningRoom"))
            {
                if (!GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
                {
                    Window_Chat.ChargeStartChatNoSave("10021");
                }
                else if (!GameDataManager.GetOpreationData("AlWorkshopGetFiguline"))
                {
                    Window_Chat.ChargeStartChatNoSave("10072");
                }
                else if (!GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey"))
                {
                    Window_Chat.ChargeStartChatNoSave("10073");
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

        public void OpenStovePop()
        {
            // Opens the pop-up before starting the chat.
            m_stovePop.Btn_Open();
            Window_Chat.ChargeStartChat("10087");
        }

    }
}
