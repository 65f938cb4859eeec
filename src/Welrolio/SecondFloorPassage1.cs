/*
 * Second-floor passage scene that gates its overlook pop-ups and two exits on saved operation
 * flags. An overlook opens once the WatchChat10024 flag is set. Before that, a click shows a chat
 * or a top message depending on how far the blade and workshop key flags have progressed. Exits
 * are restricted only while AlAWorkshopStoveGetKey is unset.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Welrolio
{
    public class SecondFloorPassage1 : MissionBase
    {

        /// <summary>
        /// Indexed by the value passed to OnClickOverlookPop.
        /// </summary>
        public SecondFloorPassageOverlook[] m_overLock;

        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }
        public override void Open()
        {
            base.Open();
        }

        public void OnClickOverlookPop(int index)
        {
            if (GameDataManager.GetOpreationData("WatchChat10024"))
            {
                m_overLock[index].Btn_Open();
            }
            else
            {
                if (!GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
                {
                    Window_Chat.ChargeStartChatNoSave("10055");
                }
                else if (GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("WelrolioUseWorkshopKey"))
                {
                    Window_Chat.ChargeStartChatNoSave("10068");
                }
                else
                {
                    // Shown when both the blade and workshop key flags are set but the chat flag
                    // is not.
                    UIRoot.Instance.ShowTop("532");
                }
            }
        }

        public override void Btn_OnClickBack(string missionName)
        {

            // Once the stove key flag is set, every exit goes to the base handler. Before that,
            // MissionInlet needs the blade flag, SecondFloorPassage2 is blocked only between
            // getting the blade and using the workshop key, and any other exit name does nothing.
            if (!GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey"))
            {
                if (missionName.Equals("MissionInlet"))
                {
                    if (!GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
                    {
                        Window_Chat.ChargeStartChatNoSave("10055");
                    }
                    else
                    {
                        base.Btn_OnClickBack(missionName);
                    }
                }
                else if (missionName.Equals("SecondFloorPassage2"))
                {
                    if (GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("WelrolioUseWorkshopKey"))
                    {
                        Window_Chat.ChargeStartChatNoSave("10068");
                    }
                    else
                    {
                        base.Btn_OnClickBack(missionName);
                    }
                }
            }
            else
            {
                base.Btn_OnClickBack(missionName);
            }
        }
    }
}
