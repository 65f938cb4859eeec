using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class PurchaseTests : GameTest
    {
        [Fact]
        public void ProductsComeFromTheTableAndARestoreAnswersUnpaid()
        {
            StartGame();
            Assert.Equal("$2.99", IAPManager.Instance.GetProdectPrice(2));
            Assert.Equal(1200, IAPManager.Instance.GetBuyNumByID(5));
            Assert.Equal(0, IAPManager.Instance.GetBuyNumByID(99));
            Assert.Equal("$0.00", IAPManager.Instance.GetProdectPrice(99));

            bool? paid = null;
            IAPResult result = new IAPResult();
            IAPManager.Instance.RestoreTransaction((ok, r) => { paid = ok; result = r; });
            Assert.True(IAPManager.Instance.m_IsPurchasing);
            Assert.True(EngineHost.RunUntil(() => paid != null, 10));
            Assert.False(paid);
            Assert.Null(result);
            Assert.False(IAPManager.Instance.m_IsPurchasing);
        }

        [Fact]
        public void PurchaseSpinnerTurnsWhileLoadingAndBlocksTaps()
        {
            IAPLoading loading = Object.Instantiate(EngineHost.BlankPrefab("IAPLoading", typeof(IAPLoading))).GetComponent<IAPLoading>();
            Assert.Same(loading, IAPLoading.Instance);
            Assert.Equal(60, IAPManager.Instance.GetBuyNumByID(1));

            loading.StartLoading();
            EngineHost.RunFrames(15);
            Assert.True(loading.LoadBgImage.gameObject.activeSelf && loading.maskImage.raycastTarget);
            Assert.Equal(270f, loading.loadingIcon.transform.eulerAngles.z, 0);

            loading.StopLoading();
            Assert.False(loading.LoadBgImage.gameObject.activeSelf || loading.maskImage.raycastTarget);
        }
    }
}
