using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class MonitorSceneTests : SceneTest
    {
        static void Hold(AlComputerMonitorItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].OnPointerDown();
                for (int k = 0; k < 110; k++) items[i].OnClickPress();
                items[i].OnClickRelease();
            }
        }

        static bool Armed(AlComputerMonitorItem[] items)
        {
            EngineHost.RunSeconds(1);
            return System.Array.Exists(items, a => a.GetComponent<Image>().fillAmount > 0);
        }

        [Fact]
        public void MonitorGameRestartsAfterEachTimeoutAndSavesWhenEveryRoundIsHeld()
        {
            AlComputerMonitor prefab = PopIn<AlComputerMonitor>(MissionName.MissionMonitoRoom);
            prefab.m_randNumber = new[] { 1, 2 };
            prefab.m_monitorItems = EngineHost.Blanks<AlComputerMonitorItem>(prefab, "Monitor", 3);
            foreach (var item in prefab.m_monitorItems) item.gameObject.AddComponent<Image>();
            StartGame();
            Scene<MissionMonitoRoom>(MissionName.MissionMonitoRoom);
            Assert.Equal(Line("10170"), Chat());
            EndChat();
            var monitor = (AlComputerMonitor)MissionManager.Instance.m_MissionNow.m_Pops[0];
            foreach (var item in monitor.m_monitorItems)
            {
                item.onClickPressOver.AddListener(monitor.onClickPressOver);
                item.onClickTimeOver.AddListener(monitor.onClickTimeOver);
            }
            monitor.Btn_Open();
            Assert.True(Armed(monitor.m_monitorItems));

            EngineHost.RunSeconds(11);
            Assert.Equal(Line("10156"), Chat());
            EndChat();
            Assert.True(Armed(monitor.m_monitorItems));
            EngineHost.RunSeconds(13);
            Assert.True(Armed(monitor.m_monitorItems));

            Hold(monitor.m_monitorItems);
            Hold(monitor.m_monitorItems);
            Assert.True(Saved("AlComputerMonitor"));
            Assert.Equal(Line("10157"), Chat());
            EndChat();
            Assert.False(monitor.gameObject.activeSelf);
        }
    }
}
