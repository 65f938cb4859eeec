/*
 * Scene tests for the inlet mission and the objects in it. Some tests change the mission prefab or
 * add child components before StartGame, so the running copy carries those settings. The tests
 * then set save flags and bag items, click the scene object, and check the chat line shown
 * together with the flags and items that result. They rely on the shared helpers Save, Select,
 * Give, Chat, Line and EndChat to set state and read the chat.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class InletSceneTests : SceneTest
    {
        [Fact]
        public void OppositeRoomTakesTheKeystringsOnlyAfterMonitorAndFm()
        {
            StartGame();
            EndChat();
            AlMissionInletOpposite opposite = ((MissionInlet)MissionManager.Instance.m_MissionNow).m_opposite;
            opposite.Btn_Open();
            Save("AlPrisonroomGetBloodPaperShow", "AlClinicUseDispensedDrugs", "WelrolioGuardhouseUseBone", "AlSuperintendentRoomGetOppositeRoomKey", "AlComputerMonitor");
            Select("Welrolio_Warden_Keystrings");
            opposite.OnClickOppositeRoom();
            Assert.Equal(Line("10160"), Chat());
            EndChat();
            Assert.True(Bag.HasItem("Welrolio_Warden_Keystrings"));

            Save("AlSuperintendentFM");
            Bag.UseItem(false);
            opposite.OnClickOppositeRoom();
            Assert.Equal(Line("10189"), Chat());
            EndChat();

            Select("Welrolio_Warden_Keystrings");
            opposite.OnClickOppositeRoom();
            Assert.Equal(Line("10161"), Chat());
            EndChat();
            Assert.True(Saved("AlGameOver"));
            Assert.False(Bag.HasItem("Welrolio_Warden_Keystrings"));
        }
    
        [Fact]
        public void PoliceOpensTheDoorOnlyWithTheThreeToiletThings()
        {
            StartGame();
            EndChat();
            var inlet = (MissionInlet)MissionManager.Instance.m_MissionNow;
            inlet.OnClickInletPolice();
            Assert.Equal(Line("10006"), Chat());
            EndChat();
            Give("Welrolio_Inlet_GateKey");
            Save("AlInletGetTowel", "Al_Inlet_GetToothbrush", "Al_Inlet_GetToiletSoap");
            inlet.OnClickInletPolice();
            Assert.Equal(Line("10007"), Chat());
            EndChat();
            Assert.False(Bag.HasItem("Welrolio_Inlet_GateKey"));
            Assert.True(inlet.m_roomDoorImage.raycastTarget);
        }

        [Fact]
        public void HandPanelTradesTheToiletThingsForTheKeySoapAndGoesToTheRoom()
        {
            // The hand panel's operation name is set on the mission prefab before the game starts,
            // so the running panel saves under that name.
            ScenePrefab<MissionInlet>(MissionName.MissionInlet).m_handPanel.m_OpreationName = "AlInletHandPanel";
            StartGame();
            EndChat();
            Give("Welrolio_Inlet_Towel", "Welrolio_Inlet_Toothbrush", "Welrolio_Inlet_ToiletSoap");
            ((MissionInlet)MissionManager.Instance.m_MissionNow).OnClickInRoom();
            Assert.Equal(Line("10008"), Chat());
            Assert.True(Saved("AlInletHandPanel"));
            Assert.False(Bag.HasItem("Welrolio_Inlet_Towel"));
            Assert.True(Bag.HasItem("Welrolio_Inlet_ToiletKeySoap"));
            EndChat();
            Assert.Equal(MissionName.MissionRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
        }

        [Fact]
        public void PoolWashesOnlyTheModelParts()
        {
            PopIn<AlInletPool>(MissionName.MissionInlet);
            StartGame();
            var pool = Open<AlInletPool>(MissionName.MissionInlet);
            Select("Welrolio_Clinic_Thermometer");
            // An item other than a model part is left untouched by the pool.
            pool.OnClickPool();
            Assert.True(Bag.HasItem("Welrolio_Clinic_Thermometer"));
            Select("Welrolio_Clinic_Humanmodel_lefthand");
            // The model's left hand is washed: its flag is saved and it is replaced in the bag by
            // its bloodied version.
            pool.OnClickPool();
            Assert.True(Saved("AlGetHumanmodelLefthand"));
            Assert.False(Bag.HasItem("Welrolio_Clinic_Humanmodel_lefthand"));
            Assert.True(Bag.HasItem("Welrolio_Clinic_Blood_Humanmodel_lefthand"));
        }

        [Fact]
        public void CodeCaseSoapAndTowelRackTellTheirChat()
        {
            var inlet = ScenePrefab<MissionInlet>(MissionName.MissionInlet);
            var towel = Child<TowelPanle>(inlet);
            // The towel panel, added as a child of the mission prefab, is registered as the
            // mission's only popup before the game starts.
            inlet.m_Pops = new PopBase[] { towel };
            StartGame();
            EndChat();
            inlet = (MissionInlet)MissionManager.Instance.m_MissionNow;
            inlet.OnClickCodeCase();
            inlet.m_codeCase.OnClickSoap();
            Assert.Equal(Line("10054"), Chat());
            EndChat();
            inlet.m_codeCase.Btn_Close();
            ((TowelPanle)inlet.m_Pops[0]).Btn_Open();
            ((TowelPanle)inlet.m_Pops[0]).OnClickTowelRack();
            Assert.Equal(Line("10054"), Chat());
        }

        [Fact]
        public void SignatureNeedsThePenAndGivesTheNotebook()
        {
            var inlet = ScenePrefab<MissionInlet>(MissionName.MissionInlet);
            var sign = Child<MissionInletSignature>(inlet);
            // The signature is configured on the prefab's child, and after StartGame the running
            // copy is found again under the current mission.
            sign.m_OperationName = "InletSignature";
            sign.m_NeedSelectItemName = "Welrolio_Clinic_blade";
            sign.m_FailedChatId = "10005";
            sign.m_GetItemNames = new[] { "Welrolio_Prisonroom_notebook" };
            sign.m_DeleteItemNames = new[] { "Welrolio_Clinic_blade" };
            StartGame();
            EndChat();
            sign = MissionManager.Instance.m_MissionNow.GetComponentInChildren<MissionInletSignature>();
            sign.OnPointerClick(null);
            Assert.Equal(Line("10005"), Chat());
            EndChat();
            Select("Welrolio_Clinic_blade");
            // With the blade selected the click completes: after four seconds the value reads 1,
            // the loading cover no longer blocks input, the notebook is given and the blade is
            // removed.
            sign.OnPointerClick(null);
            EngineHost.RunSeconds(4);
            Assert.Equal(1, sign.m_Value);
            Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
            Assert.True(Bag.HasItem("Welrolio_Prisonroom_notebook"));
            Assert.False(Bag.HasItem("Welrolio_Clinic_blade"));
        }

        [Fact]
        public void GuideLeadsFromThePenToTheSignatureTapByTapAndTheFingerShowsWhenIdle()
        {
            var inlet = ScenePrefab<MissionInlet>(MissionName.MissionInlet);
            // Pen, notebook and signature are placed 200 apart so that each step of the guide
            // points its finger at a different spot.
            inlet.m_penTrans.localPosition = new Vector3(-200, 0, 0);
            inlet.m_notebookTrans.localPosition = new Vector3(200, 0, 0);
            var sign = Child<MissionInletSignature>(inlet);
            sign.transform.localPosition = new Vector3(0, -200, 0);
            sign.m_NeedSelectItemName = "Welrolio_Clinic_blade";
            sign.m_FailedChatId = "10005";
            inlet.m_signatureTrans = sign.transform;
            StartGame();
            EndChat();
            Guide guide = UIRoot.Instance.m_Guide;
            // The guide opens showing the localized text for id 514.
            Assert.Equal(LanguageManager.Instance.GetText("514"), guide.m_Text.text);

            // Tapping the notebook before the pen step is finished does not complete the first
            // guide step.
            TapAt(((MissionInlet)MissionManager.Instance.m_MissionNow).m_notebookTrans.position);
            Assert.False(GameDataManager.GetQuidData("PickupPenGuide"));
            foreach (string key in new[] { "PickupPenGuide", "PickupNotebookGuide", "PickupChooseGoods", "PickupSignature" })
            {
                // Each tap lands 30 units below the guide finger and completes the next step in
                // order: pen, notebook, choose goods and signature.
                TapAt(guide.m_Finger.position - new Vector3(0, 30, 0));
                Assert.True(GameDataManager.GetQuidData(key));
            }
            // the last tap goes on to the signature, which asks for its item
            Assert.False(guide.gameObject.activeSelf);
            Assert.Equal(Line("10005"), Chat());
            EndChat();

            FingerHint finger = UIRoot.Instance.m_fingerHint;
            // After the finger hint's wait time plus a second of idling its finger shows, and any
            // tap hides it again.
            EngineHost.RunSeconds(finger.m_WaitTime + 1);
            Assert.True(finger.m_Finger.gameObject.activeSelf);
            TapAt(Vector2.zero);
            Assert.False(finger.m_Finger.gameObject.activeSelf);
        }

        /// <summary>A tap on the screen: the press the game reads and the click the event system sends.</summary>
        static void TapAt(Vector2 point)
        {
            // The press is listed for exactly one frame so the game reads it once, and the
            // event-system click is sent at the same point after that frame.
            Input.mousePosition = point;
            Input.ButtonsDown.Add(0);
            EngineHost.Frame();
            Input.ButtonsDown.Clear();
            EventSystem.current.Tap(point);
        }

        [Fact]
        public void GateKeyOpensTheDoorOnlyWhenSelected()
        {
            var inlet = ScenePrefab<MissionInlet>(MissionName.MissionInlet);
            var key = Child<MissionInletUseKey>(inlet);
            key.m_OperationName = "InletUseKey";
            key.m_NeedSelectItemName = "Welrolio_Inlet_GateKey";
            key.m_FailedChatId = "10005";
            key.m_DeleteItemNames = new[] { "Welrolio_Inlet_GateKey" };
            StartGame();
            EndChat();
            // The key is configured on the prefab child, then found again on the running mission
            // after StartGame.
            key = MissionManager.Instance.m_MissionNow.GetComponentInChildren<MissionInletUseKey>();
            key.OnPointerClick(null);
            Assert.Equal(Line("10005"), Chat());
            EndChat();
            Select("Welrolio_Inlet_GateKey");
            // Only with the gate key selected does the click complete: the value reaches 1, the
            // key is deleted and the loading cover stops blocking input.
            key.OnPointerClick(null);
            EngineHost.RunSeconds(4);
            Assert.Equal(1, key.m_Value);
            Assert.False(Bag.HasItem("Welrolio_Inlet_GateKey"));
            Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        }
    }
}
