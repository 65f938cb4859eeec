/*
 * Checks three parts of the brig room mission. Each test first shapes a prefab with PopIn or
 * ScenePrefab, filling the fields and the blank images or sprites the behaviour needs. It then
 * calls StartGame and fetches the live instance with Open or Scene, so the prepared prefab is what
 * the running game uses. Chat lines are compared by id through Line and Chat, and EndChat closes
 * each one before the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class BrigSceneTests : SceneTest
    {
        [Fact]
        public void ChainPanelReturnsAMixedSetAndShakesLooseWithThreeBloodyParts()
        {
            var chain = PopIn<BrigRoomChainPanel>(MissionName.MissionBrigRoom);
            // Each of the three parts has a clean item, a bloody item and two operation names, all
            // built from the same suffix. Index i in every array is the same part, and each image
            // array holds one blank per part.
            string[] parts = { "head", "lefthand", "righthand" };
            chain.m_itemName = System.Array.ConvertAll(parts, p => "Welrolio_Clinic_Humanmodel_" + p);
            chain.m_itemBloodName = System.Array.ConvertAll(parts, p => "Welrolio_Clinic_Blood_Humanmodel_" + p);
            chain.m_opreationName = System.Array.ConvertAll(parts, p => "Chain" + p);
            chain.m_opreationBloodName = System.Array.ConvertAll(parts, p => "ChainBlood" + p);
            chain.m_modelImage = EngineHost.Blanks<Image>(chain, "Model", 3);
            chain.m_modelBloodImage = EngineHost.Blanks<Image>(chain, "Blood", 3);
            chain.m_mainModelImage = EngineHost.Blanks<Image>(chain, "MainModel", 3);
            chain.m_mainModelBloodImage = EngineHost.Blanks<Image>(chain, "MainBlood", 3);
            StartGame();
            chain = Open<BrigRoomChainPanel>(MissionName.MissionBrigRoom);
            // With nothing selected the panel answers with chat 10119. Putting the clean left hand
            // into the right hand's slot gives chat 10174.
            chain.UseGoodItem(0);
            Assert.Equal(Line("10119"), Chat());
            EndChat();
            Select(chain.m_itemName[1]);
            chain.UseGoodItem(2);
            Assert.Equal(Line("10174"), Chat());
            EndChat();
            chain.UseGoodItem(1);
            // After bloody parts fill slots 0 and 2, chat 10118 plays. Two seconds later the clean
            // left hand and the bloody right hand are back in the bag, and the panel is not saved.
            Select(chain.m_itemBloodName[0]);
            chain.UseGoodItem(0);
            Select(chain.m_itemBloodName[2]);
            chain.UseGoodItem(2);
            Assert.Equal(Line("10118"), Chat());
            EndChat();
            EngineHost.RunSeconds(2);
            Assert.True(Bag.HasItem(chain.m_itemName[1]));
            Assert.True(Bag.HasItem(chain.m_itemBloodName[2]));
            Assert.False(Saved("BrigRoomChainPanel"));

            // Each bloody part in its own slot completes the panel, which is saved at once. Three
            // seconds later chat 10118 shows and the switch image accepts clicks.
            foreach (int i in new[] { 0, 1, 2 })
            {
                Select(chain.m_itemBloodName[i]);
                chain.UseGoodItem(i);
            }
            Assert.True(Saved("BrigRoomChainPanel"));
            EngineHost.RunSeconds(3);
            Assert.Equal(Line("10118"), Chat());
            Assert.True(chain.m_switchImage.raycastTarget);
        }

        [Fact]
        public void OperatingTableTakesTheTurntableOrGivesTheBar()
        {
            var table = PopIn<AlBrigOperatingTable>(MissionName.MissionBrigRoom);
            // The turntable image deletes the turntable when it is used. The bar image fails with
            // chat 10119 unless the workshop key is selected.
            table.m_turntableImage.m_OperationName = "BrigTurntable";
            table.m_turntableImage.m_NeedSelectItemName = "Welrolio_Workshop_Turntable";
            table.m_turntableImage.m_DeleteItemNames = new[] { "Welrolio_Workshop_Turntable" };
            table.m_getBarImage.m_OperationName = "BrigBar";
            table.m_getBarImage.m_FailedChatId = "10119";
            table.m_getBarImage.m_NeedSelectItemName = "Welrolio_Workshop_Key";
            StartGame();
            table = Open<AlBrigOperatingTable>(MissionName.MissionBrigRoom);
            // The same input-bar click fails when nothing is selected. With the turntable
            // selected, it sets the turntable image's value to 1 and removes the item within two
            // seconds.
            table.OnClickInputBar();
            Assert.Equal(Line("10119"), Chat());
            EndChat();
            Select("Welrolio_Workshop_Turntable");
            table.OnClickInputBar();
            EngineHost.RunSeconds(2);
            Assert.Equal(1, table.m_turntableImage.m_Value);
            Assert.False(Bag.HasItem("Welrolio_Workshop_Turntable"));
        }

        [Fact]
        public void BrigRoomSmokesAfterItsChat()
        {
            var brig = ScenePrefab<MissionBrigRoom>(MissionName.MissionBrigRoom);
            var smoke = Child<AlSmokIng>(brig);
            // The smoking image gets an Image and two blank sprites to animate.
            smoke.m_smokingImage.gameObject.AddComponent<Image>();
            smoke.m_smokingImage.m_SpriteList = EngineHost.Blanks<Sprite>(smoke, "Smoke", 2);
            StartGame();
            // Closing the first chat brings chat 10029. The spark is still transparent at that
            // point, and half a second later the smoking image has a sprite at full alpha.
            EndChat();
            smoke = Scene<MissionBrigRoom>(MissionName.MissionBrigRoom).GetComponentInChildren<AlSmokIng>();
            Assert.Equal(Line("10029"), Chat());
            Assert.Equal(0, smoke.m_sparkImage.color.a);
            EngineHost.RunSeconds(0.5f);
            Assert.True(smoke.m_smokingImage.GetComponent<Image>().sprite != null);
            Assert.Equal(1, smoke.m_smokingImage.GetComponent<Image>().color.a);
        }
    }
}
