/*
 * Solves the superintendent room's bookrack, secretaire lock, safe box and warden radio, then the
 * playground radio tuned after it. Each prefab gets its key, sprites and trigger images before
 * StartGame, and success is read back as a saved operation flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class SuperintendentSceneTests : SceneTest
    {
        [Fact]
        public void BookrackOpensOnAChainOfBooksSharingADigitAndResetsOnABreak()
        {
            var rack = PopIn<AlSuperintendentBookrack>(MissionName.MissionSuperintendentRoom);
            rack.m_OpreationName = "AlSuperintendentBookrack";
            rack.m_bookSprite = EngineHost.Blanks<Sprite>(rack, "Book", 8);
            rack.m_bookInsteadSprite = EngineHost.Blanks<Sprite>(rack, "Out", 8);
            Triggers(rack, 8);
            StartGame();
            rack = Open<AlSuperintendentBookrack>(MissionName.MissionSuperintendentRoom);
            // Taking book 6 after book 0 swaps in its Out sprite; tapping book 2 next breaks the
            // chain and puts book 6 back. Only the full order 0, 6, 1, 4, 5, 3, 7, 2 saves the
            // flag.
            Tap(rack, 0, 6);
            Assert.Equal(rack.m_bookInsteadSprite[6], rack.m_Triggers[6].sprite);
            Tap(rack, 2);
            Assert.Equal(rack.m_bookSprite[6], rack.m_Triggers[6].sprite);
            Tap(rack, 0, 6, 1, 4, 5, 3, 7);
            Assert.False(Saved("AlSuperintendentBookrack"));
            Tap(rack, 2);
            Assert.True(Saved("AlSuperintendentBookrack"));
        }

        [Fact]
        public void SecretaireOpensWhenEveryWheelShowsItsPicture()
        {
            var desk = PopIn<AlSuperintendentSecretaireLock>(MissionName.MissionSuperintendentRoom);
            desk.m_OpreationName = "AlSuperintendentSecretaire";
            desk.m_Sprites = EngineHost.Blanks<Sprite>(desk, "Pic", 4);
            desk.m_Key = new[] { 1, 2, 0 };
            desk.m_spriteTrigger = EngineHost.Blanks<Image>(desk, "Wheel", 3);
            desk.m_mainTrigger = EngineHost.Blanks<Image>(desk, "Main", 2);
            Triggers(desk, 3);
            StartGame();
            desk = Open<AlSuperintendentSecretaireLock>(MissionName.MissionSuperintendentRoom);
            // After these taps wheel 2 shows 1, wheel 0 shows 1 and wheel 1 shows 2, so only wheel
            // 2 misses key {1, 2, 0}. With four pictures, three more taps take it through 2 and 3
            // and back to 0.
            Tap(desk, 2, 0, 1, 1);
            Assert.False(Saved("AlSuperintendentSecretaire"));
            Assert.Equal(desk.m_Sprites[1], desk.m_spriteTrigger[2].sprite);
            Tap(desk, 2, 2, 2);
            Assert.True(Saved("AlSuperintendentSecretaire"));
        }

        [Fact]
        public void SafeBoxGearsTurnWhileOneIsHeldAndOpenOnTheRightStop()
        {
            var box = PopIn<SuperintendentRoomSafeBox>(MissionName.MissionSuperintendentRoom);
            box.transform.parent.GetComponent<MissionSuperintendentRoom>().m_safeBox = box;
            box.m_OpreationName = "SuperintendentRoomSafeBox";
            box.m_MaxKey = 8;
            box.m_Key = new[] { 2, 0, 0, 2 };
            box.m_MyKey = new[] { 0, 0, 0, 2 };
            box.m_roatateTrans = EngineHost.Blanks<RectTransform>(box, "Gear", 4);
            StartGame();
            // Taps through the chat from the start and then the one on entering the room, before
            // the box is touched.
            EndChat();
            var room = Scene<MissionSuperintendentRoom>(MissionName.MissionSuperintendentRoom);
            EndChat();
            room.OnClickSafeBox();
            box = room.m_safeBox;
            box.TouchGearTurn(0);
            // m_MyKey {0, 0, 0, 2} differs from m_Key {2, 0, 0, 2} in its first place, so the
            // check saves nothing.
            box.CheckUpLock();
            Assert.False(Saved("SuperintendentRoomSafeBox"));
            // a held wing let go at once stays on its step (wing 3 at 90° reads just under it)
            box.TouchGearTurn(3);
            box.TouchExitGearTurn(3);
            Assert.Equal(new[] { 0, 0, 0, 2 }, box.m_MyKey);
            // Holding gear 1 for 2.15 seconds makes m_MyKey equal m_Key, and the flag is saved
            // within the next two seconds.
            box.TouchGearTurn(1);
            EngineHost.RunSeconds(2.15f);
            box.TouchExitGearTurn(1);
            Assert.Equal(new[] { 2, 0, 0, 2 }, box.m_MyKey);
            EngineHost.RunSeconds(2);
            Assert.True(Saved("SuperintendentRoomSafeBox"));
        }

        [Fact]
        public void WardenFmTunesToItsKeyAndThePlaygroundFmToTheSame()
        {
            var fm = PopIn<AlSuperintendentFM>(MissionName.MissionSuperintendentRoom);
            fm.m_OpreationName = "AlWardenFM";
            fm.m_MaxKey = 8;
            fm.m_Key = new[] { 5, 2, 1, 4 };
            Triggers(fm, 4);
            var radio = PopIn<AlPlaygroundFM>(MissionName.MissionPlayground);
            radio.m_OpreationName = "AlPlaygroundFM";
            radio.m_MaxKey = 8;
            Triggers(radio, 4);
            StartGame();
            fm = Open<AlSuperintendentFM>(MissionName.MissionSuperintendentRoom);
            // Wheels 1, 2 and 3 get 2, 1 and 4 taps, matching key {5, 2, 1, 4}. Wheel 0 reaches 5
            // if the left step wraps 0 to 7 under MaxKey 8: 7 + 6 = 13, which is 5 modulo 8.
            fm.Btn_TriggerLeftClick(0);
            Tap(fm, 0, 0, 0, 0, 0, 0, 1, 1, 2);
            Assert.False(Saved("AlWardenFM"));
            Tap(fm, 3, 3, 3, 3);
            Assert.True(Saved("AlWardenFM"));

            // Entering the playground after the warden radio is solved plays chat 10171. The
            // playground radio has no m_Key of its own; it saves AlSuperintendentFM and stores
            // each wheel under AlPlaygroundFMMyKey plus its index.
            Scene<MissionPlayground>(MissionName.MissionPlayground);
            Assert.Equal(Line("10171"), Chat());
            radio = Open<AlPlaygroundFM>(MissionName.MissionPlayground);
            radio.Btn_TriggerLeftClick(0);
            Tap(radio, 0, 0, 0, 1, 2, 2, 2);
            Assert.False(Saved("AlSuperintendentFM"));
            Tap(radio, 3, 3);
            Assert.True(Saved("AlSuperintendentFM"));
            Assert.Equal(4, GameDataManager.GetMissionMyKey("AlPlaygroundFMMyKey3"));
        }
    }
}
