/*
 * Runs a local gift code server from a temp file of code-to-product lines and points the game at
 * it through the WELROLIO_HOSTS environment variable. Codes are then redeemed through the gift
 * window. RegisterStore builds a Window_Store prefab with titled products 2 and 3; GoldTests uses
 * it too, because the store opens after some gold actions. Dispose clears the variable and stops
 * the server before the base cleanup.
 */
using System;
using System.IO;
using GiftCode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welrolio.Tests
{
    public class GiftCodeTests : GameTest
    {
        private readonly GiftCodeServer m_Server;

        public GiftCodeTests()
        {
            // GOOD names product 3 and BADID names product 99, which no store item has.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "welrolio-codes.txt"), "GOOD 3\nBADID 99\n");
            m_Server = new GiftCodeServer(Path.Combine(Path.GetTempPath(), "welrolio-codes.txt"));
            // Maps the gift code host to this server's loopback port for the game's requests.
            Environment.SetEnvironmentVariable("WELROLIO_HOSTS", "api.giftcode.example=127.0.0.1:" + m_Server.Port);
        }

        /// <summary>店铺窗口: 评价按钮的标题, 两个商品 (2, 3) 各带标题和价格。</summary>
        internal static void RegisterStore()
        {
            GameObject store = EngineHost.BlankPrefab("Window_Store", typeof(Window_Store));
            Window_Store window = store.GetComponent<Window_Store>();
            Labels(window.m_BtnAprise.transform, "TitleText");
            window.m_storeItem = new StoreItem[2];
            for (int i = 0; i < 2; i++)
            {
                window.m_storeItem[i] = new GameObject("StoreItem" + i, typeof(Button)).AddComponent<StoreItem>();
                // The two items get product IDs 2 and 3.
                window.m_storeItem[i].productId = i + 2;
                window.m_storeItem[i].transform.SetParent(store.transform);
                Labels(window.m_storeItem[i].transform, "TitleText", "MoneyText");
            }
            AssetBundle.RegisterPrefab("welrolioprefabs", store);
        }

        private static void Labels(Transform parent, params string[] names)
        {
            GameObject bg = new GameObject("bgImage");
            bg.transform.SetParent(parent);
            // Builds bgImage/<name> Text children, the paths the store test later looks up.
            foreach (string name in names) new GameObject(name, typeof(Text)).transform.SetParent(bg.transform);
        }

        private static string Redeem(string code)
        {
            Window_GiftKey gift = Window_GiftKey.OpenWindow();
            gift.m_InputField.text = code;
            gift.Btn_Ok();
            // Polls with 5 ms sleeps for up to 300 steps, until the loading overlay stops blocking
            // input. It then returns the floating message, which can be left over from an earlier
            // redeem.
            Assert.True(EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(5); return !UIRoot.Instance.m_LoadingBg.raycastTarget; }, 300));
            return UIRoot.Instance.m_FloatingText.text;
        }

        [Fact]
        public void GoodCodeGivesItsProductsGoldOnceThenAnyOtherCodeIsRefused()
        {
            RegisterStore();
            StartGame();
            GameDataManager.Gold = 10;

            Redeem("GOOD");
            // Product 3 adds 100 to the 10 set above. The store is not left open, and a confirm
            // window is shown.
            Assert.Equal(110, GameDataManager.Gold);
            Assert.False(WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).gameObject.activeSelf);
            Assert.True(WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW).gameObject.activeSelf);

            Assert.Equal("兑换码不存在或已领取", Redeem("GOOD"));
            // Clears the message so the WRONG check cannot pass on the text left from the reused
            // GOOD.
            UIRoot.Instance.m_FloatingText.text = "";
            Assert.Equal("兑换码不存在或已领取", Redeem("WRONG"));
            Redeem("BADID");
            // BADID's unknown product leaves the gold at 110.
            Assert.Equal(110, GameDataManager.Gold);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("WELROLIO_HOSTS", null);
            m_Server.Dispose();
            base.Dispose();
        }
    }
}
