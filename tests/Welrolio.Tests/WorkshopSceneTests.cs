using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class WorkshopSceneTests : SceneTest
    {
        [Fact]
        public void WorkshopKeepsThePlayerInUntilTheStoveKeyAndOpensTheStove()
        {
            StartGame();
            EndChat();
            var shop = Scene<MissionWorkshop>(MissionName.MissionWorkshop);
            shop.Btn_OnClickBack("MissionDiningRoom");
            Assert.Equal(Line("10021"), Chat());
            EndChat();
            Save("AlWorkshopSewingMachineLock", "AlWorkshopGetFiguline");
            shop.Btn_OnClickBack("MissionDiningRoom");
            Assert.Equal(Line("10073"), Chat());
            EndChat();
            shop.OpenStovePop();
            Assert.True(shop.m_stovePop.gameObject.activeSelf);
            Assert.Equal(Line("10087"), Chat());
            EndChat();
            Save("AlAWorkshopStoveGetKey");
            shop.Btn_OnClickBack("MissionDiningRoom");
            Assert.Equal(MissionName.MissionDiningRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
        }

        [Fact]
        public void LockerShiftsAndPinsRowsAndOpensOnItsPattern()
        {
            var locker = PopIn<MissionWorkshopLockerLock>(MissionName.MissionWorkshop);
            locker.m_OpreationName = "MissionWorkshopLockerLock385";
            locker.m_MaxKey = 2;
            locker.m_Key = new[] { 0, 1, 0, 1 };
            locker.m_moveIndex = new[] { 0, 2 };
            locker.m_Distance = new Vector2(0, 10);
            locker.m_MoveTrans = EngineHost.Blanks<RectTransform>(locker, "Bar", 4);
            Triggers(locker, 3);
            StartGame();
            locker = Open<MissionWorkshopLockerLock>(MissionName.MissionWorkshop);
            Assert.Equal(Line("10120"), Chat());
            EndChat();
            Tap(locker, 1, 0, 1);
            Assert.Equal(new Vector2(0, -10), locker.m_MoveTrans[0].anchoredPosition);
            Assert.False(Saved("MissionWorkshopLockerLock385"));
            Tap(locker, 2);
            Assert.True(Saved("MissionWorkshopLockerLock385"));
            Assert.Equal(new Vector2(0, 10), locker.m_MoveTrans[3].anchoredPosition);
        }

        [Fact]
        public void ScrapsOfPaperFillRunsOfAColourAndGiveThePaperOfTheMatchedPattern()
        {
            var paper = PopIn<AlWorkshopScrapsOfPaper>(MissionName.MissionWorkshop);
            paper.m_OpreationName = "AlWorkshopScrapsOfPaper";
            paper.m_MyKey = new[] { 0, 0, 1, 1 };
            paper.m_Key1 = new[] { 2, 2, 2, 2 };
            paper.m_Key2 = new[] { 1, 1, 1, 1 };
            paper.m_Key3 = new[] { 0, 1, 0, 1 };
            paper.m_firstColorSprite = EngineHost.Blanks<Sprite>(paper, "End", 3);
            paper.m_colorSprite = EngineHost.Blanks<Sprite>(paper, "Mid", 3);
            paper.m_penColor = EngineHost.Blanks<Image>(paper, "Pen", 3);
            Triggers(paper, 4);
            StartGame();
            paper = Open<AlWorkshopScrapsOfPaper>(MissionName.MissionWorkshop);
            Tap(paper, 0);
            Assert.Equal(new[] { 0, 0, 1, 1 }, paper.m_MyKey);
            paper.SetColorPen(2);
            Tap(paper, 3);
            Assert.Equal(new[] { 0, 0, 2, 2 }, paper.m_MyKey);
            Assert.Equal(paper.m_colorSprite[2], paper.m_Triggers[2].sprite);
            Assert.False(Saved("AlWorkshopScrapsOfPaper"));
            Tap(paper, 0);
            Assert.True(Saved("AlWorkshopScrapsOfPaper"));
            EngineHost.RunSeconds(2);
            Assert.True(Bag.HasItem("Welrolio_Workshop_FingerprintPaperGreen"));
        }
    }
}
