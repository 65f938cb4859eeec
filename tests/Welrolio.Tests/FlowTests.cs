/*
 * Walks the game's main flow from the title screen. It covers the first new game's typed text and
 * intro, moving between missions and what that saves, and returning to the title. It also checks
 * what survives a restart, what an undo removes and what deleting the save keeps, plus the title
 * buttons. ClickThroughChat is shared with the other test classes. It assumes the chat window is
 * the current chat and advances it until the window goes inactive.
 */
using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class FlowTests : GameTest
    {
        /// <summary>点完当前对话的每一句。</summary>
        internal static void ClickThroughChat()
        {
            Window_Chat chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            // Each line gets three frames to type before it is clicked. The loop stops once the
            // window closes, and the cap of 40 clicks stops a chat that never closes from hanging
            // the test.
            for (int i = 0; i < 40 && chat.gameObject.activeSelf; i++)
            {
                EngineHost.RunFrames(3);
                chat.Btn_ContentClick();
            }
            // One more second lets the close and anything it starts settle.
            EngineHost.RunSeconds(1);
        }

        private static Window_Start BackToTitle()
        {
            GameManager.Instance.BackToStart();
            return Title;
        }

        [Fact]
        public void FirstNewGameTypesText541ThenPlaysTheIntroAndOpensMissionZero()
        {
            StartTitle();
            Window_Start start = Title;

            start.Btn_OpenMissionPanel();
            // Ends the start animation by hand, so the type text begins without waiting for it.
            start.m_StartAnim.AnimEnd();
            EngineHost.RunSeconds(1.5f);
            // The arguments are swapped on purpose: the typed text must be a prefix of text 541,
            // because typing may still be going on.
            Assert.StartsWith(start.m_typeText.text, LanguageManager.Instance.GetText("541"));
            Assert.NotEqual("", start.m_typeText.text);
            FirstStartAnim cg = start.m_CGAnim;
            // Waits, with a limit of 3000, until the shade image stops blocking input, which marks
            // the start of the intro.
            Assert.True(EngineHost.RunUntil(() => !start.m_shadeImage.raycastTarget, 3000));
            EngineHost.RunSeconds(2);
            // The intro alternates between chats and animations that the test ends by hand: two
            // money animations, then the end state.
            ClickThroughChat();
            cg.m_PayMoney.AnimEnd();
            ClickThroughChat();
            cg.m_PayMoney.AnimEnd();
            ClickThroughChat();
            cg.m_EndState.AnimEnd();
            ClickThroughChat();
            EngineHost.RunSeconds(2);
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
            // The intro ends in the inlet showing the first line of 10001_1.
            Assert.Equal(LanguageManager.Instance.GetText("10001_1"), WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat).m_ContentText.text);
        }

        [Fact]
        public void PassedGameAsksToDeleteTheSave()
        {
            StartGame();
            // With both settings saved, starting a game asks with text 558, and Yes clears the
            // pass.
            GameDataManager.SaveSetting("FirstAnim", "1");
            GameDataManager.SaveSetting("AlPassMission", "1");
            Window_Start start = BackToTitle();
            start.m_StartAnim.isShow = true;

            start.GoStartGame();
            Window_CW cw = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
            Assert.Equal(LanguageManager.Instance.GetText("558"), cw.m_CWContent.text);
            cw.Btn_CWYes();
            Assert.False(GameDataManager.IsPassMission());
        }

        [Fact]
        public void ButtonsGoToOtherScenesAndGoToSavesTheMission()
        {
            StartGame();
            MissionBase inlet = MissionManager.Instance.m_MissionNow;

            inlet.Btn_OnClickOpenMission("MissionRoom");
            EngineHost.RunSeconds(2);
            Assert.Equal(MissionName.MissionRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
            // 房间的返回键要先有进展: 没有时放出对话 10062, 留在原地
            MissionManager.Instance.m_MissionNow.Btn_OnClickBack("MissionInlet");
            Assert.Equal(MissionName.MissionRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat).gameObject.activeSelf);
            ClickThroughChat();
            // Back works only after both of these operations are saved.
            GameDataManager.SaveOperationData("AlRoomLadderUp");
            GameDataManager.SaveOperationData("WatchChat10009");
            MissionManager.Instance.m_MissionNow.Btn_OnClickBack("MissionInlet");
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);

            inlet.Btn_GoToMission(2);
            EngineHost.RunSeconds(2);
            Assert.Equal(MissionName.MissionDiningRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
            // Jumping by index 2 lands in the dining room, stores 2 as the last mission and marks
            // the Mission2 setting.
            Assert.Equal(2, GameDataManager.LastMission);
            Assert.True(GameDataManager.GetSetttingData("Mission2", false));
        }

        [Fact]
        public void BackToStartClosesTheMissionAndOpensTheTitle()
        {
            StartGame();

            // The appraise window's button returns to the title, clears the current mission and
            // hides the bag and common windows.
            WindowManager.Instance.OpenWindow<Window_Aprise>(WindowName.Window_Aprise).Btn_Aprise();
            Window_Start start = Title;
            Assert.True(start.gameObject.activeSelf);
            Assert.Null(MissionManager.Instance.m_MissionNow);
            Assert.False(WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            Assert.False(WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
        }

        [Fact]
        public void ProgressSurvivesARestartUndoAndDeleteSaveKeepsOnlyTheSound()
        {
            StartGame();
            GameDataManager.SaveQuidData("PickupHint");
            GameDataManager.SaveOperationData("AlInletGetTowel");
            GameDataManager.SaveOperationData("AlInletHandPanel");
            Window_Bag.GetWindow().GetItem(GameDataManager.GetItemInfo("Welrolio_Inlet_Towel"), false);
            GameDataManager.tipData.GetTipInfoByID(1002).unlock = true;
            GameDataManager.SaveTipData(GameDataManager.tipData);
            GameDataManager.AdCount = 3;
            GameDataManager.IsOpenSound = false;
            GameDataManager.Gold = 12;
            GameDataManager.Language = 6;
            // Reset stands for a restart. The saved operation, bag item, tip unlock, ad count,
            // gold and language must all be read back afterwards.
            EngineHost.Reset();
            StartGame();
            Assert.True(GameDataManager.GetOpreationData("AlInletGetTowel"));
            Assert.True(Window_Bag.GetWindow().HasItem("Welrolio_Inlet_Towel"));
            Assert.True(GameDataManager.tipData.GetTipInfoByID(1002).unlock);
            Assert.Equal(3, GameDataManager.AdCount);
            Assert.Equal(12, GameDataManager.Gold);
            Assert.Equal(6, GameDataManager.Language);

            // GoBack undoes only the newest operation, AlInletHandPanel, and keeps the towel flag
            // saved before it.
            Common.GoBack();
            Assert.False(GameDataManager.GetOpreationData("AlInletHandPanel"));
            Assert.True(GameDataManager.GetOpreationData("AlInletGetTowel"));

            Window_Start start = BackToTitle();
            start.Btn_DeleteMissionInfo();
            WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            // Deleting the save clears progress, the bag and the ad count and sets gold to
            // 9999999. The sound setting stays off.
            Assert.Equal(-1, GameDataManager.LastMission);
            Assert.False(GameDataManager.GetOpreationData("AlInletGetTowel"));
            Assert.False(GameDataManager.IsOpenSound);
            Assert.Equal(9999999, GameDataManager.Gold);
            Assert.Equal(0, GameDataManager.AdCount);
            Assert.Empty(GameDataManager.m_BagData);
        }

        [Fact]
        public void TitleButtonsSelectMissionToggleSoundOpenLinksAndConsole()
        {
            StartGame();
            GameDataManager.Gold = 5;
            Window_Start start = BackToTitle();

            // Going back from the first mission wraps round to the last sprite.
            start.Btn_MissionNext(-1);
            Assert.Same(start.m_MissionSprites[start.m_MissionSprites.Length - 1], start.m_MissionImage.sprite);
            start.Btn_SoundClick();
            Assert.False(GameDataManager.IsOpenSound);
            Assert.Same(start.soundSprite[1], start.m_soundImage.sprite);
            start.Btn_Like();
            Assert.Equal(AppConst.LikeUrl, Application.OpenedUrls[Application.OpenedUrls.Count - 1]);
            start.Btn_Restore();
            // Restore is done once the purchasing flag clears, checked with a limit of 5.
            Assert.True(EngineHost.RunUntil(() => !IAPManager.Instance.m_IsPurchasing, 5));
            start.Btn_addGold();
            // The gold button adds 100 to the 5 set above.
            Assert.Equal(105, GameDataManager.Gold);
            HudTests.SceneAdManager();
            start.Btn_OpenConsolo();
            Assert.NotNull(GameManager.Instance.GetComponent<LogToScreen>());
            // After the console opens, the Mission8 setting reads true.
            Assert.True(GameDataManager.GetSetttingData("Mission8", false));
        }
    }
}
