/*
 * Builds illustration panels from a blank prefab holding two pictures with given subtitle ids,
 * places a copy under the current mission and reads the subtitles click by click. One test runs
 * the ordinary panel, including its remembered seen state. The other runs the ending comic down
 * both of its endings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welrolio.Tests
{
    public class IllustrationTests : GameTest
    {
        /// <summary>插图面板: 两张图, 各带给定的字幕。</summary>
        private static T Panel<T>(string[] first, string[] second) where T : Window_Illustration
        {
            // Fields are set on the prefab before it is instantiated, so the copy made under the
            // current mission carries them. The open/close flag array is sized to the two
            // pictures.
            GameObject prefab = EngineHost.BlankPrefab(typeof(T).Name, typeof(T));
            T panel = prefab.GetComponent<T>();
            panel.m_IsDrakOpenClose = new bool[2];
            panel.m_OpreationName = "IllustrationSeen";
            panel.m_IllustrationImage = EngineHost.Blanks<IllustrationImage>(panel, "Picture", 2);
            panel.m_IllustrationImage[0].m_subtitleId = first;
            panel.m_IllustrationImage[1].m_subtitleId = second;
            // Each picture gets an Image so there is something whose colour the panel can fade.
            foreach (IllustrationImage image in panel.m_IllustrationImage) image.gameObject.AddComponent<Image>();
            T copy = Object.Instantiate(prefab, MissionManager.Instance.m_MissionNow.transform).GetComponent<T>();
            // Init is called on the copy itself, and one frame runs before it is used.
            copy.Init();
            EngineHost.Frame();
            return copy;
        }

        private static void Read(Window_Illustration panel, string id)
        {
            // Read waits until a subtitle has started to appear. The first click shows the whole
            // line, which is why the text equals the localized line right after it, and the second
            // click moves on.
            EngineHost.RunUntil(() => panel.m_subtitleText.text.Length > 0, 200);
            panel.Btn_ContentClick();
            Assert.Equal(LanguageManager.Instance.GetText(id), panel.m_subtitleText.text);
            panel.Btn_ContentClick();
        }

        [Fact]
        public void PanelsShowTheirPicturesAndSubtitlesOnceThenClose()
        {
            StartGame();
            FlowTests.ClickThroughChat();
            // The first picture has one subtitle and the second has two, so three reads cover the
            // panel.
            Window_Illustration panel = Panel<Window_Illustration>(new[] { "10001_1" }, new[] { "10002_1", "10005_1" });
            bool done = false;
            panel.SetCompleteAction(() => done = true);

            MissionManager.Instance.OpenPanel(panel);
            // Opening the panel hides the bag window, and it is shown again once the panel
            // completes.
            Assert.False(WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            Read(panel, "10001_1");
            Read(panel, "10002_1");
            Read(panel, "10005_1");
            EngineHost.RunSeconds(3);
            Assert.Equal(1f, panel.m_IllustrationImage[1].m_image.color.a);
            Assert.True(done);
            Assert.False(panel.gameObject.activeSelf);
            // Finishing stores the panel's operation name as done in the saved data.
            Assert.True(GameDataManager.GetOpreationData("IllustrationSeen"));
            Assert.True(WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);

            done = false;
            // A second opening of an already-seen panel completes within a second without any
            // reading.
            MissionManager.Instance.OpenPanel(panel);
            EngineHost.RunSeconds(1);
            Assert.True(done);
        }

        [Fact]
        public void EndingComicShowsTheBadOrTheGoodEndAndGoesHome()
        {
            StartGame();
            HudTests.SceneAdManager();
            IllustrationOver comic = Panel<IllustrationOver>(new[] { "10001_1" }, new[] { "10002_1", "10005_1" });

            // Ending 0 skips straight through and confirms the CW window. After 30 seconds the
            // hint shows text 10280 and the third background catches clicks.
            comic.Open(0);
            comic.SkipWindows();
            WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            EngineHost.RunSeconds(30);
            Assert.Equal(LanguageManager.Instance.GetText("10280"), comic.m_hintText.text);
            Assert.True(comic.m_bgImage3.raycastTarget);

            // Ending 1 goes through the three subtitles. The right picture is visible, and after
            // 30 seconds the hint shows 10281, the home button appears, and pressing it returns to
            // the title window.
            comic.Open(1);
            Read(comic, "10001_1");
            Read(comic, "10002_1");
            Read(comic, "10005_1");
            Assert.True(comic.m_rightImage.color.a > 0);
            EngineHost.RunSeconds(30);
            Assert.Equal(LanguageManager.Instance.GetText("10281"), comic.m_hintText.text);
            Assert.True(comic.m_buttonObject.gameObject.activeSelf);
            comic.Btn_Home();
            Assert.True(Title.gameObject.activeSelf);
        }
    }
}
