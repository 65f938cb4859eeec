/*
 * Drives the view of the opposite room from saved operation flags and the item selected in the
 * bag. Open hides all four images and then shows a subset to match progress, so reopening restores
 * the right state. OnClickOppositeRoom first checks the four woodchip flags to run the one-time
 * blood-paper reveal or a progress hint. It then either consumes a selected item to advance the
 * story, or plays the next hint in a fixed chain of flag checks. Its order of checks decides which
 * single line the player hears, and a later branch can still fire after the woodchip hint.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlMissionInletOpposite : BagPopBase
    {
        public Image m_eyeImage;
        public Image m_bloodPaperImage;
        public Image m_bloodHandImage;
        public Image m_passwordHandImage;


        public override void Open()
        {

            Debug.Log("2020---Welrolio-----AlMissionInletOpposite--Open--1");
            base.Open();
            Debug.Log("2020---Welrolio-----AlMissionInletOpposite--Open--2");

            // Everything is hidden first, so only the branches below decide what is visible.
            m_bloodHandImage.InVisiable();
            Debug.Log("2020---Welrolio-----AlMissionInletOpposite--Open--3");
            m_bloodPaperImage.InVisiable();
            Debug.Log("2020---Welrolio-----AlMissionInletOpposite--Open--4");
            m_eyeImage.InVisiable();
            m_passwordHandImage.InVisiable();
            Debug.Log("2020---Welrolio-----AlMissionInletOpposite--Open--5");
         
            // Drugs used takes priority: only the eye shows until the door-number lock flag is
            // set, even if the blood paper is still unpicked.
            if (GameDataManager.GetOpreationData("AlClinicUseDispensedDrugs") && !GameDataManager.GetOpreationData("DoorNumberPasswordLock")) 
            {
                m_eyeImage.Visiable();
            }
            else if (GameDataManager.GetOpreationData("AlPrisonroomGetBloodPaperShow") && !GameDataManager.GetOpreationData("AlInletGetBloodPaper"))
            {
                m_eyeImage.Visiable();
                m_bloodHandImage.Visiable();
                m_bloodPaperImage.Visiable();
                // Making the paper a raycast target lets it be clicked, presumably to pick it up
                // and set AlInletGetBloodPaper.
                m_bloodPaperImage.raycastTarget = true;
            }
        }

        public void OnClickOppositeRoom()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // The reveal runs once: all four woodchips must be placed and
            // AlPrisonroomGetBloodPaperShow must be unset, and it is set straight away.
            if (GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipround") &&
                GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipSquare") &&
                          GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipTriangle") &&
                          GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipStars") &&
                !GameDataManager.GetOpreationData("AlPrisonroomGetBloodPaperShow"))
            {
                // The loading background catches clicks while the reveal animates, and the
                // callback releases it.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                GameDataManager.SaveOperationData("AlPrisonroomGetBloodPaperShow");
                // The eye tween plays first, then after one second the hand and paper appear and
                // chat 10027 starts.
                Sequence seq = DOTween.Sequence();
                seq.Append(m_eyeImage.Show());
                seq.AppendInterval(1);
                seq.AppendCallback(() =>
                {
                    m_bloodHandImage.Show();
                    m_bloodPaperImage.Show();
                    m_bloodPaperImage.raycastTarget = true;
                    Window_Chat.ChargeStartChatNoSave("10027");
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
                // Returning here skips the item handling below, so a selected item is not consumed
                // on the reveal click.
                return;
            }

            else if (!GameDataManager.GetOpreationData("AlPrisonroomGetBloodPaperShow"))
            {
                if (GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipround") &&
                     GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipSquare") &&
                               GameDataManager.GetOpreationData("AlPrisonroomGetWoodchiptriangle") &&
                               GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipStars"))
                {
                    Window_Chat.ChargeStartChatNoSave("10026");
                }
                else
                {
                    Window_Chat.ChargeStartChatNoSave("10025");
                }
            }


            // Using the dispensed drugs clears the blood-paper images and replays the eye. After
            // one second chat 10028 runs, and the workshop button is added only when that chat
            // ends.
            if (bag.IsSelect("Welrolio_Clinic_dispensedDrugs"))
            {
                bag.UseItem();
                m_eyeImage.InVisiable();
                m_bloodPaperImage.InVisiable();
                m_bloodHandImage.InVisiable();
                GameDataManager.SaveOperationData("AlClinicUseDispensedDrugs");
                Sequence seq = DOTween.Sequence();
                seq.Append(m_eyeImage.Show());
                seq.AppendInterval(1);
                
                seq.AppendCallback(delegate()
                {
                    Window_Chat.ChargeStartChat("10028", delegate() { bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Workshop_Button")); }, false);
                });
            }
            else if (bag.IsSelect("Welrolio_Guardhouse_Bone"))
            {
                bag.UseItem();
                GameDataManager.SaveOperationData("WelrolioGuardhouseUseBone");
                Window_Chat.ChargeStartChat("10035", delegate() { bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Workshop_FingerprintPaperRed")); }, true);
            }
            else if (bag.IsSelect("Welrolio_Warden_Keystrings"))
            {
                // The key strings are consumed and AlGameOver is set only when both
                // AlComputerMonitor and AlSuperintendentFM are set. Otherwise the key is kept and
                // chat 10159 or 10160 names the first missing step.
                if (GameDataManager.GetOpreationData("AlComputerMonitor") &&
                    GameDataManager.GetOpreationData("AlSuperintendentFM"))
                {
                    bag.UseItem();
                    GameDataManager.SaveOperationData("AlGameOver");
                    Window_Chat.ChargeStartChatNoSave("10161");
                }
                else if (!GameDataManager.GetOpreationData("AlComputerMonitor"))
                {
                    Window_Chat.ChargeStartChatNoSave("10159");
                }
                else if (!GameDataManager.GetOpreationData("AlSuperintendentFM"))
                {
                    Window_Chat.ChargeStartChatNoSave("10160");
                }
            }

            else if (GameDataManager.GetOpreationData("AlPrisonroomGetBloodPaperShow"))
            {
                // Drugs collected but not yet used gives 10195. When they were never collected,
                // the cloth flag chooses between 10176 and 10177.
                if (!GameDataManager.GetOpreationData("AlClinicUseDispensedDrugs") &&
                    GameDataManager.GetOpreationData("AlClinicGetdispensedDrugs"))
                {
                    Window_Chat.ChargeStartChatNoSave("10195");
                }

                else if (!GameDataManager.GetOpreationData("AlClinicUseDispensedDrugs") &&
                         !GameDataManager.GetOpreationData("AlInletPoolCleanCloth"))
                {
                    Window_Chat.ChargeStartChatNoSave("10176");
                }


                else if (!GameDataManager.GetOpreationData("AlClinicUseDispensedDrugs") &&
                         GameDataManager.GetOpreationData("AlInletPoolCleanCloth"))
                {
                    Window_Chat.ChargeStartChatNoSave("10177");
                }

                else if (!GameDataManager.GetOpreationData("WelrolioGuardhouseUseBone"))
                {
                    Window_Chat.ChargeStartChatNoSave("10167");
                }
                else if (!GameDataManager.GetOpreationData("AlSuperintendentRoomGetOppositeRoomKey"))
                {
                    Window_Chat.ChargeStartChatNoSave("10168");
                }
                else if (!GameDataManager.GetOpreationData("AlComputerMonitor"))
                {
                    Window_Chat.ChargeStartChatNoSave("10159");
                }
                else if (!GameDataManager.GetOpreationData("AlSuperintendentFM"))
                {
                    Window_Chat.ChargeStartChatNoSave("10160");
                }
                else if (!GameDataManager.GetOpreationData("AlGameOver"))
                {
                    Window_Chat.ChargeStartChatNoSave("10189");
                }
                else if (GameDataManager.GetOpreationData("AlGameOver"))
                {
                    Window_Chat.ChargeStartChatNoSave("10161");
                }
            }
        }
    }
}
