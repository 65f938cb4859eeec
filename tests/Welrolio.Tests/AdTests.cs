/*
 * Drives the game's ad layer end to end through the engine host. Each test starts the game, the
 * title or the SDK test scene, acts through AdUtil, AdManager or SDKTest, and then checks either
 * readiness flags on the networks or the exact messages the networks write to the Unity log. A
 * handler added in the constructor collects those messages into m_Log, and tests clear it just
 * before the action they check, so the order of the messages is part of what is asserted.
 * Language, reachability and the resources path are process-wide settings: tests change them, and
 * Dispose puts back English, online and no override.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Welrolio.Tests
{
    public class AdTests : GameTest
    {
        /// <summary>
        /// Holds the messages in arrival order. Assertions compare the whole list, so any extra
        /// message an action writes makes them fail.
        /// </summary>
        private readonly List<string> m_Log = new List<string>();

        public AdTests() { Application.logMessageReceived += OnLog; }
        private void OnLog(string message, string stack, LogType type) { m_Log.Add(message); }

        [Fact]
        public void GameStartsTheSdkWithTheRootCanvasAndEveryNetworkLoads()
        {
            StartGame();

            Assert.Same(UIRoot.Instance.m_Canvas, NorvarioSDK.Instance.m_RootCanvas);
            Assert.Same(UIRoot.Instance.m_Canvas.transform, AdManager.Instance.transform.parent);
            Assert.True(TTAdsMgr.Instance.IsInitOk);
            AdUtil ad = AdUtil.Instance;
            // All four ad kinds are expected ready right after start; the fallback test below
            // starts from this state and uses them up one by one.
            Assert.True(ad.IsBannerAdReady() && ad.IsCubeAdReady() && ad.IsInterstitialReady() && ad.IsRewardAdOk());
        }

        [Fact]
        public void WithoutAnAdMobInterstitialIdTheInterstitialIsReadyFromTheNextNetwork()
        {
            // Copies each file from the build's Resources folder into a per-test folder with the
            // text admob-inter-1 removed, then points WELROLIO_RESOURCES_PATH at that copy. The
            // variable is set before StartGame so that start-up reads the edited files.
            string resources = Path.Combine(SaveFolder, "Resources");
            Directory.CreateDirectory(resources);
            foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources")))
                File.WriteAllText(Path.Combine(resources, Path.GetFileName(file)), File.ReadAllText(file).Replace("admob-inter-1", ""));
            System.Environment.SetEnvironmentVariable("WELROLIO_RESOURCES_PATH", resources);
            StartGame();

            Assert.True(AdUtil.Instance.IsInterstitialReady());
        }

        [Fact]
        public void BannerAndCentreAdShowOnTheLanguagesFirstNetworkAndHide()
        {
            StartGame();
            // Clearing here drops the start-up messages. With the default English language, both
            // calls log through GoogleMobileAds, bottom banner first and centre ad second.
            m_Log.Clear();
            AdUtil.Instance.ShowBannerAd();
            AdUtil.Instance.ShowCubeAd();
            Assert.Equal(new[] { "[GoogleMobileAds] banner 320x50 shown at Bottom", "[GoogleMobileAds] banner 300x250 shown at Center" }, m_Log);

            m_Log.Clear();
            // Hiding logs for both GoogleMobileAds and TTAdsMgr, so the expected list has four
            // entries, with each AdMob line followed by the TTAdsMgr line.
            AdUtil.Instance.HiddenBottomBanner();
            AdUtil.Instance.HiddenCenterBanner();
            Assert.Equal(new[] { "[GoogleMobileAds] banner 320x50 hidden", "[TTAdsMgr] Banner hidden", "[GoogleMobileAds] banner 300x250 hidden", "[TTAdsMgr] Cube hidden" }, m_Log);

            m_Log.Clear();
            // After switching to Simplified Chinese, the same two calls show through TTAdsMgr and
            // write no AdMob line.
            Application.systemLanguage = SystemLanguage.ChineseSimplified;
            AdUtil.Instance.ShowBannerAd();
            AdUtil.Instance.ShowCubeAd();
            Assert.Equal(new[] { "[TTAdsMgr] Banner shown", "[TTAdsMgr] Cube shown" }, m_Log);
        }

        [Fact]
        public void InterstitialWaitsForItsCooldownAndPausesTheGameWhileShown()
        {
            StartGame();
            AdUtil ad = AdUtil.Instance;
            // Straight after start the cooldown has not passed, so this call shows nothing and
            // m_IsInterstitial stays false.
            ad.ShowInterstitialAd_WaitTime();
            Assert.False(AdManager.Instance.m_IsInterstitial);

            // After AdConst.NormalAdCd seconds of engine time the ad shows and the game is paused
            // at timeScale 0. It must close within RunUntil's limit of 10, and closing restores
            // timeScale to 1.
            EngineHost.RunSeconds(AdConst.NormalAdCd);
            ad.ShowInterstitialAd_WaitTime();
            Assert.True(AdManager.Instance.m_IsInterstitial);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(EngineHost.RunUntil(() => !AdManager.Instance.m_IsInterstitial, 10));
            Assert.Equal(1f, Time.timeScale);

            // Closing restarts the wait: a call made at once shows nothing, while one second more
            // than the cooldown makes interstitialOK true again.
            ad.ShowInterstitialAd_WaitTime();
            Assert.False(AdManager.Instance.m_IsInterstitial);
            EngineHost.RunSeconds(AdConst.NormalAdCd + 1);
            Assert.True(ad.interstitialOK);
        }

        [Fact]
        public void RewardVideoAnswersItsCallback()
        {
            StartGame();
            bool? rewarded = null;
            // m_IsRewardRing is set while the video runs and is cleared once the callback has
            // received true.
            AdUtil.Instance.ShowRewardAd(ok => rewarded = ok);
            Assert.True(AdManager.Instance.m_IsRewardRing);
            Assert.True(EngineHost.RunUntil(() => rewarded != null, 10));
            Assert.True(rewarded);
            Assert.False(AdManager.Instance.m_IsRewardRing);
        }

        [Fact]
        public void EachAdFallsBackToTheNextNetworkAndTheRewardFailsWhenNoneIsReady()
        {
            StartGame();
            AdUtil ad = AdUtil.Instance;
            var answers = new List<bool>();
            // Each reward call uses the next network in the order AdMob, Unity Ads, Vungle's
            // second id and TTAdsMgr, and leaves that network not loaded. No call answers yet,
            // because no engine time runs between the calls.
            ad.ShowRewardAd(answers.Add);
            Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
            ad.ShowRewardAd(answers.Add);
            Assert.False(Advertisement.IsReady(AdConst.UnityRewardPlaceId));
            ad.ShowRewardAd(answers.Add);
            Assert.False(Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]));
            Assert.True(ad.IsRewardAdOk());
            ad.ShowRewardAd(answers.Add);
            Assert.False(TTAdsMgr.Instance.IsRewardAdLoadReady());
            Assert.Empty(answers);
            // With every network used up, this call answers false at once, so the list holds
            // exactly one false.
            ad.ShowRewardAd(answers.Add);
            Assert.Equal(new[] { false }, answers);

            // After two interstitial calls, Unity Ads' default placement is no longer ready, while
            // Vungle's first id and TTAdsMgr's interstitial still are.
            ad.ShowInterstitialAd();
            ad.ShowInterstitialAd();
            Assert.True(Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]) && TTAdsMgr.Instance.IsInterstitialLoadReady());
            Assert.False(Advertisement.IsReady());
        }

        [Fact]
        public void NetworkCheckShowsTheOverlayOfflineInTheDeviceLanguageAndExits()
        {
            // The language is set before the title starts, and the overlay texts are expected in
            // Japanese.
            Application.systemLanguage = SystemLanguage.Japanese;
            StartTitle();
            AdManager ads = AdManager.Instance;
            Application.internetReachability = NetworkReachability.NotReachable;
            // Four seconds offline on the title alone leave the overlay hidden. Once the mission
            // panel button has been pressed, the same wait shows it.
            EngineHost.RunSeconds(4);
            Assert.False(ads.NoNetWorkTipObj.activeSelf);

            Title.Btn_OpenMissionPanel();
            EngineHost.RunSeconds(4);
            Assert.True(ads.NoNetWorkTipObj.activeSelf);
            Assert.Equal("ネットワークエラー", ads.m_Title.text);
            Assert.Equal("クローズ", ads.m_BtnText.text);
            // CanShowPause is false while the overlay is up, and true again once reconnecting
            // hides it.
            Assert.False(ads.CanShowPause());

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            EngineHost.RunSeconds(4);
            Assert.False(ads.NoNetWorkTipObj.activeSelf);
            Assert.True(ads.CanShowPause());
            // The exit button asks the application to quit, which Application.QuitRequested
            // records.
            ads.Btn_BtnExit();
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void SdkTestSceneStartsTheSdkAndItsButtonsAndPauseShowAds()
        {
            // The SDK test scene is built from a blank prefab that carries only SDKTest, after the
            // start prefabs are registered. Two seconds let it start the SDK under its own canvas.
            Host.RegisterStartPrefabs();
            SDKTest test = Object.Instantiate(EngineHost.BlankPrefab("SDKTest", typeof(SDKTest))).GetComponent<SDKTest>();
            EngineHost.RunSeconds(2);
            Assert.Same(test.m_canvas, NorvarioSDK.Instance.m_RootCanvas);
            Assert.Same(test.m_canvas.transform, AdManager.Instance.transform.parent);

            m_Log.Clear();
            // Both buttons log through TTAdsMgr, the interstitial first and the full-screen video
            // second.
            test.Btn_ShowInterstitialAd2();
            test.Btn_ShowFullVideoAd();
            Assert.Equal(new[] { "[TTAdsMgr] Interstitial shown", "[TTAdsMgr] FullScreenVideo shown" }, m_Log);
            // Hiding the banner is expected to switch on the SDK's network check, and hiding the
            // centre ad leaves the mask hidden.
            test.Btn_HideBannerAd();
            Assert.True(NorvarioSDK.Instance.StartNetWorkCheck);
            test.Btn_HideCubeAd();
            Assert.False(test.m_MaskImage.activeSelf);

            // After a few frames, pausing the application shows the mask.
            EngineHost.RunFrames(3);
            EngineHost.Pause(true);
            Assert.True(test.m_MaskImage.activeSelf);
        }

        /// <summary>
        /// Undoes the global changes any test may have made, so the next test starts in English,
        /// online and with the default resources, then runs the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Application.systemLanguage = SystemLanguage.English;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            System.Environment.SetEnvironmentVariable("WELROLIO_RESOURCES_PATH", null);
            base.Dispose();
        }
    }
}
