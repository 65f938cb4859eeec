/*
 * Checks the inventory bar through the static Bag. Items are added with Pick, selected and
 * deselected by clicking, then used, deleted, combined or split from the big-picture view, or
 * opened as popups, and each test asserts what Bag and GameDataManager hold afterwards. Tests that
 * combine or split replace Bag.m_CombiInfos and Bag.m_SplitInfos after StartGame with a small
 * table of their own, so the results depend only on those entries.
 */
using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class BagTests : GameTest
    {

        /// <summary>
        /// Adds the named item through its item info, passing false as the second argument, and
        /// returns the new BagItem so a test can click it.
        /// </summary>
        private static BagItem Pick(string name)
        {
            return Bag.GetItem(GameDataManager.GetItemInfo(name), false);
        }

        [Fact]
        public void PickSelectUseAndRemoveItemsAndTheListScrollsPastSix()
        {
            StartGame();
            string[] names = { "Welrolio_Inlet_Towel", "Welrolio_Inlet_Toothbrush", "Welrolio_Inlet_ToiletSoap", "Welrolio_Inlet_ToiletKeySoap", "Welrolio_Inlet_GateKey", "Welrolio_Workshop_Button", "Welrolio_Workshop_Turntable" };
            foreach (string name in names) Pick(name);
            // Seven items are more than six, so after a second of engine time the list has
            // scrolled up and the y of its anchored position is above zero.
            EngineHost.RunSeconds(1);
            Assert.True(Bag.m_VerticalTrans.anchoredPosition.y > 0);
            Assert.Contains("Welrolio_Inlet_Towel", GameDataManager.m_BagData);

            Bag.GetItem("Welrolio_Inlet_Towel", out BagItem towel);
            // Clicks toggle: the first selects the towel, the second clears the selection, and the
            // third selects it again so that UseItem consumes it.
            towel.Btn_ItemClick();
            Assert.True(Bag.IsSelect("Welrolio_Inlet_Towel"));
            towel.Btn_ItemClick();
            Assert.False(Bag.IsSelectItem());
            towel.Btn_ItemClick();
            Bag.UseItem();
            // Using an item removes it from the bar and from the saved bag data.
            Assert.False(Bag.HasItem("Welrolio_Inlet_Towel"));
            Assert.DoesNotContain("Welrolio_Inlet_Towel", GameDataManager.m_BagData);
            Bag.DeleteItem("Welrolio_Inlet_GateKey");
            Assert.False(Bag.HasItem("Welrolio_Inlet_GateKey"));
            // With five items left, the list scrolls back to 0.
            EngineHost.RunSeconds(1);
            Assert.Equal(0, Bag.m_VerticalTrans.anchoredPosition.y);
        }

        [Fact]
        public void BigPictureCombinesTwoItemsAndSplitsOne()
        {
            StartGame();
            Bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "Welrolio_Part_Left", m_Part2Name = "Welrolio_Part_Right", m_CombiName = new[] { "Welrolio_Part_Whole" } } };
            Bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "Welrolio_Part_Whole", m_CombiName = new[] { "Welrolio_Part_Left", "Welrolio_Part_Right" } } };
            BagItem left = Pick("Welrolio_Part_Left"), right = Pick("Welrolio_Part_Right");

            // Clicking an item that appears in the table shows its enlarged sprite, named after
            // the item with _Big appended. Btn_CloseBig hides it again.
            left.Btn_ItemClick();
            Assert.True(Bag.m_CSIcon.enabled);
            Assert.Equal("Welrolio_Part_Left_Big", Bag.m_CSIcon.sprite.name);
            Bag.Btn_CloseBig();
            Assert.False(Bag.m_CSIcon.enabled);

            // Selecting left, then right, and clicking the big icon makes the whole item and
            // selects it. Both parts leave the bag, and the combination is recorded in the saved
            // data.
            left.Btn_ItemClick();
            right.Btn_ItemClick();
            Bag.Btn_BigIconClick();
            Assert.True(Bag.IsSelect("Welrolio_Part_Whole"));
            Assert.False(Bag.HasItem("Welrolio_Part_Left") || Bag.HasItem("Welrolio_Part_Right"));
            Assert.True(GameDataManager.GetCombineBagData("Welrolio_Part_Whole"));

            // Clicking the selected item deselects it. Selecting the whole again shows its big
            // picture, and clicking that splits it back into both parts.
            Bag.m_SelectedItem.Btn_ItemClick();
            Bag.GetItem("Welrolio_Part_Whole", out BagItem whole);
            whole.Btn_ItemClick();
            Assert.True(Bag.m_CSIcon.enabled);
            Bag.Btn_BigIconClick();
            Assert.False(Bag.HasItem("Welrolio_Part_Whole"));
            Assert.True(Bag.HasItem("Welrolio_Part_Left") && Bag.HasItem("Welrolio_Part_Right"));

            // 用掉放大过的道具后, 选别的道具再选组合道具
            Bag.m_SelectedItem.Btn_ItemClick();
            BagItem towel = Pick("Welrolio_Inlet_Towel");
            Bag.GetItem("Welrolio_Part_Left", out left);
            left.Btn_ItemClick();
            Bag.UseItem();
            towel.Btn_ItemClick();
            Bag.GetItem("Welrolio_Part_Right", out right);
            right.Btn_ItemClick();
            Assert.True(Bag.IsSelect("Welrolio_Part_Right"));
            // The big picture must follow the latest selection, not the part that was used before
            // it.
            Assert.Equal("Welrolio_Part_Right_Big", Bag.m_CSIcon.sprite.name);
        }

        [Fact]
        public void ItemPopupOpensClosesAndTheItemGoesWhenItsOperationsAreDone()
        {
            // A blank prefab named after the notebook item is given a BagPopBase with one
            // operation, NotebookRead. It is registered under the welrolioprefabs bundle before
            // StartGame, so clicking the item opens it as a popup.
            GameObject pop = EngineHost.BlankPrefab("Welrolio_Prisonroom_notebook", typeof(BagPopBase));
            BagPopBase popBase = pop.GetComponent<BagPopBase>();
            popBase.m_Operations = EngineHost.Blanks<OperationBase>(popBase, "Page", 1);
            popBase.m_Operations[0].m_OperationName = "NotebookRead";
            AssetBundle.RegisterPrefab("welrolioprefabs", pop);
            StartGame();
            BagItem notebook = Pick("Welrolio_Prisonroom_notebook");

            notebook.Btn_ItemClick();
            Assert.True(MissionManager.Instance.isHavePop());
            // Closing the popup from the common window keeps the item in the bag and clears the
            // selection.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).Btn_PopClose();
            Assert.False(MissionManager.Instance.isHavePop());
            Assert.True(Bag.HasItem("Welrolio_Prisonroom_notebook"));
            Assert.False(Bag.IsSelectItem());

            notebook.Btn_ItemClick();
            // Once NotebookRead is saved as 1, closing the popup removes the item, whose only
            // operation is then done.
            GameDataManager.SaveMissionData("NotebookRead", "1");
            MissionManager.Instance.ClosePop();
            Assert.False(Bag.HasItem("Welrolio_Prisonroom_notebook"));
        }

        [Fact]
        public void OnlyAPairInTheTableCombinesAndAPartMarkedToStayStays()
        {
            StartGame();
            // With m_Destroy2 false, the second part of the pair stays after combining. The empty
            // split table leaves nothing that can be split.
            Bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "Welrolio_Part_Left", m_Part2Name = "Welrolio_Part_Right", m_Destroy2 = false, m_CombiName = new[] { "Welrolio_Part_Whole" } } };
            Bag.m_SplitInfos = new CSInfo[0];
            BagItem left = Pick("Welrolio_Part_Left"), towel = Pick("Welrolio_Inlet_Towel"), right = Pick("Welrolio_Part_Right");

            // The towel is not in the table, so selecting it after left shows no big picture. With
            // the towel selected, clicking left and then the big icon makes nothing.
            left.Btn_ItemClick();
            towel.Btn_ItemClick();
            Assert.False(Bag.m_CSIcon.enabled);
            left.Btn_ItemClick();
            Bag.Btn_BigIconClick();
            Assert.False(Bag.HasItem("Welrolio_Part_Whole"));
            Assert.True(Bag.HasItem("Welrolio_Part_Left"));

            // Right after left is the listed pair: the whole appears, left goes and right stays.
            right.Btn_ItemClick();
            Bag.Btn_BigIconClick();
            Assert.True(Bag.HasItem("Welrolio_Part_Whole"));
            Assert.False(Bag.HasItem("Welrolio_Part_Left"));
            Assert.True(Bag.HasItem("Welrolio_Part_Right"));

            // With no split entry, clicking the whole's big icon leaves it in the bag.
            Bag.GetItem("Welrolio_Part_Whole", out BagItem whole);
            Bag.m_SelectedItem.Btn_ItemClick();
            whole.Btn_ItemClick();
            Bag.Btn_BigIconClick();
            Assert.True(Bag.HasItem("Welrolio_Part_Whole"));
        }
    }
}
