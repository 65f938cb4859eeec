/*
 * Builds clinic puzzle prefabs with blank child objects and fills in the fields each puzzle reads.
 * It then starts the game and plays each puzzle through its public handlers, checking when its
 * operation flag is saved. Each test sets up the prefab before StartGame and afterwards works only
 * with the instance that Open or Scene returns. PopIn, Open, Drag, Tap, Triggers, Saved and Chat
 * are helpers from the SceneTest base.
 */
using UnityEngine;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class ClinicSceneTests : SceneTest
    {
        [Fact]
        public void LaserLockOpensWhenEveryPointSitsOnItsTarget()
        {
            var prefab = PopIn<AlClinicLockLaserIntersect>(MissionName.MissionClinic);
            prefab.m_OpreationName = "AlClinicLaser";
            prefab.m_Items = EngineHost.Blanks<AlClinicLockIntersectItem>(prefab, "Point", 2);
            prefab.m_Items[0].m_TargetPos = new Vector2(100, 50);
            prefab.m_Items[1].m_TargetPos = new Vector2(240, -200);
            var laser = Child<AlClinicDrawLineUseImage>(prefab);
            laser.Point1 = (RectTransform)prefab.m_Items[0].transform;
            laser.Point2 = (RectTransform)prefab.m_Items[1].transform;
            laser.Line.AddComponent<UnityEngine.UI.Image>();
            StartGame();
            var lk = Open<AlClinicLockLaserIntersect>(MissionName.MissionClinic);

            // Point 0 is dropped at (110, 40), ten units off its target on each axis. The lock is
            // not saved yet because point 1 is still unplaced. The line check further down shows
            // that point 0 stays where it was dropped.
            Drag(lk.m_Items[0], new Vector2(110, 40));
            Assert.False(Saved("AlClinicLaser"));
            Drag(lk.m_Items[1], new Vector2(900, -900));
            // Even when it is dropped at (900, -900), point 1 ends up on its target. With both
            // points placed, the lock saves.
            Assert.Equal(new Vector2(240, -200), ((RectTransform)lk.m_Items[1].transform).anchoredPosition);
            Assert.True(Saved("AlClinicLaser"));
            // One frame lets the line component lay out its image between the two points.
            EngineHost.Frame();
            var line = (RectTransform)lk.GetComponentInChildren<AlClinicDrawLineUseImage>().Line.transform;
            Assert.Equal(new Vector2(110, 40), line.anchoredPosition);
            // The line starts at point 0 and is as long as the gap between the points: dx 130 and
            // dy -240 give sqrt(74500), about 272.9, at a fixed height of 15.
            Assert.Equal(new Vector2(Vector2.Distance(new Vector2(110, 40), new Vector2(240, -200)), 15), line.sizeDelta);
            // Once the lock is solved, a further drag leaves point 1 on its target.
            Drag(lk.m_Items[1], new Vector2(-300, 0));
            Assert.Equal(new Vector2(240, -200), ((RectTransform)lk.m_Items[1].transform).anchoredPosition);
        }

        [Fact]
        public void MicroscopeOpensWhenBothWheelsMatch()
        {
            var prefab = PopIn<AlClinicMicroscopeLock>(MissionName.MissionClinic);
            // The mission must hold the prefab in m_microscopeLock, because the test opens this
            // lock through the mission's click handler rather than through Open.
            prefab.transform.parent.GetComponent<MissionClinic>().m_microscopeLock = prefab;
            prefab.m_OpreationName = "AlClinicMicroscope";
            prefab.m_MaxKey = 8;
            prefab.m_initKey = new[] { 0, 2 };
            prefab.m_Trans = EngineHost.Blanks<RectTransform>(prefab, "Wheel", 2);
            Triggers(prefab, 4);
            StartGame();
            var clinic = Scene<MissionClinic>(MissionName.MissionClinic);
            EndChat();
            clinic.OnClickOpenMicroscopeLock();
            // Tapping triggers 2, 3 and 0 does not solve the lock. One more tap on 0 does, and the
            // stored key of wheel 0 then reads 2.
            Tap(clinic.m_microscopeLock, 2, 3, 0);
            Assert.False(Saved("AlClinicMicroscope"));
            Tap(clinic.m_microscopeLock, 0);
            Assert.True(Saved("AlClinicMicroscope"));
            Assert.Equal(2, GameDataManager.GetMissionData("AlClinicMicroscopeMyKey0", 0));
        }

        [Fact]
        public void ReagentSmokesOnAWrongMixAndOpensOnTheRightOne()
        {
            var prefab = PopIn<AlCliniReagent>(MissionName.MissionClinic);
            prefab.m_OpreationName = "AlClinicReagent";
            // Five steps, each an index into the three dropper, tube and bottom sprite arrays.
            prefab.m_Key = new[] { 0, 1, 2, 0, 1 };
            prefab.m_dropperSprite = EngineHost.Blanks<Sprite>(prefab, "Dropper", 3);
            prefab.m_testTubeSprite = EngineHost.Blanks<Sprite>(prefab, "Tube", 3);
            prefab.m_testTubeBottomSprite = EngineHost.Blanks<Sprite>(prefab, "Bottom", 3);
            prefab.m_colorTrigger = EngineHost.Blanks<UnityEngine.UI.Image>(prefab, "Color", 5);
            Triggers(prefab, 3);
            StartGame();
            var lk = Open<AlCliniReagent>(MissionName.MissionClinic);
            int[] wrong = { 0, 1, 2, 2, 1 }, right = { 0, 1, 2, 0, 1 };
            // Each step picks a colour with Tap and pours it with OnClickTestTube. The wrong mix
            // differs from the key only at the fourth step (2 instead of 0), and it ends in chat
            // 10172.
            foreach (int c in wrong) { Tap(lk, c); lk.OnClickTestTube(); }
            Assert.Equal(Line("10172"), Chat());
            EndChat();
            Assert.False(Saved("AlClinicReagent"));
            // After the chat is closed, the same five steps in key order save the flag, so a
            // failed mix does not block a retry.
            foreach (int c in right) { Tap(lk, c); lk.OnClickTestTube(); }
            Assert.True(Saved("AlClinicReagent"));
        }

        [Fact]
        public void VacuumCupWarmsTheThermometerAndTheDoctorReadsIt()
        {
            PopIn<AlClinicVacuumCup>(MissionName.MissionClinic);
            StartGame();
            var cup = Open<AlClinicVacuumCup>(MissionName.MissionClinic);
            // The game start has already placed the thermometer in the bag. Deleting it makes the
            // first click, with nothing in hand, play chat 10076.
            Assert.True(Bag.HasItem(ItemName.Welrolio_Clinic_Thermometer));
            Bag.DeleteItem(ItemName.Welrolio_Clinic_Thermometer);
            cup.OnClickVacuumCup();
            Assert.Equal(Line("10076"), Chat());
            EndChat();
            Select(ItemName.Welrolio_Clinic_Thermometer);
            cup.OnClickVacuumCup();
            Assert.True(Saved(OperationName.AlClinicPutInThermometer));
            Assert.False(Bag.HasItem(ItemName.Welrolio_Clinic_Thermometer));
            // 240 frames let the cup warm the thermometer before it is lifted out by the two
            // clicks below.
            EngineHost.RunFrames(240);
            cup.OnClickUpThermometer();
            cup.OnClickUpThermometer();
            // The stored reading must equal 38 when rounded to one decimal place.
            Assert.Equal(38f, GameDataManager.GetMissionData("WelrolioClinicThermometer", 0f), 1);
            Assert.True(Saved(OperationName.AlClinicGetRightThermometer));
            cup.Btn_Close();
            EngineHost.RunSeconds(2);
            Select(ItemName.Welrolio_Clinic_Thermometer);
            ((MissionClinic)MissionManager.Instance.m_MissionNow).OnClickDoctor();
            Assert.Equal(Line("10014"), Chat());
            EndChat();
            Assert.True(Saved(OperationName.AlClinicUsedThermometer));
        }
    }
}
