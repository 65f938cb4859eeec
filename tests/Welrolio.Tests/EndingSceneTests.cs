/*
 * Covers the late scenes. In the warden room the game-over flag decides whether the escape scene
 * opens, and the escape scene's seven chats lead to the end panel and save the pass. Both fail
 * scenes skip back to the inlet, and only the first one gives the keystrings. The passage overlook
 * opens only after a watched chat, and its woodchip throw stores where the chip landed and reports
 * when all four chips are used.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class EndingSceneTests : SceneTest
    {
        [Fact]
        public void WardenRoomAfterTheGameOverPlaysTheEscapeToItsEnd()
        {
            // The succeed scene's prefab needs two waveform images before it is loaded.
            var end = ScenePrefab<MissionSucceed>(MissionName.MissionSucceed);
            end.m_recordWaveformImage = EngineHost.Blanks<Image>(end, "Wave", 2);
            StartGame();
            EndChat();
            Scene<MissionSuperintendentRoom>(MissionName.MissionSuperintendentRoom);
            // Without AlGameOver, chat 10175 ends with the player still in the warden room.
            Next("10175");
            Assert.Equal(MissionName.MissionSuperintendentRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
            Save("AlGameOver");
            Scene<MissionSuperintendentRoom>(MissionName.MissionSuperintendentRoom);
            // With the flag saved, re-entering and finishing chat 10196 switches to the succeed
            // scene.
            Next("10196");
            end = (MissionSucceed)MissionManager.Instance.m_MissionNow;
            Assert.Equal(MissionName.MissionSucceed, end.m_MissionName);
            // Each chat of the escape is finished in this order, and three seconds after the last
            // one the over panel is showing.
            foreach (string id in new[] { "10162", "10197", "10198", "10199", "10164", "10165", "10166" }) Next(id);
            EngineHost.RunSeconds(3);
            Assert.True(end.m_overObject.activeSelf);
            Assert.True(GameDataManager.GetSetttingData("AlPassMission", false));
            // Reaching the end stores the pass setting and sets the last mission to 0.
            Assert.Equal(0, GameDataManager.LastMission);
        }

        [Fact]
        public void FailScenesSkipBackToTheInletAndTheFirstGivesTheKeystrings()
        {
            StartGame();
            EndChat();
            // Fail2's skip returns to the inlet without the keystrings. Fail1's skip, run
            // afterwards, is the one that adds them.
            Scene<MissionFail2>(MissionName.MissionFail2).OnClickSkip();
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.False(Bag.HasItem("Welrolio_Warden_Keystrings"));
            Scene<MissionFail1>(MissionName.MissionFail1).OnClickSkip();
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(Bag.HasItem("Welrolio_Warden_Keystrings"));
        }
    }

    public class PassageSceneTests : SceneTest
    {
        [Fact]
        public void PassageOverlookOpensOnlyAfterTheOppositeRoomChat()
        {
            var look = PopIn<SecondFloorPassageOverlook>(MissionName.SecondFloorPassage1);
            // The passage reaches the overlook only through m_overLock, so the prefab is put
            // there.
            look.transform.parent.GetComponent<SecondFloorPassage1>().m_overLock = new[] { look };
            look.m_useItemName = "AlPrisonroomUseWoodchipStars";
            StartGame();
            EndChat();
            var passage = Scene<SecondFloorPassage1>(MissionName.SecondFloorPassage1);
            // Before WatchChat10024 is saved, both the overlook and the back button play chat
            // 10055 instead of acting.
            passage.OnClickOverlookPop(0);
            Assert.Equal(Line("10055"), Chat());
            EndChat();
            passage.Btn_OnClickBack("MissionInlet");
            Assert.Equal(Line("10055"), Chat());
            EndChat();
            Save("WatchChat10024");
            passage.OnClickOverlookPop(0);
            Assert.True(passage.m_overLock[0].gameObject.activeSelf);
            // Once this flag is also saved, Back leaves for the inlet.
            Save("WelrolioClinicGetBlade");
            passage.Btn_OnClickBack("MissionInlet");
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
        }

        [Fact]
        public void OverlookThrowsTheWoodchipKeepsWhereItLandedAndTellsWhenAllFourAreUsed()
        {
            var look = PopIn<SecondFloorPassageOverlook>(MissionName.SecondFloorPassage1);
            look.m_OpenPopName = "Overlook1";
            look.m_useItemName = "AlPrisonroomUseWoodchipStars";
            StartGame();
            look = Open<SecondFloorPassageOverlook>(MissionName.SecondFloorPassage1);
            look.TouchButton();
            EngineHost.RunSeconds(3);
            Assert.Equal("", Chat());
            // -999 marks a key that was never saved. A throw with unused chips plays no chat and
            // stores a landing point within x -100..87 and y 0..99.
            int x = GameDataManager.GetMissionData("Overlook1x", -999), y = GameDataManager.GetMissionData("Overlook1y", -999);
            Assert.InRange(x, -100, 87);
            Assert.InRange(y, 0, 99);
            look.Btn_Close();
            look.m_woodchipImage.rectTransform.anchoredPosition = Vector2.zero;
            look.Btn_Open();
            // The chip is zeroed by hand while closed, and reopening puts it back at the stored
            // landing point.
            Assert.Equal(new Vector2(x, y), look.m_woodchipImage.rectTransform.anchoredPosition);
            Save("AlPrisonroomUseWoodchipround", "AlPrisonroomUseWoodchipSquare", "AlPrisonroomUseWoodchipTriangle", "AlPrisonroomUseWoodchipStars");
            look.TouchButton();
            // With all four woodchip-use flags saved, a throw plays chat 10169.
            Assert.Equal(Line("10169"), Chat());
        }
    }
}
