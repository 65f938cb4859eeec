/*
 * Checks the purchase waiting overlay: creating it makes it IAPLoading.Instance, StartLoading
 * shows the background, lets the mask catch taps and spins the icon, and StopLoading hides the
 * background and lets taps through again.
 */
using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class PurchaseTests : GameTest
    {
        [Fact]
        public void PurchaseSpinnerTurnsWhileLoadingAndBlocksTaps()
        {
            IAPLoading loading = Object.Instantiate(EngineHost.BlankPrefab("IAPLoading", typeof(IAPLoading))).GetComponent<IAPLoading>();
            Assert.Same(loading, IAPLoading.Instance);

            loading.StartLoading();
            EngineHost.RunFrames(15);
            Assert.True(loading.LoadBgImage.gameObject.activeSelf && loading.maskImage.raycastTarget);
            Assert.Equal(270f, loading.loadingIcon.transform.eulerAngles.z, 0);

            loading.StopLoading();
            Assert.False(loading.LoadBgImage.gameObject.activeSelf || loading.maskImage.raycastTarget);
        }
    }
}
