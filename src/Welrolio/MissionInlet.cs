/*
 * Controls the inlet scene. Open sets which doors, chat hotspots and the police sprite are visible
 * and clickable from saved progress flags. The click handlers pick a chat line or panel from those
 * same flags, and the first matching branch wins. Two guide chains are built from callbacks passed
 * to the guide's InitClick, each step starting the next: pen, notebook, bag item, signature; and
 * scene key, panel key, magnifier hint. KeyAnimation saves its flag before animating, so Init can
 * put the key back at its resting point on a later load.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

namespace Welrolio
{
    public class MissionInlet : MissionBase
    {
        public AlInletHandPanel m_handPanel;
        public Image m_roomDoorImage;
        /// <summary>
        /// Key sprite moved by KeyAnimation. m_missionInletTouchKey is its tap target and is
        /// enabled only once the key rests.
        /// </summary>
        public Image m_missionInletKey;
        public Image m_missionInletTouchKey;
        public Image m_missionPanelTouchKey;
        public Image m_comeUpEnterChat;
        public Image m_diningEnterChat;
        public Image m_policeRoom;
        public AlMissionInletOpposite m_opposite;
        public Transform m_penTrans;
        public Transform m_notebookTrans;
        public Transform m_signatureTrans;
        public AlMissionInletCodeCase m_codeCase;
        /// <summary>
        /// Opened by OnClickCodeCase in the stove-key stage. m_codeCase is the one opened in
        /// earlier stages.
        /// </summary>
        public BagPopBase m_prizeCodeCase;
        public Image m_codesCaseOpenDoorImage;

        public override void Init(MissionName Name)
        {
            base.Init(Name);
            // The key flew in earlier but the gate key was never taken. It is shown at the same
            // resting point KeyAnimation ends at, so it can be tapped again.
            if (GameDataManager.GetOpreationData("MissionInletKeyFly") && !GameDataManager.GetOpreationData("Ai_Inlet_GetGateKey"))
            {
                m_missionInletKey.Visiable();
                m_missionInletKey.rectTransform.anchoredPosition = new Vector2(-147f, -139f);
                m_missionInletTouchKey.raycastTarget = true;
            }
            RunGuide();
        }

        public override void Open()
        {
            // The police sprite has three states. It is hidden and disabled after the sewing
            // machine lock flag, clickable once the key flag is set, and otherwise shown but not
            // clickable.
            if (GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
            {
                m_policeRoom.InVisiable();
                m_policeRoom.raycastTarget = false;
                m_policeRoom.SetActive(false);
            }
            else if (GameDataManager.GetOpreationData("WelrolioUseKey"))
            {
                m_policeRoom.raycastTarget = true;
            }
            else
            {
                m_policeRoom.raycastTarget = false;
            }

            // Holding the stove key marks the later stage. The room door opens and both chat
            // hotspots are switched off, then switched back on below while the workshop key is
            // unused.
            if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey"))
            {
                if (GameDataManager.GetOpreationData("AlInletToiletPrizeDoor"))
                {
                    m_codesCaseOpenDoorImage.Visiable();
                }
                else
                {
                    m_codesCaseOpenDoorImage.InVisiable();
                }
                m_roomDoorImage.Visiable();
                m_roomDoorImage.raycastTarget = true;
                m_comeUpEnterChat.raycastTarget = false;
                m_diningEnterChat.raycastTarget = false;
                // The opposite panel stays open for chat 10024. Its callback picks 10026 when all
                // four woodchips are held, otherwise 10025, and closes the panel.
                if (!GameDataManager.GetOpreationData("WatchChat10024"))
                {
                    m_opposite.Btn_Open();
                    Window_Chat.ChargeStartChat("10024", () =>
                    {
                        if (GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipround")
                        && GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipSquare")
                        && GameDataManager.GetOpreationData("AlPrisonroomGetWoodchiptriangle")
                        && GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipStars"))
                        {
                            //四个积木都有了
                            Window_Chat.ChargeStartChatNoSave("10026");
                            m_opposite.Btn_Close();
                        }
                        else
                        {
                            Window_Chat.ChargeStartChatNoSave("10025");
                            m_opposite.Btn_Close();
                        }
                    }, true);
                }
                if (GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
                {
                    m_roomDoorImage.Visiable();
                    m_roomDoorImage.raycastTarget = true;
                }
                if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey") && !GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
                {
                    m_diningEnterChat.raycastTarget = true;
                    m_comeUpEnterChat.raycastTarget = true;
                }
            }
            else
            {
                // In the earlier stage, the door opens only once the towel, toothbrush and soap
                // are held and chat 10007 was watched. The else-if branches enable the come-up
                // hotspot for the in-between states.
                if (!GameDataManager.GetOpreationData("AlInletHandPanel"))
                {
                    if (GameDataManager.GetOpreationData("AlInletGetTowel") && GameDataManager.GetOpreationData("Al_Inlet_GetToothbrush") && GameDataManager.GetOpreationData("Al_Inlet_GetToiletSoap") && GameDataManager.GetWatchChat("10007"))
                    {
                        m_roomDoorImage.Visiable();
                        m_roomDoorImage.raycastTarget = true;
                    }
                }
                else if (GameDataManager.GetOpreationData("AlInletHandPanel") && GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("RoomNoteBookPanelStar"))
                {
                    m_comeUpEnterChat.raycastTarget = true;
                }
                else if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
                {
                    m_comeUpEnterChat.raycastTarget = true;
                }
                // The dining hotspot is switched off from the notebook star onward.
                if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar"))
                {
                    m_diningEnterChat.raycastTarget = false;
                }
            }
            // Chat 10001 is started on every Open, with the pen guide as its callback.
            Window_Chat.ChargeStartChat("10001", () =>
            {
                PickupPenGuide(m_penTrans);
            }, true);
            // The flag is saved before opening, so chat 10019 with the opposite panel plays only
            // on the first Open after the notebook star.
            if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("OpenAlMissionInletOpposite"))
            {
                GameDataManager.SaveOperationData("OpenAlMissionInletOpposite");
                m_opposite.Btn_Open();
                Window_Chat.ChargeStartChat("10019", () =>
                {
                    m_opposite.Btn_Close();
                }, true);
            }
            // base.Open runs last, after all raycast and visibility states are set.
            base.Open();
        }

        public void OnClickInletPolice()
        {
            // Branches go by progress, earliest stage first. Once the sewing machine lock flag is
            // set, none match and the click does nothing.
            if (!GameDataManager.GetOpreationData("AlRoomLadderUp"))
            {
                if (GameDataManager.GetOpreationData("AlInletGetTowel")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToothbrush")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToiletSoap"))
                {
                    if (GameDataManager.GetWatchChat("10007"))
                    {
                        SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                        Window_Chat.ChargeStartChatNoSave("10081");
                    }
                    else
                    {
                        // On the first visit with all three items, chat 10007 plays. Its callback
                        // removes the gate key from the bag and opens the room door. Later visits
                        // get 10081.
                        Window_Chat.ChargeStartChat("10007", () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                            //开门
                            m_Bag.DeleteItem("Welrolio_Inlet_GateKey");
                            m_roomDoorImage.raycastTarget = true;
                            m_roomDoorImage.Show();

                        }, true);
                    }
                }
                else
                {
                    SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                    Window_Chat.ChargeStartChatNoSave("10006");
                }
            }
            else if (!GameDataManager.GetOpreationData("AlInletHandPanel"))
            {
                SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                Window_Chat.ChargeStartChatNoSave("10081");
            }
            else if (!GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
            {
                SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                Window_Chat.ChargeStartChatNoSave("10100");
            }
            else if (GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("RoomNoteBookPanelStar"))
            {
                SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                Window_Chat.ChargeStartChatNoSave("10068");
            }
            else if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
            {
                SoundManager.Instance.PlayEffect(SoundName.touchPolice);
                Window_Chat.ChargeStartChatNoSave("10089");
            }
        }


        public void KeyAnimation()
        {
            // Saved first so that an interrupted animation is still restored by Init.
            GameDataManager.SaveOperationData("MissionInletKeyFly");
            Sequence sequence = DOTween.Sequence();
            // Two jumps, 1.3 s and then 0.7 s, run before the key snaps to its resting point
            // (-147, -139) and becomes tappable.
            sequence.Append(m_missionInletKey.rectTransform.DOLocalJump(new Vector3(17f, -162f, 0), 100, 1, 1.3f));
            sequence.Append(m_missionInletKey.rectTransform.DOLocalJump(new Vector3(-140f, -5f, 0), 50, 1, 0.7f));
            sequence.AppendCallback(() =>
            {
                m_missionInletKey.rectTransform.anchoredPosition = new Vector2(-147f, -139f);
                m_missionInletTouchKey.raycastTarget = true;
                Window_Chat.ChargeStartChat("10002", () =>
                {
                    PickupMainPanelKey(m_missionInletTouchKey.transform);
                }, true);
                // Turns off raycast blocking on the loading background so input passes through
                // again.
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }

        public void OnClickOppositeRoom()
        {
            // Having used all four woodchips outranks merely holding them: 10027 first, then
            // 10026, otherwise 10025.
            if (GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipround")
            && GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipSquare")
            && GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipTriangle")
            && GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipStars"))
            {
                Window_Chat.ChargeStartChatNoSave("10027");
            }
            else if (GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipround")
            && GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipSquare")
            && GameDataManager.GetOpreationData("AlPrisonroomGetWoodchiptriangle")
            && GameDataManager.GetOpreationData("AlPrisonroomGetWoodchipStars"))
            {
                Window_Chat.ChargeStartChatNoSave("10026");
            }
            else
            {
                Window_Chat.ChargeStartChatNoSave("10025");
            }
            if (m_Bag.IsSelect("Welrolio_Clinic_dispensedDrugs"))
            {
            }


        }

        public void RunGuide()
        {
            // Guides resume only after chat 10001's flag is set.
            if (!GameDataManager.GetOpreationData("WatchChat10001"))
            {
                return;
            }
            // The checks use the same keys the steps pass to InitClick. The guide resumes at the
            // pen or the notebook; once the signature key is set, nothing runs.
            if (!GameDataManager.GetQuidData("PickupPenGuide"))
            {
                PickupPenGuide(m_penTrans);
            }
            else if (!GameDataManager.GetQuidData("PickupSignature"))
            {
                PickupNotebookGuide(m_notebookTrans);
            }
        }

        public void PickupPenGuide(Transform penTrans)
        {
            // Each step's callback starts the next: pen, notebook, bag item, signature.
            UIRoot.Instance.m_Guide.InitClick("514", penTrans, 40, "PickupPenGuide", () =>
            {
                PickupNotebookGuide(m_notebookTrans);

            });
        }

        public void PickupNotebookGuide(Transform notebookTrans)
        {
            UIRoot.Instance.m_Guide.InitClick("515", notebookTrans, 40, "PickupNotebookGuide", () =>
            {
                PickupChooseGoods();
            });
        }

        public void PickupChooseGoods()
        {
            // The target point sits at the bag scroll rect's x and 60 units below its top edge.
            // For example, local y -500 with height 200 gives -500 + 100 - 60 = -460.
            UIRoot.Instance.m_Guide.InitClick("516", new Vector2(m_Bag.m_ScroolRect.GetComponent<RectTransform>().localPosition.x,
                m_Bag.m_ScroolRect.GetComponent<RectTransform>().localPosition.y + m_Bag.m_ScroolRect.GetComponent<RectTransform>().sizeDelta.y / 2 - 60), 40, "PickupChooseGoods", () =>
                {
                PickupSignature(m_signatureTrans);
                }, 0);
        }

        public void PickupSignature(Transform signatureTrans)
        {
            UIRoot.Instance.m_Guide.InitClick("517", signatureTrans, 40, "PickupSignature", () =>
            {
            });
        }

        public void PickupMainPanelKey(Transform keyTrans)
        {
            // Steps in the key chain pass an empty text id, unlike the pen chain's numbered ids.
            UIRoot.Instance.m_Guide.InitClick(string.Empty, keyTrans, 40, "PickupMainPanelKey", () =>
            {
                PickupPanelKey(m_missionPanelTouchKey.transform);
            });
        }

        public void PickupPanelKey(Transform keyTrans)
        {
            UIRoot.Instance.m_Guide.InitClick(string.Empty, keyTrans, 40, "PickupPanelKey", () =>
            {
                // After the panel key, chat 10095 plays, and its callback points the guide at the
                // common window's magnifier.
                Window_Chat.ChargeStartChat("10095", () =>
                {
                    PickupHint(WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_magnifierImage.transform);
                }, true);
            });
        }

        public void PickupHint(Transform hintTrans)
        {
            UIRoot.Instance.m_Guide.InitClick(string.Empty, hintTrans, 40, "PickupHint", () =>
            {
                // Ends the key chain by saving FirstAnim as "1".
                GameDataManager.SaveSetting("FirstAnim", "1");
            });
        }

        public void OnClickCodeCase()
        {
            // The first matching branch wins. In the stove-key stage, chat 10092 blocks the prize
            // code case until the workshop key is used; after that, the prize code case opens.
            if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey"))
            {
                if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey") && !GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
                {
                    Window_Chat.ChargeStartChatNoSave("10092");
                }
                else
                {
                    m_prizeCodeCase.Btn_Open();
                }
            }

            else if (GameDataManager.GetOpreationData("AlInletHandPanel") && !GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
            {
                Window_Chat.ChargeStartChat("10055", null, false);
            }
            else if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
            {
                Window_Chat.ChargeStartChat("10058", null, false);
            }
            else if (GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("WelrolioUseWorkshopKey"))
            {
                Window_Chat.ChargeStartChat("10068", null, false);
            }
            else if (!GameDataManager.GetOpreationData("AlInletHandPanel"))
            {
                // Before the hand panel: all three items gives 10075, soap alone gives 10057, and
                // otherwise the code case opens.
                if (GameDataManager.GetOpreationData("AlInletGetTowel")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToothbrush")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToiletSoap"))
                {
                    Window_Chat.ChargeStartChat("10075", null, false);
                }
                else if (GameDataManager.GetOpreationData("Al_Inlet_GetToiletSoap"))
                {
                    Window_Chat.ChargeStartChat("10057", null, false);
                }
                else
                {
                    m_codeCase.Btn_Open();
                }
            }
            else
            {
                m_codeCase.Btn_Open();
            }
        }

        public void PickupCloseHint(Transform closeHintTrans)
        {
            UIRoot.Instance.m_Guide.InitClick(string.Empty, closeHintTrans, 40, "PickupCloseHint", () =>
            {
            });
        }

        public void ComeUpHint()
        {
            // Shares the branch order of OnClickCodeCase for the common stages. States that match
            // no branch show nothing.
            if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey") && !GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
            {
                Window_Chat.ChargeStartChatNoSave("10092");
            }
            else if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
            {
                Window_Chat.ChargeStartChat("10058", null, false);
            }
            else if (GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("WelrolioUseWorkshopKey"))
            {
                //有医务室刀片 进不去工作间
                Window_Chat.ChargeStartChat("10068", null, false);
            }
            else if (GameDataManager.GetOpreationData("AlInletHandPanel") && !GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
            {
                //有密码机没刀片
                Window_Chat.ChargeStartChat("10055", null, false);
            }
            else if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
            {
                //有笔记本没刀片
                Window_Chat.ChargeStartChat("10055", null, false);
            }
            else if (!GameDataManager.GetOpreationData("AlInletHandPanel"))
            {
                // Before the hand panel, holding all three items gives 10075, and anything less
                // gives 10057.
                if (GameDataManager.GetOpreationData("AlInletGetTowel")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToothbrush")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToiletSoap"))
                {
                    Window_Chat.ChargeStartChat("10075", null, false);
                }
                else
                {
                    Window_Chat.ChargeStartChat("10057", null, false);
                }
            }
        }

        public void OnClickInRoom()
        {
            // The stove key, or any state past the listed blocks, opens the room mission. Before
            // the hand panel, the hand panel opens instead.
            if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey"))
            {
                MissionManager.Instance.OpenMission(MissionName.MissionRoom);
            }
            else if (!GameDataManager.GetOpreationData("AlInletHandPanel"))
            {
                m_handPanel.Open();
            }
            else if (GameDataManager.GetOpreationData("AlInletHandPanel") && !GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
            {
                Window_Chat.ChargeStartChat("10055", null, false);
            }
            else if (GameDataManager.GetOpreationData("RoomNoteBookPanelStar") && !GameDataManager.GetOpreationData("AlWorkshopSewingMachineLock"))
            {
                Window_Chat.ChargeStartChat("10058", null, false);
            }
            else
            {
                MissionManager.Instance.OpenMission(MissionName.MissionRoom);
            }
        }

        public void DiningRoomHint()
        {
            // Follows ComeUpHint's order but has no notebook-star branches.
            if (GameDataManager.GetOpreationData("AlAWorkshopStoveGetKey") && !GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
            {
                Window_Chat.ChargeStartChatNoSave("10092");
            }
            else if (GameDataManager.GetOpreationData("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData("WelrolioUseWorkshopKey"))
            {
                //有医务室刀片 进不去工作间
                Window_Chat.ChargeStartChat("10068", null, false);
            }
            else if (GameDataManager.GetOpreationData("AlInletHandPanel") && !GameDataManager.GetOpreationData("WelrolioClinicGetBlade"))
            {
                //有密码机没刀片
                Window_Chat.ChargeStartChat("10055", null, false);
            }
            else if (!GameDataManager.GetOpreationData("AlInletHandPanel"))
            {
                if (GameDataManager.GetOpreationData("AlInletGetTowel")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToothbrush")
                && GameDataManager.GetOpreationData("Al_Inlet_GetToiletSoap"))
                {
                    Window_Chat.ChargeStartChat("10075", null, false);
                }
                else
                {
                    Window_Chat.ChargeStartChat("10057", null, false);
                }
            }
        }

        public void OnClickOpenOppositeRoom()
        {
            // Until chat 10024 has been watched, only top text 531 is shown and the opposite panel
            // stays shut.
            if (!GameDataManager.GetOpreationData("WatchChat10024"))
            {
                UIRoot.Instance.ShowTop("531");
            }
            else
            {
                m_opposite.Btn_Open();
            }
        }
    }
}
