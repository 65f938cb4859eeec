/*
 * Tests bag-popup operations and a mission panel against a started game. OpenOperation builds a
 * bag popup prefab holding one operation of the requested type with a transparent show image, lets
 * the test configure it, then opens the popup and returns the live instance. Each test selects bag
 * items, clicks or strokes the operation and advances engine time. It then checks m_Value, the bag
 * contents, the show-image alpha, the top text and the chat window. InBag and ChatText read game
 * data directly to supply expected values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class OperationTests : SceneTest
    {
        /// <summary>A bag popup holding one operation, opened as the bag opens it.</summary>
        static T OpenOperation<T>(string popName, System.Action<T> setup) where T : OperationBase
        {
            BagPopBase prefab = Prefab<BagPopBase>(popName);
            T operation = EngineHost.Blanks<T>(prefab, "Operation", 1)[0];
            operation.m_OperationName = popName + "Done";
            operation.m_ShowImages = EngineHost.Blanks<Image>(prefab, "Show", 1);
            // The show image starts fully transparent, so a later alpha of 1 can only come from
            // the operation completing.
            operation.m_ShowImages[0].color = Color.clear;
            prefab.m_Operations = new OperationBase[] { operation };
            // setup edits the prefab's operation before OpenBagPop runs.
            setup(operation);
            // The opened popup's operation is returned, not the prefab's, so clicks and assertions
            // act on the live one.
            return (T)OpenBagPop(prefab).m_Operations[0];
        }

        static int InBag(string itemName)
        {
            // Counts duplicate entries, so a second grant of the same item shows as 2 where a
            // HasItem check would still pass.
            return GameDataManager.m_BagData.Count(n => n == itemName);
        }

        static string ChatText(string paragraphId)
        {
            // Only the paragraph's first chat id is resolved, which is what the chat window is
            // expected to show first.
            return LanguageManager.Instance.GetText(GameDataManager.m_ChatParagraphDic[paragraphId].ChatIDS[0]);
        }

        [Fact]
        public void OperationItemNeedsItsItemAndEarlierOperationThenSwapsItemsAndShows()
        {
            StartGame();
            int calls = 0;
            OperationItem item = OpenOperation<OperationItem>("ItemPop", o =>
            {
                o.m_NeedSelectItemName = "Welrolio_Inlet_GateKey";
                o.m_FailedTopTextId = "102";
                o.m_lastOperationName = "ItemPopBefore";
                o.m_GetItemNames = new[] { "Welrolio_Inlet_Toothbrush" };
                o.m_DeleteItemNames = new[] { "Welrolio_Inlet_GateKey" };
                o.m_EndChat = "10005";
            });
            item.m_CompleteCall = new EventTrigger();
            item.m_CompleteCall.m_CallBackEvent.AddListener(() => calls++);

            // A wrong selection shows failure text 102; the right item still leaves m_Value at 0
            // while ItemPopBefore is unsaved.
            Select("Welrolio_Inlet_Towel");
            Click(item);
            Assert.Equal(LanguageManager.Instance.GetText("102"), UIRoot.Instance.m_TopText.text);
            Select("Welrolio_Inlet_GateKey");
            Click(item);
            Assert.Equal(0, item.m_Value);
            // Once the earlier operation is saved, one click swaps toothbrush for gate key, fades
            // the show image in, fires m_CompleteCall exactly once and shows chat 10005.
            GameDataManager.SaveOperationData("ItemPopBefore");
            Click(item);
            EngineHost.RunSeconds(1);
            Assert.Equal(1, item.m_Value);
            Assert.True(Bag.HasItem("Welrolio_Inlet_Toothbrush"));
            Assert.False(Bag.HasItem("Welrolio_Inlet_GateKey"));
            Assert.Equal(1, item.m_ShowImages[0].color.a);
            Assert.Equal(1, calls);
            Assert.Equal(ChatText("10005"), ChatWindow.m_ContentText.text);
        }

        [Fact]
        public void OperationGetOneGivesEachItemOnce()
        {
            StartGame();
            OperationGetOne getOne = OpenOperation<OperationGetOne>("GetOnePop", o =>
            {
                o.m_NeedSelectItemName = "Welrolio_Inlet_GateKey";
                o.m_FailedTopTextId = "102";
                o.m_GetItemNames = new[] { "Welrolio_Inlet_Toothbrush" };
            });

            // With nothing selected the click only shows the failure text.
            Click(getOne);
            Assert.Equal(LanguageManager.Instance.GetText("102"), UIRoot.Instance.m_TopText.text);
            Assert.Equal(0, InBag("Welrolio_Inlet_Toothbrush"));
            Select("Welrolio_Inlet_GateKey");
            // Two clicks with the key selected still leave a single toothbrush.
            Click(getOne);
            Click(getOne);
            Assert.Equal(1, InBag("Welrolio_Inlet_Toothbrush"));
            Assert.Equal(1, getOne.m_Value);
            EngineHost.RunSeconds(1);
            Assert.Equal(1, getOne.m_ShowImages[0].color.a);
        }

        [Fact]
        public void OperationGetSetSwapsItemsAndASecondClickSwapsThemBack()
        {
            StartGame();
            OperationGetSet getSet = OpenOperation<OperationGetSet>("GetSetPop", o =>
            {
                o.m_NeedSelectItemName = "Welrolio_Inlet_GateKey";
                o.m_GetItemNames = new[] { "Welrolio_Inlet_Toothbrush" };
                o.m_DeleteItemNames = new[] { "Welrolio_Inlet_GateKey" };
            });

            Click(getSet);
            Assert.Equal(0, getSet.m_Value);
            Select("Welrolio_Inlet_GateKey");
            Click(getSet);
            EngineHost.RunSeconds(1.5f);
            Assert.Equal(1, getSet.m_Value);
            Assert.True(Bag.HasItem("Welrolio_Inlet_Toothbrush") && !Bag.HasItem("Welrolio_Inlet_GateKey"));
            Assert.Equal(1, getSet.m_ShowImages[0].color.a);
            // The second click needs no new selection; it reverses the swap and resets m_Value and
            // the show-image alpha to 0.
            Click(getSet);
            EngineHost.RunSeconds(1);
            Assert.Equal(0, getSet.m_Value);
            Assert.True(!Bag.HasItem("Welrolio_Inlet_Toothbrush") && Bag.HasItem("Welrolio_Inlet_GateKey"));
            Assert.Equal(0, getSet.m_ShowImages[0].color.a);
        }

        [Fact]
        public void OperationDrawEraserEndsEachStrokeAndCompletesOnceWhenMostIsErasedOrDrawn()
        {
            StartGame();
            OperationDrawEraser eraser = OpenOperation<OperationDrawEraser>("EraserPop", o =>
            {
                // The board is a 100 by 100 Image; the stroke offsets, up to 45 from the centre,
                // stay within its half-size of 50.
                Image board = o.gameObject.AddComponent<Image>();
                board.sprite = EngineHost.Blanks<Sprite>(o, "Dust", 1)[0];
                board.rectTransform.sizeDelta = new Vector2(100, 100);
                o.m_GetItemNames = new[] { "Welrolio_Inlet_Toothbrush" };
            });
            Vector2 centre = eraser.transform.position;
            // Each stroke presses at its first point, runs one frame per point with the mouse
            // there, then releases and runs a frame. The lambda captures the eraser and centre
            // variables, so reassigning them later retargets it.
            System.Action<Vector2[]> stroke = points =>
            {
                Input.mousePosition = centre + points[0];
                eraser.OnPointerDown(Pointer(Input.mousePosition));
                foreach (Vector2 p in points)
                {
                    Input.mousePosition = centre + p;
                    EngineHost.Frame();
                }
                eraser.OnPointerUp(Pointer(Input.mousePosition));
                EngineHost.Frame();
            };

            // A single-point stroke at the centre does not complete the operation.
            stroke(new[] { Vector2.zero });
            Assert.Equal(0, eraser.m_Value);
            // The mouse moves to a corner and a frame runs with no press held before the diagonal
            // stroke.
            Input.mousePosition = centre + new Vector2(45, -45);
            EngineHost.Frame();
            stroke(new[] { new Vector2(-30, -30), Vector2.zero, new Vector2(30, 30) });
            // Completion sets m_Value to 1, disables the board Image and gives the toothbrush.
            Assert.Equal(1, eraser.m_Value);
            Assert.False(eraser.GetComponent<Image>().enabled);
            Assert.True(Bag.HasItem("Welrolio_Inlet_Toothbrush"));

            // a drawn picture stays clickable: a stroke after it is done gives no second toothbrush
            eraser = OpenOperation<OperationDrawEraser>("DrawPop", o =>
            {
                o.gameObject.AddComponent<Image>().sprite = EngineHost.Blanks<Sprite>(o, "Ink", 1)[0];
                o.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
                o.m_DrawType = OperationDrawEraser.DrawType.Draw;
                o.m_GetItemNames = new[] { "Welrolio_Inlet_Toothbrush" };
            });
            centre = eraser.transform.position;
            stroke(new[] { Vector2.zero });
            Assert.Equal(0, eraser.m_Value);
            stroke(new[] { new Vector2(-30, -30), Vector2.zero, new Vector2(30, 30) });
            Assert.Equal(1, eraser.m_Value);
            stroke(new[] { Vector2.zero });
            // Two toothbrushes are one from the eraser popup and one from the draw popup; a third
            // would mean the finished drawing rewarded again.
            Assert.Equal(2, InBag("Welrolio_Inlet_Toothbrush"));
        }

        [Fact]
        public void OperationChatNeedsTheEarlierOperationAndGivesAfterTheChat()
        {
            StartGame();
            OperationChat chatOperation = OpenOperation<OperationChat>("ChatPop", o =>
            {
                o.m_ChatID = "10006";
                o.m_NeedPreOperation = "ChatPopBefore";
                o.m_GetItemNames = new[] { "Welrolio_Inlet_Toothbrush" };
            });
            // Clicks through the chat window until it closes, so later checks see only this
            // operation's chat.
            EngineHost.RunUntil(() => { ChatWindow.Btn_ContentClick(); return !ChatWindow.gameObject.activeSelf; }, 300);

            // Without ChatPopBefore saved, the click must not open the chat window.
            Click(chatOperation);
            EngineHost.Frame();
            Assert.False(ChatWindow.gameObject.activeSelf);
            GameDataManager.SaveOperationData("ChatPopBefore");
            Click(chatOperation);
            EngineHost.RunSeconds(1);
            Assert.Equal(ChatText("10006"), ChatWindow.m_ContentText.text);
            // The item is withheld while the chat shows and granted only after the chat is clicked
            // through and closed, when m_Value also reaches 1.
            Assert.False(Bag.HasItem("Welrolio_Inlet_Toothbrush"));
            Assert.True(EngineHost.RunUntil(() => { ChatWindow.Btn_ContentClick(); return !ChatWindow.gameObject.activeSelf; }, 300));
            Assert.Equal(1, chatOperation.m_Value);
            Assert.True(Bag.HasItem("Welrolio_Inlet_Toothbrush"));
        }

        [Fact]
        public void MissionPanelOpensWithItsTextSavesShowsClosesAndComesBackOpened()
        {
            StartGame();
            GameObject missionPrefab = EngineHost.BlankPrefab("PanelMission", typeof(MissionBase));
            MissionBase prefab = missionPrefab.GetComponent<MissionBase>();
            MissionPanelBase panelPrefab = EngineHost.Blanks<MissionPanelBase>(prefab, "CloseUp", 1)[0];
            prefab.m_Panels = new PanelBase[] { panelPrefab };
            panelPrefab.m_OpreationName = "CloseUpDone";
            panelPrefab.m_beginTextId = "101";
            panelPrefab.m_isClosePane = true;
            panelPrefab.m_HideImages = EngineHost.Blanks<Image>(panelPrefab, "Cover", 1);
            // load instantiates the mission under the mission panel root, keeping local transform
            // values, initialises it as MissionInlet and returns its panel; each call gives a
            // separate mission instance.
            System.Func<MissionPanelBase> load = () =>
            {
                MissionBase mission = Object.Instantiate(missionPrefab).GetComponent<MissionBase>();
                mission.transform.SetParent(MissionManager.Instance.m_MissionPanel, false);
                mission.Init(MissionName.MissionInlet);
                return (MissionPanelBase)mission.m_Panels[0];
            };
            MissionPanelBase panel = load();
            Assert.False(panel.gameObject.activeSelf);

            panel.Btn_Open();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("101"), UIRoot.Instance.m_TopText.text);
            // With m_isClosePane set, saving records CloseUpDone, fades the hide image to
            // transparent within a second and deactivates the panel.
            panel.SaveOperation();
            EngineHost.RunSeconds(1);
            Assert.True(GameDataManager.GetOpreationData("CloseUpDone"));
            Assert.Equal(0, panel.m_HideImages[0].color.a);
            Assert.False(panel.gameObject.activeSelf);
            // A newly loaded mission picks up the saved operation and starts with the hide image
            // already transparent.
            Assert.Equal(0, load().m_HideImages[0].color.a);
        }
    }
}
