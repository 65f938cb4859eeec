/*
 * Controls the clinic scene. On open it restores the door, the doctor and the clickable areas from
 * saved operation flags, and hands out the thermometer while it is still needed. The doctor click
 * grades the temperature saved by AlClinicVacuumCup. A good reading opens the glass door and
 * cabinet and stands the doctor up. Other handlers open the microscope lock, guard the exit to the
 * second-floor passage with a one-time chat, and react to the collected human-model parts.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionClinic : MissionBase
    {
        public Image m_openGlassDoor;
        public Image m_closeGlassDoor;

        public Image m_sitDoctorImage;
        public Image m_standDoctorImage;
        public Image m_openCabinet;
        public Image m_openReagent;

        public Image m_upGlassDoorChat;
        public Image m_doctorChat;
        public Image m_reagentChat;

        public AlClinicMicroscopeLock m_microscopeLock;
        public override void Init(MissionName Name)
        {
            base.Init(Name);
 
        }
        public override void Open()
        {
            Window_Chat.ChargeStartChat("10011");
            // Off by default; only the restored states below turn it back on.
            m_reagentChat.raycastTarget = false;

            // The two branches are the two saved stages. In the first, the thermometer has been
            // used but the stove key is not yet taken. In the second, the stove key is taken, so
            // the doctor is hidden and the reagent opens instead of the cabinet.
            if (GameDataManager.GetOpreationData(OperationName.AlClinicUsedThermometer) && !GameDataManager.GetOpreationData(OperationName.AlAWorkshopStoveGetKey))
            {
                m_closeGlassDoor.InVisiable();
                m_openGlassDoor.Visiable();
                m_openCabinet.raycastTarget = true;
                m_upGlassDoorChat.raycastTarget = false;
                m_reagentChat.raycastTarget = true;
                m_sitDoctorImage.InVisiable();
                m_standDoctorImage.Visiable();
                m_standDoctorImage.raycastTarget = true;
            }
            else if(GameDataManager.GetOpreationData(OperationName.AlAWorkshopStoveGetKey))
            {
                m_openReagent.raycastTarget = true;
                m_openCabinet.raycastTarget = false;
                m_sitDoctorImage.InVisiable();
                m_standDoctorImage.InVisiable();
                m_doctorChat.raycastTarget = false;
                m_standDoctorImage.raycastTarget = false;
                m_closeGlassDoor.InVisiable();
                m_openGlassDoor.Visiable();
            }

            // Gives the thermometer back only when three things hold: the doctor has not accepted
            // a reading, chat "10011" has been watched, and the bag does not already hold one.
            if (!GameDataManager.GetOpreationData(OperationName.AlClinicUsedThermometer) && GameDataManager.GetOpreationData(OperationName.WatchChat10011) && !m_Bag.IsContain(ItemName.Welrolio_Clinic_Thermometer))
            {
                m_Bag.GetItem(GameDataManager.GetItemInfo(ItemName.Welrolio_Clinic_Thermometer));
            }
            
         
            base.Open();
        }
       public override void Btn_OnClickBack(string missionName)
        {
            // The passage exit plays chat "10094" the first time and navigates in its callback;
            // later exits go straight through.
            if (missionName.Equals("SecondFloorPassage2"))
            {
                if (!GameDataManager.GetWatchChat("10094"))
                {
                    Window_Chat.ChargeStartChat("10094", () =>
                    {
                        base.Btn_OnClickBack(missionName);
                    });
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
        public void OnClickDoctor()
        {
            if (m_Bag.IsSelect(ItemName.Welrolio_Clinic_Thermometer))
            {
                m_Bag.UseItem(true);
                // Reads the value saved by the vacuum cup as a one-decimal string, or 0 when
                // nothing is saved.
                float temperature = GameDataManager.GetMissionData("WelrolioClinicThermometer", 0f);
                // Ranges are checked in order, so the second branch only sees readings no higher
                // than 37.9. Example: a saved 38.0 gives chat "10014". A reading of 37.9 fails the
                // first strict test and gives "10056". A reading of 36.4 gives "10048".
                if (temperature > 37.9f && temperature < 40.1f)
                {
                    GameDataManager.SaveOperationData(OperationName.AlClinicUsedThermometer);
                    Window_Chat.ChargeStartChat("10014", () =>
                    {
                        // The same scene change as Open's first restored state, applied once the
                        // chat ends.
                        m_sitDoctorImage.Hide();
                        m_standDoctorImage.Show();
                        m_standDoctorImage.raycastTarget = true;
                        m_closeGlassDoor.Hide();
                        m_openGlassDoor.Show();
                        m_openCabinet.raycastTarget = true;
                        m_upGlassDoorChat.raycastTarget = false;
                        m_reagentChat.raycastTarget = true;
                    }, false);
                }else if(temperature >36.49f && temperature < 38.1f)
                {
                    GameDataManager.SaveOperationData(OperationName.AlClinicUsedThermometer);
                    Window_Chat.ChargeStartChat("10056", () =>
                    {
                        m_sitDoctorImage.Hide();
                        m_standDoctorImage.Show();
                        m_standDoctorImage.raycastTarget = true;
                        m_closeGlassDoor.Hide();
                        m_openGlassDoor.Show();
                        m_openCabinet.raycastTarget = true;
                        m_upGlassDoorChat.raycastTarget = false;
                        m_reagentChat.raycastTarget = true;
                    }, false);
                }
                else if (temperature >= 40.1f)
                {
                    Window_Chat.ChargeStartChat("10049", ()=> {
                        // After the over-range chat the saved reading becomes 0.1, so the next
                        // grade without a new measurement falls to chat "10048".
                        GameDataManager.SaveMissionData("WelrolioClinicThermometer", "0.1");
                    }, false);
                    
                }
                else
                {
                    Window_Chat.ChargeStartChatNoSave("10048");
                }
            }
            else
            {
                // When the thermometer is not selected, the hint plays only until a reading has
                // been accepted.
                if (!GameDataManager.GetOpreationData(OperationName.AlClinicUsedThermometer))
                {
                    Window_Chat.ChargeStartChatNoSave("10065");
                }
            }
        }

        public void OnClickOpenMicroscopeLock()
        {
            m_microscopeLock.Btn_Open();
        }


        public void OnClickPickUpHand()
        {
            // Plays chat "10173" only once the head, left hand and right hand have all been
            // collected; otherwise the click does nothing.
            if (GameDataManager.GetOpreationData(OperationName.AlClinicHumanmodelGethead) && GameDataManager.GetOpreationData(OperationName.AlClinicHumanmodelGetLefthand) && GameDataManager.GetOpreationData(OperationName.AlClinicHumanmodelGetRighthand))
            {
                Window_Chat.ChargeStartChat("10173");
            }
        }
    }
}
