/*
 * Drives the monitor-room puzzles through the running game and checks chat lines, saved operations
 * and UI state. The helpers press monitor items as held clicks and detect whether any item is
 * showing a fill. The monitor test uses them to follow the game through timeouts and completed
 * rounds. The lock tests set up a popup prefab before StartGame, fetch the live instance with
 * Open, and tap digits or hands until the key matches.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class MonitorSceneTests : SceneTest
    {
        /// <summary>
        /// Each item in turn gets a pointer down, 110 press calls and a release, so items are held
        /// one after another, never together.
        /// </summary>
        static void Hold(AlComputerMonitorItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].OnPointerDown();
                for (int k = 0; k < 110; k++) items[i].OnClickPress();
                items[i].OnClickRelease();
            }
        }

        /// <summary>
        /// One second of engine time runs first so fills can advance; the result is true when at
        /// least one item's Image has a fillAmount above zero, false when every fill is zero.
        /// </summary>
        static bool Armed(AlComputerMonitorItem[] items)
        {
            EngineHost.RunSeconds(1);
            return System.Array.Exists(items, a => a.GetComponent<Image>().fillAmount > 0);
        }

        [Fact]
        public void MonitorGameRestartsAfterEachTimeoutAndSavesWhenEveryRoundIsHeld()
        {
            AlComputerMonitor prefab = PopIn<AlComputerMonitor>(MissionName.MissionMonitoRoom);
            // m_randNumber gets two entries, and Hold runs twice below before the save is
            // asserted.
            prefab.m_randNumber = new[] { 1, 2 };
            prefab.m_monitorItems = EngineHost.Blanks<AlComputerMonitorItem>(prefab, "Monitor", 3);
            // Armed reads each item's Image, so every blank item needs one; without it
            // GetComponent<Image>() would return null there.
            foreach (var item in prefab.m_monitorItems) item.gameObject.AddComponent<Image>();
            StartGame();
            Scene<MissionMonitoRoom>(MissionName.MissionMonitoRoom);
            Assert.Equal(Line("10170"), Chat());
            EndChat();
            // The live monitor comes from the current mission's first pop, not from the prefab set
            // up above.
            var monitor = (AlComputerMonitor)MissionManager.Instance.m_MissionNow.m_Pops[0];
            foreach (var item in monitor.m_monitorItems)
            {
                // Routing each item's press-over and time-over events to the monitor's handlers
                // lets the held presses and timeouts below reach the monitor.
                item.onClickPressOver.AddListener(monitor.onClickPressOver);
                item.onClickTimeOver.AddListener(monitor.onClickTimeOver);
            }
            monitor.Btn_Open();
            Assert.True(Armed(monitor.m_monitorItems));

            // Eleven more seconds on top of the one spent in Armed bring the timeout chat line;
            // after it closes, the items must be filling again.
            EngineHost.RunSeconds(11);
            Assert.Equal(Line("10156"), Chat());
            EndChat();
            Assert.True(Armed(monitor.m_monitorItems));
            // A further 13 seconds checks that rearming repeats after later timeouts, not only
            // after the first.
            EngineHost.RunSeconds(13);
            Assert.True(Armed(monitor.m_monitorItems));

            // The save, the closing chat line and the deactivated monitor are asserted only after
            // the second full pass.
            Hold(monitor.m_monitorItems);
            Hold(monitor.m_monitorItems);
            Assert.True(Saved("AlComputerMonitor"));
            Assert.Equal(Line("10157"), Chat());
            EndChat();
            Assert.False(monitor.gameObject.activeSelf);
        }
    }
}

namespace Welrolio.Tests
{
    public class MonitorRoomLockTests : SceneTest
    {
        [Fact]
        public void ComputerStartsOnItsCodeAndDeleteTakesBackADigit()
        {
            var pc = PopIn<AlComputerStartingUp>(MissionName.MissionMonitoRoom);
            pc.m_OpreationName = "AlComputerStartingUp";
            pc.m_Key = "2580";
            pc.m_CorrectKeys = "";
            Triggers(pc, 10);
            StartGame();
            pc = Open<AlComputerStartingUp>(MissionName.MissionMonitoRoom);
            // Digits append in tap order, so 2, 5, 9 reads "259"; Delete drops it to "25", then 8
            // gives "258", which is not the key, and 0 completes "2580".
            Tap(pc, 2, 5, 9);
            Assert.Equal("259", pc.m_ContentText.text);
            pc.Btn_Delete();
            Tap(pc, 8);
            Assert.False(Saved("AlComputerStartingUp"));
            Tap(pc, 0);
            Assert.True(Saved("AlComputerStartingUp"));
        }

        [Fact]
        public void ClockOpensWhenBothHandsPointAtTheKey()
        {
            var clock = PopIn<AlMonitoClockLock>(MissionName.MissionMonitoRoom);
            clock.m_OpreationName = "AlMonitoClockLock";
            clock.m_MaxKey = 12;
            clock.m_Key = new[] { 3, 1 };
            clock.m_initKey = new[] { 0, 0 };
            clock.m_Trans = EngineHost.Blanks<RectTransform>(clock, "Hand", 2);
            Triggers(clock, 2);
            StartGame();
            clock = Open<AlMonitoClockLock>(MissionName.MissionMonitoRoom);
            // Two taps on each index do not match the key {3, 1}, so nothing is saved.
            Tap(clock, 0, 0, 1, 1);
            Assert.False(Saved("AlMonitoClockLock"));
            clock.LockReset();
            // After LockReset, one tap on index 1 and three on index 0 match the key; the save
            // appears only on the last tap.
            Tap(clock, 1, 0, 0);
            Assert.False(Saved("AlMonitoClockLock"));
            Tap(clock, 0);
            Assert.True(Saved("AlMonitoClockLock"));
            // localEulerAngles reports z within 0 to 360, so a reading of 270 minus 360 gives -90;
            // three of the twelve m_MaxKey steps make a quarter turn, compared to one decimal
            // place.
            Assert.Equal(-90, clock.m_Trans[0].localEulerAngles.z - 360, 1);
        }

        [Fact]
        public void DoorPasswordClearsAWrongCodeAndTheRightOneLeadsToTheBrig()
        {
            var door = PopIn<DoorGraphPasswordLock>(MissionName.SecondFloorPassage1);
            door.m_OpreationName = "DoorGraphPasswordLock";
            door.m_Key = "1234";
            door.m_CorrectKeys = "";
            Triggers(door, 10);
            StartGame();
            door = Open<DoorGraphPasswordLock>(MissionName.SecondFloorPassage1);
            // The reversed code is as long as the key, and Btn_Clear must leave the display empty
            // before the right code is tapped.
            Tap(door, 4, 3, 2, 1);
            door.Btn_Clear();
            Assert.Equal("", door.m_ContentText.text);
            Tap(door, 1, 2, 3, 4);
            Assert.True(Saved("DoorGraphPasswordLock"));
            // The right code also switches the current mission to the brig room and opens chat
            // 10029.
            Assert.Equal(MissionName.MissionBrigRoom, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.Equal(Line("10029"), Chat());
        }
    }
}
