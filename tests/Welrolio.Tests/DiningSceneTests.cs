/*
 * Plays the dining room. Entering gives a chat and the bad meal code, and the back button holds
 * the player in the room until the sewing-machine lock flag is saved. The order window refuses
 * with chat 10047 until the glue flag is set. After that, its lock saves only when the picked
 * colours match the key. Both tests start from the scene's opening chat and close it with EndChat
 * before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class DiningSceneTests : SceneTest
    {
        [Fact]
        public void DiningRoomGivesTheMealCodeAndKeepsThePlayerInUntilTheSewingMachine()
        {
            StartGame();
            var dining = Scene<MissionDiningRoom>(MissionName.MissionDiningRoom);
            Assert.Equal(Line("10085"), Chat());
            EndChat();
            EngineHost.RunSeconds(2);
            Assert.True(Bag.HasItem(ItemName.Welrolio_Canteen_MealcodeBad));
            // Before the sewing-machine flag exists, Back plays chat 10058 and the mission stays
            // the dining room.
            dining.Btn_OnClickBack("MissionInlet");
            Assert.Equal(Line("10058"), Chat());
            EndChat();
            dining.OnClickPolice();
            Assert.Equal(Line("10099"), Chat());
            EndChat();
            Save(OperationName.AlWorkshopSewingMachineLock);
            dining.Btn_OnClickBack("MissionInlet");
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
        }

        [Fact]
        public void OrderLockOpensAfterTheGlueWhenEachRowHoldsItsColours()
        {
            var order = PopIn<AlDiningOrderLock>(MissionName.MissionDiningRoom);
            order.transform.parent.GetComponent<MissionDiningRoom>().m_orderPop = order;
            order.m_OpreationName = "AlDiningOrder";
            order.m_Key = new int[25];
            // All 25 cells start at -1. Only cells 5 and 6 require colours, index 0 and index 1
            // into m_color.
            for (int i = 0; i < 25; i++) order.m_Key[i] = -1;
            order.m_Key[5] = 0; order.m_Key[6] = 1;
            order.m_color = new[] { Color.red, Color.green, Color.blue };
            order.m_colorImage = EngineHost.Blanks<Image>(order, "Dish", 25);
            order.m_colorTrigger = EngineHost.Blanks<Image>(order, "Colour", 3);
            // Gives each colour trigger a child object named chooseImage.
            foreach (Image c in order.m_colorTrigger) EngineHost.Blanks<Image>(c, "chooseImage", 1)[0].name = "chooseImage";
            Triggers(order, 5);
            StartGame();
            var dining = Scene<MissionDiningRoom>(MissionName.MissionDiningRoom);
            EndChat();
            dining.OnClickOrderWindows();
            Assert.Equal(Line("10047"), Chat());
            EndChat();
            Save(OperationName.AlUseClinicGlue);
            dining.OnClickOrderWindows();
            order = (AlDiningOrderLock)dining.m_orderPop;
            Assert.True(order.gameObject.activeSelf);
            // The first try picks colour 1 and then colour 2, tapping cell 1 after each. It does
            // not match the key, and LockReset clears it before the second try.
            order.OnClickColorTrigger(1);
            Tap(order, 1);
            order.OnClickColorTrigger(2);
            Tap(order, 1);
            order.OnClickConfirm();
            Assert.False(Saved("AlDiningOrder"));
            order.LockReset();
            order.OnClickColorTrigger(1);
            Tap(order, 1);
            // Colours 1 and then 0 are accepted. Afterwards cell 5, which the key sets to colour
            // 0, shows red.
            order.OnClickColorTrigger(0);
            Tap(order, 1);
            order.OnClickConfirm();
            Assert.True(Saved("AlDiningOrder"));
            Assert.Equal(Color.red, order.m_colorImage[5].color);
        }
    }
}
