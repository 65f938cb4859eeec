// Stand-in for the Google Mobile Ads plugin (namespace GoogleMobileAds.Api): the calls the game makes,
// with no network and no real ads. A load answers on a later frame: loaded when the ad unit id is set,
// failed when it is empty. Showing a loaded interstitial closes it on a later frame; showing the loaded
// rewarded video rewards it and then closes it on a later frame; either must load again before it shows
// again. Showing an ad that is not loaded does nothing. Gender, NativeAdType and the client interfaces
// are the game's own (src/GoogleMobileAds) and are not here.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("[MobileAds] Initialize " + appId); }
    }

    /// <summary>Carries nothing the stand-in needs: test devices only matter to a real ad server.</summary>
    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        internal readonly int m_Width, m_Height;
        public AdSize(int width, int height) { m_Width = width; m_Height = height; }
        public override string ToString() { return m_Width + "x" + m_Height; }
    }

    public enum AdPosition { Bottom, Center }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>The reward the ad unit gives: the stand-in's units give one "Reward".</summary>
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    internal static class AdLoads
    {
        /// <summary>Answers a load on a later frame, unless the ad is gone by then.</summary>
        internal static void Answer(string what, string adUnitId, Func<bool> gone, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            AdFrames.Later(() =>
            {
                if (gone()) return;
                if (!string.IsNullOrEmpty(adUnitId)) { loaded(); return; }
                Debug.Log("[GoogleMobileAds] " + what + " failed to load: no ad unit id");
                failed(new AdFailedToLoadEventArgs { Message = "No ad unit id" });
            });
        }
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;
        private readonly AdSize m_Size;
        private readonly AdPosition m_Position;
        private bool m_Destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { m_AdUnitId = adUnitId; m_Size = adSize; m_Position = position; }

        public void LoadAd(AdRequest request)
        {
            AdLoads.Answer("banner " + m_AdUnitId, m_AdUnitId, () => m_Destroyed, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }
        public void Show() { if (!m_Destroyed) Debug.Log("[GoogleMobileAds] banner " + m_Size + " shown at " + m_Position); }
        public void Hide() { if (!m_Destroyed) Debug.Log("[GoogleMobileAds] banner " + m_Size + " hidden"); }
        public void Destroy() { m_Destroyed = true; }
    }

    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded, m_Destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { m_AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            AdLoads.Answer("interstitial " + m_AdUnitId, m_AdUnitId, () => m_Destroyed, () => { m_Loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }, e => OnAdFailedToLoad?.Invoke(this, e));
        }
        public bool IsLoaded() { return m_Loaded && !m_Destroyed; }
        public void Show()
        {
            if (!IsLoaded()) return;
            m_Loaded = false;
            Debug.Log("[GoogleMobileAds] interstitial " + m_AdUnitId + " shown");
            AdFrames.Later(() => { if (!m_Destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty); });
        }
        public void Destroy() { m_Destroyed = true; }
    }

    /// <summary>One rewarded video for the app, as in the plugin.</summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_Instance;
        private string m_AdUnitId;
        private bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        static RewardBasedVideoAd() { AdFrames.Cleared += () => s_Instance = null; }
        private RewardBasedVideoAd() { }
        public static RewardBasedVideoAd Instance { get { if (s_Instance == null) { AdFrames.Keep(); s_Instance = new RewardBasedVideoAd(); } return s_Instance; } }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdLoads.Answer("rewarded video " + adUnitId, adUnitId, () => false, () => { m_AdUnitId = adUnitId; m_Loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }, e => OnAdFailedToLoad?.Invoke(this, e));
        }
        public bool IsLoaded() { return m_Loaded; }
        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            Debug.Log("[GoogleMobileAds] rewarded video " + m_AdUnitId + " shown");
            AdFrames.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
