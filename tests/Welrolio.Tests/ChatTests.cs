/*
 * Plays two chat paragraphs that are written into the paragraph table after the game starts. It
 * checks how each line types out, which speaker portrait and name are shown, the finish callback,
 * and the bag item each paragraph adds or removes at its end. It also checks which start calls
 * refuse a paragraph. Later steps depend on earlier ones, because a paragraph that has been seen
 * is remembered.
 */
using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class ChatTests : GameTest
    {
        [Fact]
        public void ChatTypesEachLineShowsThePortraitAndGivesThenTakesItemsOnce()
        {
            StartGame();
            // Finishes the chat that game start opened, so the window is idle before the test
            // paragraphs begin.
            FlowTests.ClickThroughChat();
            GameDataManager.m_ChatParagraphDic["90001"] = new ChatDataItem { ID = "90001", ChatIDS = new[] { "10001_1", "10002_1" }, EndGetSetBagItem = "G_Welrolio_Inlet_Towel" };
            GameDataManager.m_ChatParagraphDic["90002"] = new ChatDataItem { ID = "90002", ChatIDS = new[] { "10005_1" }, EndGetSetBagItem = "S_Welrolio_Inlet_Towel" };
            Window_Chat chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            bool finished = false;

            Assert.True(Window_Chat.ChargeStartChat("90001", () => finished = true));
            EngineHost.RunFrames(3);
            string line1 = LanguageManager.Instance.GetText("10001_1");
            // After three frames the line is only partly typed, so the first click completes it
            // instead of moving on.
            Assert.True(chat.m_ContentText.text.Length < line1.Length);
            chat.Btn_ContentClick();
            Assert.Equal(line1, chat.m_ContentText.text);
            Assert.Equal("Role_Player", chat.m_ChImages[0].sprite.name);
            Assert.Equal(LanguageManager.Instance.GetText("RoleName_Player"), chat.m_ChNameTexts[0].text);
            chat.Btn_ContentClick();
            EngineHost.RunSeconds(2);
            Assert.Equal(LanguageManager.Instance.GetText("10002_1"), chat.m_ContentText.text);
            chat.Btn_ContentClick();
            Assert.False(chat.gameObject.activeSelf);
            Assert.True(finished);
            // The third click closes the window, runs the callback and applies 90001's end entry,
            // which puts the towel in the bag.
            Assert.True(Window_Bag.GetWindow().HasItem("Welrolio_Inlet_Towel"));
            EngineHost.RunSeconds(1.5f);

            // 换背景图的对话不再调用上一段的结束回调
            finished = false;
            Assert.True(Window_Chat.ChargeStartChat2("90002", null, false));
            FlowTests.ClickThroughChat();
            Assert.False(finished);

            // 看过的对话不再放; 不存档的可以再放
            Assert.False(Window_Chat.ChargeStartChat("90001"));
            Assert.True(Window_Chat.ChargeStartChatNoSave("90002"));
            FlowTests.ClickThroughChat();
            // Replaying 90002 with ChargeStartChatNoSave applies its end entry, which takes back
            // the towel that 90001 gave.
            Assert.False(Window_Bag.GetWindow().HasItem("Welrolio_Inlet_Towel"));
            Assert.True(Window_Chat.ChargeStartChatNoSave("90002"));
            Assert.False(Window_Chat.ChargeStartChat("99999"));
        }
    }
}
