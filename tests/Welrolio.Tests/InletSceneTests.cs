using UnityEngine;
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
    }
}
