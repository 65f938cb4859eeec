/*
 * Plays workshop and brig-room scenes of a started game. The workshop exit is held back by chats
 * until given progress flags are saved. Four lock popups are configured, reopened live and driven
 * by taps or drags until they save their operation name. Each test checks the effect through the
 * chat shown, saved flags, mission data, trigger sprites, bar positions or bag contents.
 */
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
            // With no progress saved, leaving for the dining room is refused with chat 10021. With
            // the sewing machine and figuline flags saved it becomes chat 10073, and only the
            // stove key flag lets the mission change.
            shop.Btn_OnClickBack("MissionDiningRoom");
            Assert.Equal(Line("10021"), Chat());
            EndChat();
            Save("AlWorkshopSewingMachineLock", "AlWorkshopGetFiguline");
            shop.Btn_OnClickBack("MissionDiningRoom");
            Assert.Equal(Line("10073"), Chat());
            EndChat();
            // Opening the stove popup shows it and plays chat 10087.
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
            // After taps 1, 0 and 1, bar 0 has moved one m_Distance step down and the lock is
            // still closed. Trigger 2 then completes the pattern and leaves bar 3 one step up.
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
            // The first tap, made before a pen is chosen, leaves the pattern as it was. With pen
            // colour 2, tapping trigger 3 recolours the run of 1s it sits in, giving {0,0,2,2}.
            // Tapping trigger 0 then recolours the run of 0s, giving {2,2,2,2}, which equals
            // m_Key1 and opens the lock.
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
            // After two seconds of engine time the green fingerprint paper, the paper for the
            // matched m_Key1 pattern, is in the bag.
            EngineHost.RunSeconds(2);
            Assert.True(Bag.HasItem("Welrolio_Workshop_FingerprintPaperGreen"));
        }
        [Fact]
        public void SewingMachineSewsThreePatternsOneAfterAnotherAndUndoesAWrongStitch()
        {
            var sew = PopIn<AlWorkshopSewingMachineLock>(MissionName.MissionWorkshop);
            sew.m_OpreationName = "AlWorkshopSewingMachineLock";
            // Dots A, B and C sit on triggers 0, 1 and 2. Taps 0 and 1 sew AB, which finishes the
            // first pattern and stores 1 under the mission data key ending in m_keyIndex. Taps 1
            // and 0 then join B and A, which the second pattern BC does not hold, so chat 10184
            // plays and the stitch is removed from m_dotObject.
            sew.m_dotKey = new[] { "A", "B", "C" };
            sew.m_Key1 = new[] { "AB" };
            sew.m_Key2 = new[] { "BC" };
            sew.m_Key3 = new[] { "CA", "AB" };
            sew.m_lineSprite = EngineHost.Blanks<Sprite>(sew, "Line", 3);
            sew.m_iconImage = EngineHost.Blanks<Image>(sew, "Icon", 3);
            Triggers(sew, 3);
            StartGame();
            sew = Open<AlWorkshopSewingMachineLock>(MissionName.MissionWorkshop);
            Tap(sew, 0, 1);
            Assert.Equal(1, GameDataManager.GetMissionData("AlWorkshopSewingMachineLockm_keyIndex", 0));
            Tap(sew, 1, 0);
            Assert.Equal(Line("10184"), Chat());
            EndChat();
            Assert.Equal(0, sew.m_dotObject.transform.childCount);
            // Taps 2, 1, 2 and 0 leave the machine closed. The closing taps 1 and 0 join B and A,
            // and the lock then saves.
            Tap(sew, 2, 1, 2, 0);
            Assert.False(Saved("AlWorkshopSewingMachineLock"));
            Tap(sew, 1, 0);
            Assert.True(Saved("AlWorkshopSewingMachineLock"));
        }
    }

    /// <summary>
    /// Draws strokes on the brig-room refrigerator lock's nine-point grid and checks that only the
    /// full spell opens it.
    /// </summary>
    public class BrigRefrigeratorTests : SceneTest
    {
        /// <summary>
        /// Plays one drag over the given grid points, numbered 1 to 9 row by row from the top left.
        /// The drag begins at the first point, and each further point is set as Input.mousePosition
        /// before an OnDrag call, since the event's position stays at the first point; the drag
        /// ends after the last point.
        /// </summary>
        static void Stroke(BrigRoomRefrigeratorLock lk, params int[] pos)
        {
            // Maps a point to local coordinates 100 units apart around the centre, then through
            // m_Trans into world space: point 1 is (-100, 100), point 5 is (0, 0) and point 8 is
            // (0, -100).
            Vector2 At(int p) { return lk.m_Trans.TransformPoint(new Vector3(((p - 1) % 3 - 1) * 100, (1 - (p - 1) / 3) * 100, 0)); }
            var e = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = At(pos[0]) };
            lk.OnBeginDrag(e);
            for (int i = 1; i < pos.Length; i++)
            {
                Input.mousePosition = At(pos[i]);
                lk.OnDrag(e);
            }
            lk.OnEndDrag(e);
        }

        [Fact]
        public void RefrigeratorOpensOnTheDrawnSpellAndTellsItsThreeChats()
        {
            var fridge = PopIn<BrigRoomRefrigeratorLock>(MissionName.MissionBrigRoom);
            fridge.m_OpreationName = "BrigRoomRefrigeratorLock";
            fridge.m_lightImage = EngineHost.Blanks<Image>(fridge, "Light", 9);
            StartGame();
            fridge = Open<BrigRoomRefrigeratorLock>(MissionName.MissionBrigRoom);
            // The path 1-4-7-4-5 stops one point short, and the back-and-forth 1-4-1-4-1-4 is
            // wrong. Only 1-4-7-4-5-8 opens the lock, after which chats 10200, 10201 and 10202
            // follow in order.
            Stroke(fridge, 1, 4, 7, 4, 5);
            Assert.False(Saved("BrigRoomRefrigeratorLock"));
            Stroke(fridge, 1, 4, 1, 4, 1, 4);
            Assert.False(Saved("BrigRoomRefrigeratorLock"));
            Stroke(fridge, 1, 4, 7, 4, 5, 8);
            Assert.True(Saved("BrigRoomRefrigeratorLock"));
            Next("10200");
            Next("10201");
            Next("10202");
        }
    }
}
