/*
 * Covers each lock puzzle type. Every test builds a lock prefab through Prefab<T>, sets its key
 * and parts, opens it as a bag popup with OpenBagPop, and drives it with Click, Tap or Drag. It
 * then checks that the lock's operation name is saved as done only when the key is met. Several
 * tests close and destroy the popup and open it again to show that the solved or partly solved
 * state is rebuilt from saved data. Drag and Parts are shared helpers for the drag-based locks and
 * are reached from other tests as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class LockTests : SceneTest
    {
        [Fact]
        public void OpeningALockSavesGivesTakesShowsAndCloses()
        {
            StartGame();
            // The towel is put in the bag first so that opening the lock has an item to take away.
            Bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Inlet_Towel"), false);
            LockClickBase prefab = Prefab<LockClickBase>("LockCommon");
            prefab.m_OpreationName = "CommonLock";
            prefab.m_OpreationCompleteName = new[] { "CommonLockDone" };
            prefab.m_Key = "0";
            // A single trigger with key "0" means one click on trigger 0 opens the lock.
            Triggers(prefab, 1);
            prefab.m_GetItemName = new[] { "Welrolio_Inlet_GateKey" };
            prefab.m_DeleteItemNames = new[] { "Welrolio_Inlet_Towel" };
            prefab.m_ShowImages = EngineHost.Blanks<Image>(prefab, "Show", 1);
            prefab.m_HideImages = EngineHost.Blanks<Image>(prefab, "Hide", 1);
            // The shown image starts transparent so that its alpha reaching 1 proves the lock
            // revealed it.
            prefab.m_ShowImages[0].color = new Color(1, 1, 1, 0);
            prefab.m_finishTextId = "101";
            prefab.m_DramaTextId = "10002";
            prefab.m_CompleteClose = true;
            LockClickBase lockPop = OpenBagPop(prefab);
            Assert.True(lockPop.gameObject.activeSelf);

            Click(lockPop.m_Triggers[0]);
            // Within 0.6 seconds both the lock's flag and its completion flag are saved. The gate
            // key is given, the towel is taken, the shown and hidden images swap alpha, the
            // trigger stops catching clicks and the finish text 101 appears on top.
            EngineHost.RunSeconds(0.6f);

            Assert.True(GameDataManager.GetOpreationData("CommonLock") && GameDataManager.GetOpreationData("CommonLockDone"));
            Assert.True(Bag.HasItem("Welrolio_Inlet_GateKey"));
            Assert.False(Bag.HasItem("Welrolio_Inlet_Towel"));
            Assert.Equal(1, lockPop.m_ShowImages[0].color.a);
            Assert.Equal(0, lockPop.m_HideImages[0].color.a);
            Assert.False(lockPop.m_Triggers[0].raycastTarget);
            Assert.Equal(LanguageManager.Instance.GetText("101"), UIRoot.Instance.m_TopText.text);
            EngineHost.RunSeconds(1);
            // After another second the lock closes itself and the drama 10002 starts with its
            // first chat line.
            Assert.False(lockPop.gameObject.activeSelf);
            Window_Chat chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            Assert.Equal(LanguageManager.Instance.GetText(GameDataManager.m_ChatParagraphDic["10002"].ChatIDS[0]), chat.m_ContentText.text);

            // The destroyed popup is rebuilt from the prefab and the saved flag, and comes back
            // already in its solved look.
            MissionManager.Instance.DestroyBagPop("LockCommon");
            EngineHost.Frame();
            lockPop = OpenBagPop(prefab);
            Assert.False(lockPop.m_Triggers[0].raycastTarget);
            Assert.Equal(1, lockPop.m_ShowImages[0].color.a);
            Assert.Equal(0, lockPop.m_HideImages[0].color.a);
        }
    
        [Fact]
        public void ClickLockOpensOnItsCodeAndAWrongCodeFlashesAndResets()
        {
            StartGame();
            LockClickBase prefab = Prefab<LockClickBase>("LockClick");
            prefab.m_OpreationName = "ClickLock";
            prefab.m_Key = "120";
            Triggers(prefab, 3);
            LockClickBase lockPop = OpenBagPop(prefab);

            // Taps 1, 2, 1 make "121" against the key "120". The wrong third press disables the
            // triggers for half a second and clears the input, so 1, 2, 0 afterwards opens the
            // lock from scratch.
            Tap(lockPop, 1, 2);
            Click(lockPop.m_Triggers[1]);
            Assert.False(lockPop.m_Triggers[0].raycastTarget);
            EngineHost.RunSeconds(0.5f);
            Assert.True(lockPop.m_Triggers[0].raycastTarget);
            Assert.False(GameDataManager.GetOpreationData("ClickLock"));
            Tap(lockPop, 1, 2, 0);
            Assert.True(GameDataManager.GetOpreationData("ClickLock"));
            // A solved click lock leaves its buttons non-interactable.
            Assert.False(lockPop.m_Triggers[0].GetComponent<Button>().interactable);
        }

        [Fact]
        public void ChessMoveLockSlidesPiecesSidewaysDiagonallyOrDownIntoTheEmptyCellButNotWalls()
        {
            StartGame();
            LockChessMoveBase prefab = Prefab<LockChessMoveBase>("LockChessMove");
            prefab.m_OpreationName = "ChessLock";
            Triggers(prefab, 6);
            prefab.m_MoveTrans = EngineHost.Blanks<RectTransform>(prefab, "Piece", 4);
            // Six cells in three columns 100 units apart, with -1 marking the empty cell. The part
            // at m_MoveTrans[3] starts at (200, -100), column 2 of row 1, the cell holding 4 in
            // m_MyKey.
            prefab.m_ColCount = 3;
            prefab.m_Distance = new Vector2(100, 100);
            prefab.m_MyKey = new[] { 0, 1, 2, -1, 3, 4 };
            prefab.m_Key = new[] { 1, 4, 0, -1, 3, 2 };
            LockChessMoveBase lockPop = OpenBagPop(prefab);
            Assert.Equal(new Vector2(200, -100), lockPop.m_MoveTrans[3].anchoredPosition);

            // Tapping the empty cell and then the far cell 5 changes nothing.
            Tap(lockPop, 3, 5);
            Assert.Equal(new[] { 0, 1, 2, -1, 3, 4 }, lockPop.m_MyKey);
            // After taps on cells 1 and 5 the value 4 sits in cell 1, and the part follows to
            // (100, 0), column 1 of row 0. One more tap on cell 2 brings m_MyKey to the key.
            Tap(lockPop, 1, 5);
            Assert.Equal(new[] { 1, 4, 2, -1, 3, 0 }, lockPop.m_MyKey);
            Assert.Equal(new Vector2(100, 0), lockPop.m_MoveTrans[3].anchoredPosition);
            Assert.False(GameDataManager.GetOpreationData("ChessLock"));
            Tap(lockPop, 2);
            Assert.True(GameDataManager.GetOpreationData("ChessLock"));
        }

        [Fact]
        public void EnglishWordLockOpensOnTheWordInAnyCase()
        {
            StartGame();
            LockEnglishWordBase prefab = Prefab<LockEnglishWordBase>("LockEnglishWord");
            prefab.m_OpreationName = "WordLock";
            prefab.m_Key = "Cat";
            prefab.m_CorrectKeys = string.Empty;
            // The key case does not matter, and m_maxKey caps the entry at three letters, so "d"
            // after "cab" is ignored.
            prefab.m_maxKey = 3;
            LockEnglishWordBase lockPop = OpenBagPop(prefab);

            foreach (string key in new[] { "c", "a", "b", "d" }) lockPop.Btn_TriggerClick(key);
            Assert.Equal("cab", lockPop.m_ContentText.text);
            // Delete removes the last letter and Clear empties the entry. Typing "CAT" then
            // matches the key "Cat".
            lockPop.Btn_Delete();
            Assert.Equal("ca", lockPop.m_ContentText.text);
            lockPop.Btn_Clear();
            foreach (string key in new[] { "C", "A", "T" }) lockPop.Btn_TriggerClick(key);
            Assert.True(GameDataManager.GetOpreationData("WordLock"));
        }

        internal static void Drag(DragBase part, Vector2 to)
        {
            // The same pointer data is sent for begin, drag and end, so every drag is a single
            // jump straight to the target point.
            PointerEventData data = Pointer(to);
            part.OnBeginDrag(data);
            part.OnDrag(data);
            part.OnEndDrag(data);
        }

        /// <summary>Image blanks carrying the drag part, as the parts of the drag locks are.</summary>
        internal static T[] Parts<T>(Component owner, string name, int count) where T : DragBase
        {
            // Each part sits on an Image blank, and its m_trans is that image's RectTransform,
            // which the lock moves.
            Image[] images = EngineHost.Blanks<Image>(owner, name, count);
            T[] parts = new T[count];
            for (int i = 0; i < count; i++)
            {
                parts[i] = images[i].gameObject.AddComponent<T>();
                parts[i].m_trans = images[i].rectTransform;
            }
            return parts;
        }

        [Fact]
        public void HanoiTowerMovesTopDiscsBetweenColumnsUntilTheKeyStack()
        {
            StartGame();
            LockHanoiTowerBase prefab = Prefab<LockHanoiTowerBase>("LockHanoiTower");
            prefab.m_OpreationName = "HanoiLock";
            RectTransform[] cols = EngineHost.Blanks<RectTransform>(prefab, "Col", 3);
            HanoiTowerPart[] discs = Parts<HanoiTowerPart>(prefab, "Disc", 2);
            prefab.m_Parts = discs;
            prefab.m_Infos = new LockHaoiTowerInfo[3];
            for (int i = 0; i < 3; i++)
            {
                // Three columns sit at x of -200, 0 and 200, each 100 wide and 200 tall. Only the
                // third has a key, {0, 1}.
                cols[i].anchoredPosition = new Vector2(-200 + 200 * i, 0);
                cols[i].sizeDelta = new Vector2(100, 200);
                prefab.m_Infos[i] = new LockHaoiTowerInfo { m_VerticalLayout = cols[i], m_Key = i == 2 ? new[] { 0, 1 } : new int[0], m_MyKey = new List<HanoiTowerPart>() };
            }
            for (int i = 0; i < 2; i++)
            {
                discs[i].m_Key = i;
                discs[i].transform.SetParent(cols[0], false);
                // Disc 0, the big one, is added first and disc 1, the small one, goes on top of
                // it. Only the top disc catches raycasts.
                discs[i].GetComponent<Image>().raycastTarget = i == 1;
                prefab.m_Infos[0].m_MyKey.Add(discs[i]);
            }
            LockHanoiTowerBase lockPop = OpenBagPop(prefab);
            HanoiTowerPart big = lockPop.m_Parts[0], small = lockPop.m_Parts[1];
            Vector2[] at = new Vector2[3];
            // Column world positions are used as drag targets.
            for (int i = 0; i < 3; i++) at[i] = lockPop.m_Infos[i].m_VerticalLayout.position;

            Vector2 start = small.m_trans.anchoredPosition;
            // 400 above column 1 is outside its 200-unit height, so the small disc stays in column
            // 0 and snaps back to where it started.
            Drag(small, at[1] + new Vector2(0, 400));
            Assert.Equal(0, small.m_ColIndex);
            Assert.Equal(start, small.m_trans.anchoredPosition);
            Drag(small, at[1]);
            // Once the small disc has left, the big disc is on top of column 0 and becomes
            // draggable.
            Assert.Equal(1, small.m_ColIndex);
            Assert.True(big.m_Trigger.raycastTarget);
            Drag(big, at[2]);
            // A drop 10 across and 50 up still lands inside column 2, so the small disc is placed
            // on the big one. That matches the key {0, 1}, opens the lock and stops both discs
            // from being dragged.
            Drag(small, at[2] + new Vector2(10, 50));
            Assert.Same(lockPop.m_Infos[2].m_VerticalLayout, small.transform.parent);
            Assert.False(big.m_Trigger.raycastTarget);
            Assert.True(GameDataManager.GetOpreationData("HanoiLock"));
            Assert.False(small.m_Trigger.raycastTarget);
        }

        [Fact]
        public void JigsawLockTakesPiecesFromTheBagKeepsThemAndOpensWhenAllFit()
        {
            StartGame();
            LockJigsawBase prefab = Prefab<LockJigsawBase>("LockJigsaw");
            prefab.m_OpreationName = "JigsawLock";
            prefab.m_PartName = "Welrolio_Jigsaw_Part";
            prefab.m_NeedSetAll = true;
            // Pieces start invisible and are filled from bag items named with m_PartName plus a
            // number, each with its own target region.
            prefab.m_Parts = Parts<JigsawPart>(prefab, "Piece", 2);
            for (int i = 0; i < 2; i++)
            {
                prefab.m_Parts[i].m_Controller = prefab;
                prefab.m_Parts[i].m_RegionPos = new Vector2(100 * i, 0);
                prefab.m_Parts[i].GetComponent<Image>().color = Color.clear;
            }
            LockJigsawBase lockPop = OpenBagPop(prefab);
            Select("Welrolio_Inlet_Towel");
            // A selected item that is not a jigsaw part is refused and stays selected.
            lockPop.Btn_SetPart();
            Assert.True(Bag.IsSelect("Welrolio_Inlet_Towel"));
            Select("Welrolio_Jigsaw_Part1");
            // Part1 is taken out of the bag and shown as piece 0, which is then dropped at (60,
            // 30), away from its region at (0, 0).
            lockPop.Btn_SetPart();
            Assert.False(Bag.HasItem("Welrolio_Jigsaw_Part1"));
            Vector2 origin = lockPop.transform.position;
            Drag(lockPop.m_Parts[0], origin + new Vector2(60, 30));

            MissionManager.Instance.ClosePop();
            MissionManager.Instance.DestroyBagPop("LockJigsaw");
            EngineHost.Frame();
            lockPop = OpenBagPop(prefab);
            JigsawPart first = lockPop.m_Parts[0], second = lockPop.m_Parts[1];
            Assert.Equal(1, first.m_Trigger.color.a);
            // After the popup is destroyed and reopened, piece 0 is back, visible and at the same
            // spot, while piece 1 is still hidden.
            Assert.Equal(new Vector2(60, 30), first.m_trans.anchoredPosition);
            Assert.Equal(0, second.m_Trigger.color.a);
            Select("Welrolio_Jigsaw_Part2");
            lockPop.Btn_SetPart();
            // A drop at (105, -8), close to region (100, 0), marks the second piece complete. With
            // m_NeedSetAll the lock waits for the first piece as well.
            Drag(second, origin + new Vector2(105, -8));
            Assert.True(second.m_Complete);
            Assert.False(GameDataManager.GetOpreationData("JigsawLock"));
            Drag(first, origin + new Vector2(3, 4));
            EngineHost.RunSeconds(0.2f);
            Assert.True(GameDataManager.GetOpreationData("JigsawLock"));
            // Dropping the first piece at (3, 4) snaps it onto (0, 0), and 0.2 seconds later the
            // lock opens.
            Assert.Equal(Vector2.zero, first.m_trans.anchoredPosition);
        }

        [Fact]
        public void MazeLockNeedsItsItemThenWalksAroundTheWallsToTheEnd()
        {
            StartGame();
            LockMazeBase prefab = Prefab<LockMazeBase>("LockMaze");
            prefab.m_OpreationName = "MazeLock";
            Triggers(prefab, 4);
            // A 2-column, 4-cell maze ending at cell 3, 100 units per step. Cell 0 may move only
            // in direction 3 and cell 1 only in direction 1.
            prefab.m_ColDount = 2;
            prefab.m_FinishIndex = 3;
            prefab.m_OffsetDis = new Vector2(100, 100);
            prefab.m_MazeInfos = new[] { Moves(3), Moves(1), Moves(), Moves() };
            prefab.m_NeedToSet = true;
            prefab.m_SetItemName = "Welrolio_Inlet_GateKey";
            prefab.m_SetFloatingTextId = "102";
            prefab.m_SetTrigger.gameObject.AddComponent<Button>();
            prefab.m_ItemImage.color = Color.clear;
            LockMazeBase lockPop = OpenBagPop(prefab);

            Select("Welrolio_Inlet_Towel");
            // The wrong item only shows floating text 102, and the top text carries it. The gate
            // key is accepted and saves the SetItem flag.
            Click(lockPop.m_SetTrigger);
            Assert.Equal(LanguageManager.Instance.GetText("102"), UIRoot.Instance.m_TopText.text);
            Select("Welrolio_Inlet_GateKey");
            Click(lockPop.m_SetTrigger);
            Assert.True(GameDataManager.GetOpreationData("MazeLock" + "SetItem"));
            Click(lockPop.m_Triggers[1]);
            // The first click on cell 1 stores no position, leaving the default -1 in place. After
            // the click on cell 3 the saved position is 1, and a further click on cell 1 reaches
            // the end.
            Assert.Equal(-1, GameDataManager.GetMissionData("MazeLock" + "Pos", -1));
            Click(lockPop.m_Triggers[3]);
            Assert.Equal(1, GameDataManager.GetMissionData("MazeLock" + "Pos", -1));
            Assert.False(GameDataManager.GetOpreationData("MazeLock"));
            Click(lockPop.m_Triggers[1]);
            EngineHost.RunSeconds(0.6f);
            Assert.True(GameDataManager.GetOpreationData("MazeLock"));
            // The item image ends on cell 3: column 1 and row 1 at 100 units each give (100,
            // -100). It is fully shown.
            Assert.Equal(new Vector2(100, -100), lockPop.m_ItemImage.rectTransform.anchoredPosition);
            Assert.Equal(1, lockPop.m_ItemImage.color.a);
            // a solved maze that needs no item and has no set trigger opens at its end
            prefab.name = "LockMazeNoItem";
            // The renamed prefab opens as a separate popup from the one already open under
            // "LockMaze".
            prefab.m_NeedToSet = false;
            prefab.m_SetTrigger = null;
            Assert.Equal(new Vector2(100, -100), OpenBagPop(prefab).m_ItemImage.rectTransform.anchoredPosition);
        }

        static MazePointInfo Moves(params int[] open)
        {
            MazePointInfo info = new MazePointInfo();
            // Only the listed directions are opened on a new point; the others keep the value
            // MazePointInfo starts them with.
            foreach (int i in open) info.m_CanMove[i] = true;
            return info;
        }

        [Fact]
        public void MoveLockStepsEachPartAndOpensOnTheKeySteps()
        {
            StartGame();
            LockMoveBase prefab = Prefab<LockMoveBase>("LockMove");
            prefab.m_OpreationName = "MoveLock";
            Triggers(prefab, 2);
            prefab.m_MoveTrans = EngineHost.Blanks<RectTransform>(prefab, "Move", 2);
            prefab.m_MaxKey = 3;
            prefab.m_Key = new[] { 1, 2 };
            prefab.m_Distance = new Vector2(0, 50);
            LockMoveBase lockPop = OpenBagPop(prefab);

            // With m_MaxKey 3, four taps on part 0 wrap past 3 back to 1 and one tap on part 1
            // gives 1. Part 1 moves one 50-unit step to (0, 50), and the key {1, 2} is not yet
            // met.
            Tap(lockPop, 0, 0, 0, 0, 1);
            EngineHost.RunSeconds(0.2f);
            Assert.Equal(new Vector2(0, 50), lockPop.m_MoveTrans[1].anchoredPosition);
            Assert.False(GameDataManager.GetOpreationData("MoveLock"));
            // A second tap on part 1 makes it 2, which meets the key. Part 1 then slides to two
            // steps, (0, 100).
            Tap(lockPop, 1);
            Assert.True(GameDataManager.GetOpreationData("MoveLock"));
            EngineHost.RunSeconds(0.2f);
            Assert.Equal(new Vector2(0, 100), lockPop.m_MoveTrans[1].anchoredPosition);
        }

        [Fact]
        public void RockerLockTakesTheCellsItIsPushedToAndAWrongPathResetsIt()
        {
            StartGame();
            LockRockerBase prefab = Prefab<LockRockerBase>("LockRocker");
            prefab.m_OpreationName = "RockerLock";
            prefab.m_Key = "521";
            prefab.m_Rocker.gameObject.AddComponent<Image>();
            prefab.m_Rocker.m_Lock = prefab;
            LockRockerBase lockPop = OpenBagPop(prefab);
            RockerPart rocker = lockPop.m_Rocker;
            Vector2 origin = lockPop.transform.position;

            // Each push drags the rocker relative to where it is now and then waits half a second
            // for it to settle.
            Action<Vector2> push = by =>
            {
                Drag(rocker, origin + rocker.m_trans.anchoredPosition + by);
                EngineHost.RunSeconds(0.5f);
            };

            // These three pushes follow a wrong path, so the rocker is reset to the centre with
            // column index 1 and the lock stays shut.
            push(new Vector2(-70, 0));
            push(new Vector2(5, -60));
            push(new Vector2(0, 70));
            Assert.Equal(Vector2.zero, rocker.m_trans.anchoredPosition);
            Assert.Equal(1, rocker.m_NowColIndex);
            Assert.False(GameDataManager.GetOpreationData("RockerLock"));
            push(new Vector2(60, 0));
            // A push of 60 moves a whole 100-unit cell to the right, and the pushes after it take
            // the rocker along the key "521" to (0, 100).
            Assert.Equal(new Vector2(100, 0), rocker.m_trans.anchoredPosition);
            push(new Vector2(0, 80));
            push(new Vector2(-70, 0));
            Assert.True(GameDataManager.GetOpreationData("RockerLock"));
            Assert.Equal(new Vector2(0, 100), rocker.m_trans.anchoredPosition);
        }

        [Fact]
        public void RotateLockTurnsEachTriggerAQuarterAndOpensOnTheKeyTurns()
        {
            StartGame();
            LockRotateBase prefab = Prefab<LockRotateBase>("LockRotate");
            prefab.m_OpreationName = "RotateLock";
            Triggers(prefab, 2);
            prefab.m_MaxKey = 4;
            prefab.m_Key = new[] { 1, 2 };
            LockRotateBase lockPop = OpenBagPop(prefab);

            // With m_MaxKey 4 each click turns a trigger one quarter. One click on each gives {1,
            // 1}, and the second click on trigger 1 gives the key {1, 2}.
            Click(lockPop.m_Triggers[0]);
            Click(lockPop.m_Triggers[1]);
            Assert.False(GameDataManager.GetOpreationData("RotateLock"));
            EngineHost.Frame();
            Click(lockPop.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("RotateLock"));
            EngineHost.RunSeconds(0.2f);
            // Each quarter turn is -90 degrees, so one turn reads 270 and two read 180.
            Assert.Equal(270, lockPop.m_Triggers[0].rectTransform.localEulerAngles.z, 3);
            Assert.Equal(180, lockPop.m_Triggers[1].rectTransform.localEulerAngles.z, 3);
        }

        [Fact]
        public void RotateTriggerLockStartsFromItsTurnsAndResetsToThem()
        {
            StartGame();
            LockRotateTriggerBase prefab = Prefab<LockRotateTriggerBase>("LockRotateTrigger");
            prefab.m_OpreationName = "RotateTriggerLock";
            Triggers(prefab, 2);
            prefab.m_Trans = EngineHost.Blanks<RectTransform>(prefab, "Dial", 2);
            prefab.m_MaxKey = 4;
            prefab.m_initKey = new[] { 1, 0 };
            prefab.m_Key = new[] { 2, 1 };
            LockRotateTriggerBase lockPop = OpenBagPop(prefab);
            // Dial 0 starts already turned once, from m_initKey, so it reads 270.
            Assert.Equal(270, lockPop.m_Trans[0].localEulerAngles.z, 3);
            GameObject reset = UIRoot.Instance.m_ResetImage.gameObject;
            // The reset image shows while this lock is open and hides when the popup closes.
            Assert.True(reset.activeSelf);
            MissionManager.Instance.ClosePop();
            Assert.False(reset.activeSelf);
            OpenBagPop(prefab);

            Tap(lockPop, 1, 1);
            // After two taps on dial 1, reset returns it to its initial 0 turns. Taps on 0 and 1
            // then give {2, 1}, which opens the lock and hides the reset image.
            UIRoot.Instance.Btn_Reset();
            Assert.Equal(0, lockPop.m_Trans[1].localEulerAngles.z, 3);
            Tap(lockPop, 0, 1);
            Assert.True(GameDataManager.GetOpreationData("RotateTriggerLock"));
            Assert.False(reset.activeSelf);
            Assert.Equal(180, lockPop.m_Trans[0].localEulerAngles.z, 3);
            Assert.Equal(270, lockPop.m_Trans[1].localEulerAngles.z, 3);
        }

        [Fact]
        public void SelectLockOpensWhenExactlyTheKeyTriggersAreSelected()
        {
            StartGame();
            LockSelectBase prefab = Prefab<LockSelectBase>("LockSelect");
            prefab.m_OpreationName = "SelectLock";
            Triggers(prefab, 3);
            prefab.m_Key = new List<int> { 0, 2 };
            LockSelectBase lockPop = OpenBagPop(prefab);

            // Selecting 0 and 1 gives a set with an extra member, so the lock stays shut. A
            // selected trigger turns grey and is white again when tapped a second time.
            Tap(lockPop, 0, 1);
            Assert.Equal(Color.grey, lockPop.m_Triggers[1].color);
            Assert.False(GameDataManager.GetOpreationData("SelectLock"));
            Tap(lockPop, 1);
            Assert.Equal(Color.white, lockPop.m_Triggers[1].color);
            // Now exactly 0 and 2 are selected, which matches the key.
            Tap(lockPop, 2);
            Assert.True(GameDataManager.GetOpreationData("SelectLock"));
        }

        [Fact]
        public void SequenceLockChecksTheOrderOnStartAndForgetsAWrongOne()
        {
            StartGame();
            LockSequenceBase prefab = Prefab<LockSequenceBase>("LockSequence");
            prefab.m_OpreationName = "SequenceLock";
            Triggers(prefab, 3);
            prefab.m_Key = "201";
            LockSequenceBase lockPop = OpenBagPop(prefab);

            // 2 then 0 is a short, wrong order for the key "201". Start rejects it and forgets it,
            // and taps alone never open the lock.
            Tap(lockPop, 2, 0);
            lockPop.Btn_StartClick();
            Tap(lockPop, 2, 0, 1);
            Assert.False(GameDataManager.GetOpreationData("SequenceLock"));
            lockPop.Btn_StartClick();
            Tap(lockPop, 2, 0, 1);
            lockPop.Btn_StartClick();
            Assert.True(GameDataManager.GetOpreationData("SequenceLock"));
        }

        [Fact]
        public void SetItemLockTakesEachItemInItsPlaceAndGivesItBack()
        {
            StartGame();
            LockSetItemBase prefab = Prefab<LockSetItemBase>("LockSetItem");
            prefab.m_OpreationName = "SetItemLock";
            Triggers(prefab, 2);
            prefab.m_ItemNames = new[] { "Welrolio_Inlet_Towel", "Welrolio_Inlet_GateKey" };
            LockSetItemBase lockPop = OpenBagPop(prefab);

            Select("Welrolio_Inlet_Towel");
            // Each trigger takes only the item at its index in m_ItemNames, so the towel is
            // refused by trigger 1 and stays selected.
            Click(lockPop.m_Triggers[1]);
            Assert.True(Bag.IsSelect("Welrolio_Inlet_Towel"));
            Click(lockPop.m_Triggers[0]);
            Assert.False(Bag.HasItem("Welrolio_Inlet_Towel"));
            // Clicking a filled place again gives the item back to the bag.
            Click(lockPop.m_Triggers[0]);
            Assert.True(Bag.HasItem("Welrolio_Inlet_Towel"));
            MissionManager.Instance.ClosePop();
            MissionManager.Instance.DestroyBagPop("LockSetItem");
            EngineHost.Frame();
            lockPop = OpenBagPop(prefab);

            Select("Welrolio_Inlet_Towel");
            Click(lockPop.m_Triggers[0]);
            Select("Welrolio_Inlet_GateKey");
            Click(lockPop.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("SetItemLock"));
            Assert.False(Bag.HasItem("Welrolio_Inlet_GateKey"));
            // Filling both places opens the lock and saves the gate key's place under the name
            // plus "Set1".
            Assert.Equal(1, GameDataManager.GetMissionData("SetItemLock" + "Set1", -1));
        }

        [Fact]
        public void SliderTextLockRollsEachDigitAndOpensWhenTheLastRollEnds()
        {
            StartGame();
            LockSliderText prefab = Prefab<LockSliderText>("LockSliderText");
            prefab.m_OpreationName = "SliderLock";
            Triggers(prefab, 2);
            prefab.m_ContentTrans = EngineHost.Blanks<RectTransform>(prefab, "Digits", 2);
            prefab.m_ItemSpace = 40;
            prefab.m_Key = new[] { 3, 1 };
            LockSliderText lockPop = OpenBagPop(prefab);

            // One tap on digit 1 and three on digit 0 give {3, 1}, and the lock opens once the
            // 0.2-second roll ends. Digit 0 has rolled 3 × 40 = 120 units.
            Tap(lockPop, 1, 0, 0, 0);
            EngineHost.RunSeconds(0.2f);
            Assert.True(GameDataManager.GetOpreationData("SliderLock"));
            Assert.Equal(120, lockPop.m_ContentTrans[0].anchoredPosition.y, 3);
        }

        [Fact]
        public void SpriteLockCyclesSpritesAndOpensOnTheKeySprites()
        {
            StartGame();
            LockSpriteBase prefab = Prefab<LockSpriteBase>("LockSprite");
            prefab.m_OpreationName = "SpriteLock";
            Triggers(prefab, 2);
            prefab.m_mainTrigger = EngineHost.Blanks<Image>(prefab, "Main", 1);
            prefab.m_Sprites = EngineHost.Blanks<Sprite>(prefab, "Face", 3);
            prefab.m_Key = new[] { 2, 1 };
            LockSpriteBase lockPop = OpenBagPop(prefab);

            // The main image mirrors the last tapped trigger: trigger 1 after one tap shows sprite
            // 1.
            Tap(lockPop, 0, 1);
            Assert.Same(lockPop.m_Sprites[1], lockPop.m_mainTrigger[0].sprite);
            // LockReset puts every trigger back to the first sprite.
            lockPop.LockReset();
            Assert.Same(lockPop.m_Sprites[0], lockPop.m_Triggers[1].sprite);
            // One tap on trigger 1 and two on trigger 0 give {2, 1}, and the main image shows the
            // sprite of the last tapped trigger, sprite 2.
            Tap(lockPop, 1, 0, 0);
            Assert.True(GameDataManager.GetOpreationData("SpriteLock"));
            Assert.Same(lockPop.m_Sprites[2], lockPop.m_mainTrigger[0].sprite);
        }

        [Fact]
        public void SwapLockSwapsTwoPicksAndOpensOnAKeyOrder()
        {
            StartGame();
            LockSwapBase prefab = Prefab<LockSwapBase>("LockSwap");
            prefab.m_OpreationName = "SwapLock";
            Triggers(prefab, 3);
            prefab.m_Texts = EngineHost.Blanks<Text>(prefab, "Number", 3);
            prefab.m_Keys = new[] { "231", "312" };
            LockSwapBase lockPop = OpenBagPop(prefab);

            // The first tap picks a trigger and greys it. The second tap swaps the two numbers, so
            // text 0 now reads "2", and clears the pick.
            Tap(lockPop, 0);
            Assert.Equal(Color.grey, lockPop.m_Triggers[0].color);
            Tap(lockPop, 1);
            Assert.Equal("2", lockPop.m_Texts[0].text);
            Assert.Equal(Color.white, lockPop.m_Triggers[0].color);
            Assert.False(GameDataManager.GetOpreationData("SwapLock"));
            // Swapping positions 2 and 1 leaves text 2 reading "1" and the order matching one of
            // the keys.
            Tap(lockPop, 2, 1);
            Assert.Equal("1", lockPop.m_Texts[2].text);
            Assert.True(GameDataManager.GetOpreationData("SwapLock"));
        }

        [Fact]
        public void TextLockCountsEachDigitUpAndOpensOnTheCode()
        {
            StartGame();
            LockTextBase prefab = Prefab<LockTextBase>("LockText");
            prefab.m_OpreationName = "TextLock";
            Triggers(prefab, 2);
            prefab.m_Texts = EngineHost.Blanks<Text>(prefab, "Digit", 2);
            prefab.m_Key = new[] { 1, 2 };
            LockTextBase lockPop = OpenBagPop(prefab);

            // One tap on digit 0 and two on digit 1 count them up to {1, 2}, the key.
            Tap(lockPop, 1, 0, 1);
            Assert.Equal("2", lockPop.m_Texts[1].text);
            Assert.True(GameDataManager.GetOpreationData("TextLock"));
        }

        [Fact]
        public void TextSymbolLockOpensOnlyOnATrueEquation()
        {
            StartGame();
            LockTextSymbolBase prefab = Prefab<LockTextSymbolBase>("LockTextSymbol");
            prefab.m_OpreationName = "SymbolLock";
            Triggers(prefab, 5);
            prefab.m_Texts = EngineHost.Blanks<Text>(prefab, "Symbol", 5);
            // Index 0 is a blank and 5 is "=", and m_MaxKey 6 makes the sixth tap wrap back to the
            // blank. The key {2, 4, 1, 5, 4} reads "-", "/", "+", "=", "/".
            prefab.m_textSprite = new[] { "", "+", "-", "*", "/", "=" };
            prefab.m_MaxKey = 6;
            prefab.m_MyKey = new int[5];
            prefab.m_Key = new[] { 2, 4, 1, 5, 4 };
            LockTextSymbolBase lockPop = OpenBagPop(prefab);

            // 11-4/4-1=33/3 is false
            Tap(lockPop, 0, 0, 1, 1, 1, 1, 2, 2, 3, 3, 3, 3, 3, 4, 4, 4, 4);
            // Two taps put "-" in slot 2, so the equation is false and the lock stays shut.
            Assert.Equal("-", lockPop.m_Texts[2].text);
            Assert.False(GameDataManager.GetOpreationData("SymbolLock"));
            // through 11-4/4*1, 11-4/4/1, two "=" and a blank to 11-4/4+1=33/3
            Tap(lockPop, 2, 2, 2, 2);
            Assert.False(GameDataManager.GetOpreationData("SymbolLock"));
            // The fifth tap on slot 2 brings it to index 1, "+", so m_MyKey matches the key.
            Tap(lockPop, 2);
            Assert.True(GameDataManager.GetOpreationData("SymbolLock"));
        }

        [Fact]
        public void MagnifierMovesTheBigPictureAgainstItsDragInsideItsBounds()
        {
            StartGame();
            LockClickBase prefab = Prefab<LockClickBase>("MagnifierPop");
            prefab.m_OpreationName = "MagnifierPop";
            MagnifierBase prefabGlass = Parts<MagnifierBase>(prefab, "Glass", 1)[0];
            prefabGlass.m_MaskTrans = EngineHost.Blanks<RectTransform>(prefab, "Mask", 1)[0];
            prefabGlass.m_BigPicTrans = EngineHost.Blanks<RectTransform>(prefab, "BigPic", 1)[0];
            // The mask is 100 square, the big picture is 500 by 300 and the pixel rate is 2.
            prefabGlass.m_MaskTrans.sizeDelta = new Vector2(100, 100);
            prefabGlass.m_BigPicTrans.sizeDelta = new Vector2(500, 300);
            prefabGlass.m_PixelRate = new Vector2(2, 2);
            MagnifierBase glass = OpenBagPop(prefab).GetComponentInChildren<MagnifierBase>();
            Vector2 origin = glass.transform.parent.position;

            Drag(glass, origin + new Vector2(30, -20));
            Assert.Equal(new Vector2(30, -20), glass.m_MaskTrans.anchoredPosition);
            // The glass follows the drag to (30, -20), while the picture moves the opposite way at
            // the rate 2, to (-60, 40).
            Assert.Equal(new Vector2(-60, 40), glass.m_BigPicTrans.anchoredPosition);
            Drag(glass, origin + new Vector2(500, 500));
            // A far drag is clamped. The picture can move at most (500 − 100) / 2 = 200 and (300 −
            // 100) / 2 = 100, so it stops at (-200, -100). Divided by the rate 2, those limits
            // hold the glass at (100, 50).
            Assert.Equal(new Vector2(100, 50), glass.m_trans.anchoredPosition);
            Assert.Equal(new Vector2(-200, -100), glass.m_BigPicTrans.anchoredPosition);
        }
    }
}
