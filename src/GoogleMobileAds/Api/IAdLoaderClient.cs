/*
 * Declares which kind of native ad can be requested and the client contract for an ad loader. A
 * caller subscribes to the failure event and the custom-template-loaded event, then calls LoadAd
 * with a request.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    // Native ad types that can be requested
    public enum NativeAdType
    {
        /// <summary>
        /// As the only member, this is also the default value of NativeAdType.
        /// </summary>
        CustomTemplate
    }
}

namespace GoogleMobileAds.Common
{
    using System;

    // Listens for AdLoader events.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when the ad loader has requested a custom native template ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Requests an ad from AdLoader
        void LoadAd(AdRequest request);
    }
}
