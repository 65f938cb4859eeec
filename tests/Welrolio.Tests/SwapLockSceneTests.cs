/*
 * Drives three swap locks through a started game. Tapping two triggers exchanges their values in
 * the lock's m_MyKey, and the lock saves its m_OpreationName once m_MyKey equals m_Key. Each test
 * configures its popup before StartGame, then works on the live popup and reads the result from
 * trigger text, trigger sprites, the saved flag or the batten's position.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class SwapLockSceneTests : SceneTest
    {
        [Fact]
        public void ToothbrushLockKeepsItsPopupUntilTheNumbersAreSwappedRight()
        {
            var brush = PopIn<InletToothbrushLock>(MissionName.MissionInlet);
            brush.m_OpreationName = "InletToothbrushLock";
            brush.m_OpenPopName = "OpenInletToothbrushLock";
            // The two taps below swap positions 0 and 1, giving {1,3,2}, and then positions 1 and
            // 2, giving {1,2,3}, which matches m_Key and opens the lock.
            brush.m_Key = new[] { 1, 2, 3 };
            brush.m_MyKey = new[] { 3, 1, 2 };
            // Gives each of the three triggers a Text child named numberText, the child looked up
            // by name to read a trigger's shown number.
            foreach (Image t in Triggers(brush, 3)) EngineHost.Blanks<Text>(t, "numberText", 1)[0].name = "numberText";
            StartGame();
            EndChat();
            // Takes the popup the running mission holds in m_Pops, so the taps and checks act on
            // the live lock rather than on the one configured above.
            brush = (InletToothbrushLock)MissionManager.Instance.m_MissionNow.m_Pops[0];
            brush.Btn_Open();
            Assert.Equal(Line("10005"), Chat());
            EndChat();
            // Closing while the lock is unsolved plays chat 10052 and leaves the popup open; once
            // it is solved, closing hides it.
            brush.Btn_Close();
            Assert.Equal(Line("10052"), Chat());
            EndChat();
            Assert.True(brush.gameObject.activeSelf);
            Tap(brush, 0, 1);
            Assert.Equal("1", brush.m_Triggers[0].transform.Find("numberText").GetComponent<Text>().text);
            Tap(brush, 1, 2);
            Assert.True(Saved("InletToothbrushLock"));
            brush.Btn_Close();
            Assert.False(brush.gameObject.activeSelf);
        }

        [Fact]
        public void ExchangeLockSwapsPicturesAndResetsToTheStart()
        {
            var swap = PopIn<ExchangeLock>(MissionName.MissionDiningRoom);
            swap.m_OpreationName = "ExchangeLock";
            swap.m_Sprites = EngineHost.Blanks<Sprite>(swap, "Pic", 3);
            swap.m_Key = new[] { 0, 1, 2 };
            // Swapping 0 and 1 gives {1,2,0}, so trigger 0 shows sprite 1, and LockReset returns
            // to {2,1,0}. Tapping trigger 0 twice leaves the lock unsolved. Swapping 2 and 0 gives
            // {0,1,2}, which opens it.
            swap.m_MyKey = new[] { 2, 1, 0 };
            swap.m_shadow = EngineHost.Blanks<Image>(swap, "Shadow", 3);
            Triggers(swap, 3);
            StartGame();
            swap = Open<ExchangeLock>(MissionName.MissionDiningRoom);
            Tap(swap, 0, 1);
            Assert.Equal(swap.m_Sprites[1], swap.m_Triggers[0].sprite);
            swap.LockReset();
            Assert.Equal(swap.m_Sprites[2], swap.m_Triggers[0].sprite);
            Tap(swap, 0, 0);
            Assert.False(Saved("ExchangeLock"));
            Tap(swap, 2, 0);
            Assert.True(Saved("ExchangeLock"));
        }

        [Fact]
        public void BattenLockSwapsPiecesAndLiftsTheBattenWhenRight()
        {
            var swap = PopIn<EXChanageLock>(MissionName.MissionWorkshop);
            swap.m_OpreationName = "EXChanageLock";
            swap.m_spriste = EngineHost.Blanks<Sprite>(swap, "Pic", 3);
            swap.m_Key = new[] { 0, 1, 2 };
            // Swapping 2 and 0 turns {1,0,2} into {2,0,1}. After LockReset, swapping 1 and 0 gives
            // {0,1,2}, the solution.
            swap.m_MyKey = new[] { 1, 0, 2 };
            swap.m_FullTriggers = EngineHost.Blanks<Image>(swap, "Full", 3);
            Triggers(swap, 3);
            StartGame();
            swap = Open<EXChanageLock>(MissionName.MissionWorkshop);
            Tap(swap, 2, 0);
            Assert.Equal(new[] { 2, 0, 1 }, swap.m_MyKey);
            swap.LockReset();
            Tap(swap, 1, 0);
            Assert.Equal(swap.m_spriste[0], swap.m_FullTriggers[0].sprite);
            // One second of engine time passes before the checks. The batten is expected at local
            // y 250, compared to one decimal place.
            EngineHost.RunSeconds(1);
            Assert.True(Saved("EXChanageLock"));
            Assert.Equal(250, swap.m_battenObject.transform.localPosition.y, 1);
        }
    }
}
