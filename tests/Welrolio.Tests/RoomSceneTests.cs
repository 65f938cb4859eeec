/*
 * Plays the prison room's scene script and its notebook, poster and upper popups through the
 * SceneTest helpers, judging each rule by the top hint text, the chat on screen, saved operation
 * flags and the bag. Popups are filled on the prefab before StartGame, then fetched again from the
 * opened scene.
 */
using UnityEngine;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class RoomSceneTests : SceneTest
    {
        static string Top() { return UIRoot.Instance.m_TopText.text; }

        [Fact]
        public void RoomLetsThePlayerBackOnlyAfterTheLadderAndTakesTheWorkshopKey()
        {
            StartGame();
            var room = Scene<MissionRoom>(MissionName.MissionRoom);
            Assert.Equal(Line("10062"), Chat());
            EndChat();
            // The ladder flag alone still blocks the way back with hint 534; going back to the
            // Inlet also needs chat 10009 to count as watched.
            Save("AlRoomLadderUp");
            room.Btn_OnClickBack("MissionInlet");
            Assert.Equal(LanguageManager.Instance.GetText("534"), Top());
            Save("WatchChat10009");
            room.Btn_OnClickBack("MissionInlet");
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);

            // The stove key flags block the way back again, now with hint 533, until the workshop
            // key is selected. The scene is reopened because the last step already left it.
            Save("AlAWorkshopStoveGetKey", "WatchChat10074");
            room = Scene<MissionRoom>(MissionName.MissionRoom);
            room.Btn_OnClickBack("MissionInlet");
            Assert.Equal(LanguageManager.Instance.GetText("533"), Top());
            Select("Welrolio_Workshop_Key");
            room.Btn_OnClickBack("MissionInlet");
            Assert.Equal(Line("10088"), Chat());
            EndChat();
            Assert.True(Saved("AlRoomUseWorkshopKey"));
            Assert.False(Bag.HasItem("Welrolio_Workshop_Key"));
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
        }

        [Fact]
        public void NotebookTakesThePaperShowsTheCardAndItsStarRepairsTheLadderAfterTheBlink()
        {
            var book = PopIn<RoomNoteBookPanel>(MissionName.MissionRoom);
            book.m_pagePanel = EngineHost.Blanks<GameObject>(book, "Page", 4);
            book.m_card.m_OperationName = "AlRoomCard";
            StartGame();
            book = Open<RoomNoteBookPanel>(MissionName.MissionRoom);
            book.OnClickNotItemTip();
            // With nothing selected, the tap plays one of three chats, so any of them passes.
            Assert.Contains(Chat(), new[] { Line("10078"), Line("10079"), Line("10080") });
            EndChat();
            Select("Welrolio_Prisonroom_paper");
            book.OnClickNotItemTip();
            Assert.True(Saved("AlRoomUseCardPaper"));
            Assert.True(book.m_card.gameObject.activeSelf);
            // Four page turns reach the last page, which saves AlRoomPage8 and hides the next-page
            // button.
            for (int i = 0; i < 4; i++) book.OnClickNextPage();
            Assert.True(Saved("AlRoomPage8"));
            Assert.False(book.m_nextPage.gameObject.activeSelf);

            Give("Welrolio_Prisonroom_notebook");
            book.OnClickStar();
            Assert.False(Bag.HasItem("Welrolio_Prisonroom_notebook"));
            Assert.Equal(Line("10017"), Chat());
            EndChat();
            // The star uses up the notebook and plays chat 10017. Four seconds later the blink is
            // on; five seconds after that it is gone, and chat 10009 plays and is recorded as
            // watched.
            EngineHost.RunSeconds(4);
            Assert.True(UIRoot.Instance.m_missionBlink.gameObject.activeSelf);
            EngineHost.RunSeconds(5);
            Assert.False(UIRoot.Instance.m_missionBlink.gameObject.activeSelf);
            Assert.Equal(Line("10009"), Chat());
            EndChat();
            Assert.True(GameDataManager.GetWatchChat("10009"));
        }

        [Fact]
        public void CardSnapsOnlyOnItsPlaceOnTheFourthPage()
        {
            var book = PopIn<RoomNoteBookPanel>(MissionName.MissionRoom);
            book.m_pagePanel = EngineHost.Blanks<GameObject>(book, "Page", 4);
            book.m_card.m_OperationName = "AlRoomCard";
            book.m_card.m_targetPoint = new Vector2(50, 60);
            book.m_card.m_excursion = 20;
            book.m_Operations = new OperationBase[] { book.m_card };
            StartGame();
            book = Open<RoomNoteBookPanel>(MissionName.MissionRoom);
            var card = (RectTransform)book.m_card.transform;
            // The pointer sits at (55, 50) in the card's parent space, 5 and 10 away from the
            // target (50, 60), so it is inside the excursion of 20. A drop on the first page
            // leaves m_Value at 0; after three page turns the same drop snaps the card onto the
            // target.
            Input.mousePosition = card.parent.TransformPoint(new Vector3(55, 50, 0));
            Drag(book.m_card, Vector2.zero);
            Assert.Equal(0, book.m_card.m_Value);
            for (int i = 0; i < 3; i++) book.OnClickNextPage();
            Drag(book.m_card, Vector2.zero);
            Assert.Equal(1, book.m_card.m_Value);
            Assert.Equal(new Vector2(50, 60), card.anchoredPosition);
        }

        [Fact]
        public void PosterAndUpperOpenOnlyWhileThereIsSomethingLeft()
        {
            var poster = PopIn<AlRoomPoster>(MissionName.MissionRoom);
            var upper = Child<RoomUpperPanel>(poster.transform.parent);
            // The poster comes first in m_Pops because Open takes m_Pops[0].
            poster.transform.parent.GetComponent<MissionBase>().m_Pops = new PopBase[] { poster, upper };
            StartGame();
            poster = Open<AlRoomPoster>(MissionName.MissionRoom);
            Assert.True(poster.gameObject.activeSelf);
            poster.Btn_Close();
            // Once the four woodchip flags and the notebook star are saved, the poster stays shut
            // and shows hint 535.
            Save("AlPrisonroomGetWoodchipround", "AlPrisonroomGetWoodchipSquare", "AlPrisonroomGetWoodchiptriangle", "AlPrisonroomGetWoodchipStars", "RoomNoteBookPanelStar");
            poster.Btn_Open();
            Assert.False(poster.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("535"), Top());
            // Fetched again from the live scene, because the earlier upper is the prefab's child,
            // not the opened copy.
            upper = (RoomUpperPanel)MissionManager.Instance.m_MissionNow.m_Pops[1];
            upper.Btn_Open();
            Assert.False(upper.gameObject.activeSelf);
        }
    }
}
