/*
 * Checks the gold economy: buying hints, paying for skips, the confirm dialogs, free gold from
 * videos, and the store with its appraise reward. GiftCodeTests.RegisterStore supplies the store
 * prefab wherever a test reaches the store. The Window_CW confirm is fetched again on each use,
 * and the local cw variable is still read after reopening, so tests rely on the same window object
 * being shown again with new content.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welrolio.Tests
{
    public class GoldTests : GameTest
    {
        private static Window_CW CW { get { return WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW); } }

        private static T Open<T>(WindowName name) where T : WindowBase
        {
            return WindowManager.Instance.OpenWindow<T>(name);
        }

        [Fact]
        public void HintShopShowsUnlockedHintsBuysTheNextAndSendsThePoorToTheStore()
        {
            // The hint window prefab needs TipsPanel and FirstBuyPanel children and an
            // AspectRatioFitter on its tip image.
            GameObject prefab = EngineHost.BlankPrefab("Window_AlreadyBuyTip", typeof(Window_AlreadyBuyTip));
            Window_AlreadyBuyTip tipPrefab = prefab.GetComponent<Window_AlreadyBuyTip>();
            new GameObject("TipsPanel").transform.SetParent(prefab.transform);
            new GameObject("FirstBuyPanel").transform.SetParent(prefab.transform);
            tipPrefab.m_TipImage.gameObject.AddComponent<AspectRatioFitter>();
            AssetBundle.RegisterPrefab("welrolioprefabs", prefab);
            GiftCodeTests.RegisterStore();
            StartGame();
            GameDataManager.Gold = 25;

            Common.Btn_Help();
            Window_AlreadyBuyTip tips = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
            Assert.Equal("Tip1001", tips.m_TipImage.sprite.name);
            // With 25 gold, help shows tip 1001, and the next tip costs 20.
            Assert.Equal("20", tips.m_NextTipGold.text);
            tips.OnBtnNextTouch();
            // Buying leaves 25 - 20 = 5, unlocks tip 1002 and prices the next tip at 30.
            Assert.Equal(5, GameDataManager.Gold);
            Assert.Equal("Tip1002", tips.m_TipImage.sprite.name);
            Assert.True(GameDataManager.tipData.GetTipInfoByID(1002).unlock);
            Assert.Equal("30", tips.m_NextTipGold.text);
            tips.OnBtnPreTouch();
            Assert.Equal("Tip1001", tips.m_TipImage.sprite.name);
            // Moves back to 1002, which is already unlocked, at no cost. The next step needs 30
            // with only 5 in hand, so the window closes, GoldNotEnough is shown, and Yes opens the
            // store.
            tips.OnBtnNextTouch();

            tips.OnBtnNextTouch();
            Assert.Equal(5, GameDataManager.Gold);
            Assert.False(tips.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText(((int)TextID.GoldNotEnough).ToString()), CW.m_CWContent.text);
            CW.Btn_CWYes();
            Assert.True(WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).gameObject.activeSelf);
        }

        [Fact]
        public void SkipCostsGoldOnlyWhenThereIsEnoughAndResetRunsItsCallback()
        {
            StartGame();
            int skipped = 0, reset = 0;
            GameDataManager.Gold = 4;

            UIRoot.Instance.ShowSkipBtn(3, () => skipped++);
            UIRoot.Instance.Btn_Skip();
            Assert.Equal(1, skipped);
            // The skip costs 3: gold goes from 4 to 1 and the callback runs once.
            Assert.Equal(1, GameDataManager.Gold);
            Common.ShowSkipBtn(3, () => skipped++);
            Common.Btn_Skip();
            // With 1 gold the common skip does not run its callback and shows the confirm window
            // instead.
            Assert.Equal(1, skipped);
            Assert.Equal(1, GameDataManager.Gold);
            Assert.True(CW.gameObject.activeSelf);
            Common.HideSkipBtn();
            // Clicked while the button is hidden; nothing is checked afterwards.
            Common.Btn_Skip();

            Common.ShowResetBtn(() => reset++);
            Common.Btn_Reset();
            UIRoot.Instance.ShowResetBtn(() => reset++);
            UIRoot.Instance.Btn_Reset();
            UIRoot.Instance.HideReset();
            UIRoot.Instance.Btn_Reset();
            // Each shown reset button runs its callback once, and the click after HideReset adds
            // nothing, so the count is 2.
            Assert.Equal(2, reset);
        }

        [Fact]
        public void ConfirmDialogsSpendRewardDeleteAndEnd()
        {
            GiftCodeTests.RegisterStore();
            StartGame();
            GameDataManager.Gold = 10;
            bool yes = false;

            Window_CW cw = Open<Window_CW>(WindowName.Window_CW);
            // 11 is more than the 10 in hand, so the dialog shows GoldNotEnough and Yes does not
            // run the callback.
            cw.ShowUseGoldConfirm(11, () => yes = true);
            Assert.Equal(LanguageManager.Instance.GetText(((int)TextID.GoldNotEnough).ToString()), cw.m_CWContent.text);
            cw.Btn_CWYes();
            Assert.False(yes);
            cw = Open<Window_CW>(WindowName.Window_CW);
            cw.ShowUseGoldConfirm(4, () => yes = true);
            // A cost of 4 fills [consume] in text 105, and Yes pays: 10 - 4 = 6.
            Assert.Equal(LanguageManager.Instance.GetText("105").Replace("[consume]", "4"), cw.m_CWContent.text);
            cw.Btn_CWYes();
            Assert.True(yes);
            Assert.Equal(6, GameDataManager.Gold);

            Open<Window_Store>(WindowName.Window_Store);
            Open<Window_CW>(WindowName.Window_CW).ShowRewardGold(100);
            // The open store's gold label follows the reward: 6 + 100 = 106.
            Assert.Equal("106", WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text);
            Assert.Equal(LanguageManager.Instance.GetText("110").Replace("[num]", "100"), cw.m_CWContent.text);

            bool skipped = false;
            Open<Window_CW>(WindowName.Window_CW).ShowSkipIllustration(() => skipped = true);
            // Cancel on the skip-illustration prompt does not run its callback.
            cw.Btn_CWCancel();
            Assert.False(skipped);

            Open<Window_CW>(WindowName.Window_CW).ShowCongratulation(null);
            cw.Btn_CWYes();
            // Yes on the congratulation opens the like link and returns to the title with no
            // mission. ContinueFromTitle then resumes play.
            Assert.Equal(AppConst.LikeUrl, Application.OpenedUrls[Application.OpenedUrls.Count - 1]);
            Assert.True(Title.gameObject.activeSelf);
            Assert.Null(MissionManager.Instance.m_MissionNow);
            ContinueFromTitle();

            GameDataManager.SaveOperationData("AlInletGetTowel");
            Open<Window_CW>(WindowName.Window_CW).ShowGameOver();
            Assert.Equal(LanguageManager.Instance.GetText("600"), cw.m_CWContent.text);
            // Yes on the game-over text 600 goes to the title. Cancelling the delete-save prompt
            // there keeps the saved progress.
            cw.Btn_CWYes();
            Assert.True(Title.gameObject.activeSelf);
            Title.Btn_DeleteMissionInfo();
            Assert.Equal(LanguageManager.Instance.GetText(((int)TextID.DeleteSaveContent).ToString()), cw.m_CWContent.text);
            cw.Btn_CWCancel();
            Assert.True(GameDataManager.GetOpreationData("AlInletGetTowel"));
        }

        [Fact]
        public void FreeGoldByVideoWaitsAfterEveryFifthAndStopsAtFifteen()
        {
            GiftCodeTests.RegisterStore();
            StartGame();
            GameDataManager.Gold = 0;
            Window_Store store = Open<Window_Store>(WindowName.Window_Store);

            for (int i = 1; i <= 15; i++)
            {
                // Odd rounds use the store's button and even rounds use the common one, each
                // confirmed with Yes, for one gold each.
                if (i % 2 == 0) Common.Btn_FreeGold(); else store.Btn_FreeGold();
                CW.Btn_CWYes();
                if (i % 5 == 0 && i < 15)
                {
                    // After the 5th and the 10th video, another click shows text 560 with a
                    // countdown matching 11:00:00 to 12:59:59, and no gold is added. Saving
                    // GiftBagTime as 1 then lets the next round go ahead.
                    Common.Btn_FreeGold();
                    Assert.Matches(LanguageManager.Instance.GetText("560").Replace("[num]", "1[12]:[0-5]\\d:\\d\\d"), CW.m_CWContent.text);
                    CW.Btn_CWYes();
                    Assert.Equal(i, GameDataManager.Gold);
                    GameDataManager.SaveSetting("GiftBagTime", "1");
                }
            }
            Assert.Equal(15, GameDataManager.Gold);
            Assert.Equal(15, GameDataManager.AdCount);
            Assert.Equal("15", store.m_GoldCount.text);
            // After 15 videos the free-gold buttons are hidden in both the store and the common
            // window.
            Assert.False(store.m_BtnFreeGold.gameObject.activeSelf);
            Assert.False(Common.m_BtnFreeGold.gameObject.activeSelf);
        }

        [Fact]
        public void StoreShowsProductsBuysAndAppraises()
        {
            GiftCodeTests.RegisterStore();
            StartGame();
            GameDataManager.Gold = 0;
            GameDataManager.SaveOperationData("AlRoomUseWorkshopKey");
            Window_Store store = Open<Window_Store>(WindowName.Window_Store);
            EngineHost.Frame();
            Text title = store.m_storeItem[1].transform.Find("bgImage/TitleText").GetComponent<Text>();
            // Product 3's title is text 212 with 100 filled in, and its price label reads $0.99.
            Assert.Equal(LanguageManager.Instance.GetText("212").Replace("[num]", "100"), title.text);
            Assert.Equal("$0.99", store.m_storeItem[1].transform.Find("bgImage/MoneyText").GetComponent<Text>().text);

            store.m_storeItem[1].GetComponent<Button>().onClick.Invoke();
            // Buying product 3 takes gold from 0 to 10, updates the store label and sets the
            // ad-purchase flag.
            Assert.Equal(10, GameDataManager.Gold);
            Assert.Equal("10", store.m_GoldCount.text);
            Assert.True(AdUtil.IsBuyAd);
            CW.Btn_CWYes();
            store.m_storeItem[0].GetComponent<Button>().onClick.Invoke();
            // Buying product 2 hides its item and saves the BuyPromotion setting.
            Assert.False(store.m_storeItem[0].gameObject.activeSelf);
            Assert.True(GameDataManager.GetSetttingData("BuyPromotion", false));

            Assert.True(store.m_BtnAprise.gameObject.activeSelf);
            store.Btn_Appraise();
            CW.Btn_CWYes();
            Assert.True(GameDataManager.IsAppraise);
            EngineHost.RunSeconds(6);
            // After appraising and six seconds, gold is 10 + 12 = 22 and the appraise button is
            // hidden.
            Assert.Equal(22, GameDataManager.Gold);
            Assert.False(store.m_BtnAprise.gameObject.activeSelf);
        }
    }
}
