/*
 * Checks the heads-up display and UIRoot overlays in a running game: the pause window and its log
 * console, the gold text and idle magnifier tip, the tap effect, closing a panel or popup from the
 * common HUD, and the top text, floating text, loading and black fades, popup frame and camera
 * shake. Each test starts the game, calls the public button or show method, and then advances
 * engine time where the effect is timed before reading the UI fields back.
 */
using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class HudTests : GameTest
    {

        /// <summary>广告管理: 场景里的对象 (没有时放一个空的)。</summary>
        internal static void SceneAdManager()
        {
            // A blank prefab carrying only AdManager is instantiated when no instance is
            // registered, so code that reaches AdManager.Instance finds an object; when one exists
            // the call does nothing.
            if (AdManager.Instance == null)
            {
                Object.Instantiate(EngineHost.BlankPrefab("AdManager", typeof(AdManager)));
            }
        }

        [Fact]
        public void PauseWindowAndTheLogConsoleThatReopensOnAnError()
        {
            StartGame();
            SceneAdManager();
            GameManager.Instance.BackToStart();
            Window_Start start = Title;

            // The console button opens the pause window and turns the on-screen log window on.
            start.Btn_OpenConsolo();
            Window_Pause pause = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
            Assert.True(pause.gameObject.activeSelf);
            LogToScreen console = GameManager.Instance.GetComponent<LogToScreen>();
            Assert.True(console.m_DrawWindow);
            console.m_DrawWindow = false;
            // A plain log line leaves a closed console closed, while a logged error opens it
            // again.
            Debug.Log("a plain line");
            Assert.False(console.m_DrawWindow);
            Debug.LogError("an error");
            Assert.True(console.m_DrawWindow);
            console.m_DrawWindow = false;
            // The button reopens the console even when it was shut by hand, and closing the pause
            // window hides the pause window.
            start.Btn_OpenConsolo();
            Assert.True(console.m_DrawWindow);
            pause.Btn_CloseWindow();
            Assert.False(pause.gameObject.activeSelf);
        }

        [Fact]
        public void HudShowsGoldPlaysIdleTipsTapEffectAndClosesPanelOrPopup()
        {
            StartGame();
            FlowTests.ClickThroughChat();

            GameDataManager.Gold = 321;
            // Setting the saved gold updates the HUD text straight away, with no frame run.
            Assert.Equal("321", Common.m_GoldText.text);

            // 一分钟没点, 放大镜开始晃
            EngineHost.RunSeconds(55);
            // At 55 seconds the magnifier is still at scale 1. The poll then waits until it has
            // grown past 1.1, which shows the idle tip has started.
            Assert.Equal(1f, Common.m_magnifierImage.rectTransform.localScale.x);
            Assert.True(EngineHost.RunUntil(() => Common.m_magnifierImage.rectTransform.localScale.x > 1.1f, 300));
            Common.PlayTipsAnimation();
            // Calling the tip animation directly puts the magnifier back to scale 1 at once.
            Assert.Equal(1f, Common.m_magnifierImage.rectTransform.localScale.x);

            Input.mousePosition = new Vector3(100, 100, 0);
            // A press is simulated by listing mouse button 0 as down for exactly one frame, then
            // clearing it so it is not seen again.
            Input.ButtonsDown.Add(0);
            EngineHost.Frame();
            Input.ButtonsDown.Clear();
            EngineHost.RunSeconds(0.2f);
            // 0.2 seconds after the tap the click effect at the press point has shrunk below scale
            // 1.
            Assert.True(Common.m_ClickEffectTrans.localScale.x < 1f);

            PanelBase panel = Object.Instantiate(EngineHost.BlankPrefab("Panel", typeof(PanelBase))).GetComponent<PanelBase>();
            panel.Btn_Open();
            Assert.True(panel.gameObject.activeSelf);
            // The common close button hides the panel opened through Btn_Open.
            Common.Btn_PanelClose();
            Assert.False(panel.gameObject.activeSelf);
            PopBase pop = Object.Instantiate(EngineHost.BlankPrefab("Pop", typeof(PopBase))).GetComponent<PopBase>();
            pop.Btn_Open();
            Assert.True(pop.gameObject.activeSelf);
            // While a popup is open a tap elsewhere leaves the click effect where it was.
            Vector3 effectAt = Common.m_ClickEffectTrans.position;
            Input.mousePosition = new Vector3(300, 300, 0);
            Input.ButtonsDown.Add(0);
            EngineHost.Frame();
            Input.ButtonsDown.Clear();
            Assert.Equal(effectAt, Common.m_ClickEffectTrans.position);
            Common.Btn_PopClose();
            Assert.False(pop.gameObject.activeSelf);
            // Closing the popup from the HUD also turns off the mask behind it.
            Assert.False(UIRoot.Instance.m_PopCloseMask.enabled);
        }

        [Fact]
        public void OverlaysShowTextLoadingBlackPopupAndShake()
        {
            StartGame();
            UIRoot root = UIRoot.Instance;

            // The top text shows the localized string for id "514" and is hidden again within 3.5
            // seconds.
            root.ShowTop("514");
            Assert.True(root.m_TopText.enabled);
            Assert.Equal(LanguageManager.Instance.GetText("514"), root.m_TopText.text);
            EngineHost.RunSeconds(3.5f);
            Assert.False(root.m_TopText.enabled);

            root.ShowFloatingText(TextID.GoldNotEnough);
            // A TextID value is looked up by its integer value written as a string.
            Assert.Equal(LanguageManager.Instance.GetText(((int)TextID.GoldNotEnough).ToString()), root.m_FloatingText.text);

            root.ShowLoading();
            Assert.True(root.m_LoadingBg.raycastTarget);
            // ShowLoading makes the background block raycasts, and CloseLoading leaves it fully
            // clear.
            root.CloseLoading();
            Assert.Equal(Color.clear, root.m_LoadingBg.color);
            bool black = false, clear = false;
            // Each fade runs its callback when it finishes within two seconds. The black fade ends
            // at alpha 1, and hiding it lets raycasts through again.
            root.ShowBlack(false, () => black = true);
            EngineHost.RunSeconds(2);
            Assert.True(black);
            Assert.Equal(1f, root.m_LoadingBg.color.a);
            root.HideBlack(false, () => clear = true);
            EngineHost.RunSeconds(2);
            Assert.True(clear);
            Assert.False(root.m_LoadingBg.raycastTarget);

            root.ShowPops(true, new Vector2(300, 200), Vector2.zero);
            Assert.True(root.m_PopFg.enabled);
            Assert.Equal(new Vector2(300, 200), root.m_PopPanel.sizeDelta);
            // The popup panel takes the requested 300 by 200, and the frame behind it is 80 larger
            // on each axis, 380 by 280.
            Assert.Equal(new Vector2(380, 280), root.m_PopFg.rectTransform.sizeDelta);
            root.HidePops();
            Assert.False(root.m_PopCloseMask.enabled);

            bool shaken = false;
            // Shake is under way one frame after the call. Within a second the callback has run
            // and the shake value is back to zero.
            root.SetScreenShake(0.5f, () => shaken = true);
            EngineHost.Frame();
            Assert.True(root.m_cameraShake.shake > 0);
            EngineHost.RunSeconds(1);
            Assert.True(shaken);
            Assert.Equal(0f, root.m_cameraShake.shake);
        }
    }
}
