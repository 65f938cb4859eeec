/*
 * Routes banner, medium-rectangle, interstitial and rewarded-video requests across AdMob, Unity
 * Ads, Vungle and TTAdsMgr, choosing a network by the device's system language and by which
 * network reports a loaded ad. Init must run before ads are shown: it starts the cooldown, loads
 * the saved purchase flag, starts the SDKs and issues the first AdMob loads. AdMob event handlers
 * push their follow-up work onto a concurrent queue that Update drains on the main thread, and
 * that work schedules reloads through DelayCallAction after 10 to 31 seconds. One pending reward
 * callback, handleFinished, and one failure fallback, handleFailed, are shared by all networks.
 * ShowInterstitialing/CloseInterstitial and ShowRewardAding/CloseRewardAd pause time and set flags
 * on AdManager around each ad.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

public class AdUtil : MonoBehaviour
{
    /// <summary>
    /// Created lazily by Instance as a component on NorvarioSDK's game object, so the first access
    /// adds it there; nothing else in the class assigns it.
    /// </summary>
    private static AdUtil m_Instance;
    public static AdUtil Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = NorvarioSDK.Instance.gameObject.AddComponent<AdUtil>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Callback for the reward video in progress: it receives true on a granted reward and false on
    /// failure, and each network's completion handler clears it after invoking it.
    /// </summary>
    Action<bool> handleFinished;
    /// <summary>
    /// Fallback for a failed Unity Ads reward show; only the Unity branches set it (to
    /// RewardUnityFailed), and ShowRewardAd and both interstitial entry points reset it to null
    /// first.
    /// </summary>
    Action handleFailed;
    /// <summary>
    /// Handlers enqueue follow-up work here instead of running it directly, and Update runs it on
    /// the main thread in arrival order.
    /// </summary>
    private ConcurrentQueue<Action> callbackQueue = new ConcurrentQueue<Action>();


#region Admob更新
    private InterstitialAd m_MobInterstitial;
    internal BannerView m_MobRectBanner;
    internal BannerView m_MobBannerView;
    private RewardBasedVideoAd m_AdmobRewardAd;
    AdSize m_MobRectSize;
    /// <summary>
    /// Cleared when a new rectangle view is built and set when that view reports a load.
    /// </summary>
    internal bool m_MobRectLoaded;

    /// <summary>
    /// True between an AdMob rewarded-video load and its close, reward or load failure; every AdMob
    /// reward branch checks it together with IsLoaded.
    /// </summary>
    bool isLoadAdmobVideoAd;

    //Unity允许广告间隔时间
    public float interWaitTime;
    /// <summary>
    /// Absolute Time.time at which the interstitial cooldown ends; ResetInterstitialTime sets it
    /// and Update zeroes it once it has passed.
    /// </summary>
    [HideInInspector] public float attackTimer;
    /// <summary>
    /// Opened by Update when the cooldown expires and closed when ShowInterAd restarts the
    /// cooldown; it starts false, so after Init the first timed interstitial waits a full
    /// NormalAdCd. Only ShowInterstitialAd_WaitTime checks it.
    /// </summary>
    public bool interstitialOK;

    public bool IsBottomBannerInitOk = false;
    public bool IsCenterBannerInitOk = false;

    public bool IsAdmobRewardAdInitOk = false;

    /// <summary>
    /// Remember whether a banner was requested visible, so a load that finishes later shows or
    /// hides the view to match.
    /// </summary>
    private bool isBannerShow;
    private bool isCubeBannerShow;

    /// <summary>
    /// Key-value settings read from the "AdSetting" file by InitAdBuyData; IsBuyAd reads and writes
    /// its "BuyAd" entry.
    /// </summary>
    static Dictionary<string, string> m_AdSettingDic { get; set; }

    /// <summary>
    /// Both checks run, so the result is true when either the AdMob bottom banner has loaded or
    /// TTAdsMgr reports a banner.
    /// </summary>
    public bool IsBannerAdReady()
    {
        bool ok = false;
        if (IsBottomBannerInitOk)
        {
            ok = true;
        }
        if (TTAdsMgr.Instance.IsBannerLoadReady())
        {
            ok = true;
        }
        return ok;
    }

    /// <summary>
    /// True when either the AdMob rectangle has loaded or TTAdsMgr reports a cube ad.
    /// </summary>
    public bool IsCubeAdReady()
    {
        bool ok = false;
        if (IsCenterBannerInitOk)
        {
            ok = true;
        }
        if (TTAdsMgr.Instance.IsCubeAdLoadReady())
        {
            ok = true;
        }
        return ok;
    }

    /// <summary>
    /// Checks AdMob, Unity Ads, Vungle placement 0 and TTAdsMgr in a fixed order regardless of
    /// language; ShowInterAd looks at the same four networks, so both agree on whether some
    /// interstitial is ready.
    /// </summary>
    public bool IsInterstitialReady()
    {
        bool ok = false;
        if (m_MobInterstitial != null && m_MobInterstitial.IsLoaded())
        {
            ok = true;
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            ok = true;
        }
        else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
        {
            ok = true;
        }
        else if (TTAdsMgr.Instance.IsInterstitialLoadReady())
        {
            ok = true;
        }
        return ok;
    }


    /// <summary>
    /// Example: at Time.time 50 with NormalAdCd 30, attackTimer becomes 80 and Update reports 30
    /// seconds left.
    /// </summary>
    void ResetInterstitialTime()
    {
        attackTimer = Time.time + AdConst.NormalAdCd;
    }

    void Update()
    {
        // The loop runs until the queue is empty, so work enqueued by an item while it runs is
        // also executed in this frame.
        while (callbackQueue != null && callbackQueue.Count > 0)
        {
            Action item;
            // If TryDequeue finds nothing, item stays null and only the else branch's log runs.
            callbackQueue.TryDequeue(out item);
            Debug.Log("--------callbackQueue--NUll------1----");
            if (item != null)
            {
                item.Invoke();
            }
            else
            {
                Debug.Log("--------callbackQueue--NUll----2------");
            }
        }
        // Time.time is scaled time, so the remaining cooldown does not shrink while
        // ShowInterstitialing holds timeScale at 0.
        interWaitTime = attackTimer - Time.time;
        // Setting attackTimer to 0 keeps interWaitTime negative on later frames, so the gate stays
        // open until ResetInterstitialTime runs again.
        if (interWaitTime < 0)
        {
            interWaitTime = 0;
            attackTimer = 0;
            interstitialOK = true;
        }
    }

    /// <summary>
    /// Each AdMob loader below returns early when its id is null, leaving that view or ad field
    /// null; every later use checks for null or a load flag first.
    /// </summary>
    public void Init()
    {
        ResetInterstitialTime();
        InitAdBuyData();
        // Unity Ads starts only on supported platforms with a non-null id; the false argument
        // turns test mode off.
        if (UnityEngine.Advertisements.Advertisement.isSupported && !AdConst.UnityAdId.IsNull())
        {
            Debug.Log("-----------------------unityadID-----------:" + AdConst.UnityAdId);
            UnityEngine.Advertisements.Advertisement.Initialize(AdConst.UnityAdId, false);
            Debug.Log("UnityAd 初始化成功");
        }
        else
        {
            Debug.Log("UnityAd 初始化失败");
        }

        MobileAds.Initialize(AdConst.AdMobAppId);

        m_MobRectSize = AdSize.MediumRectangle;

        float currentDpi = Screen.dpi / 160;
        m_MobRectSize = new AdSize((int)(600 * NorvarioSDK.Instance.m_RootCanvas.scaleFactor / currentDpi), (int)(500 * NorvarioSDK.Instance.m_RootCanvas.scaleFactor / currentDpi));

        LoadAdmobRectBanner();
        LoadAdmobInter();
        LoadAdmobBanner();
        LoadAdmobRewardAd();

        // Handlers are attached before Vungle.init starts the SDK; onVungleInitializeEvent then
        // loads both placements.
        Vungle.onAdFinishedEvent += onVungleInterFinishedEvent;
        Vungle.onInitializeEvent += onVungleInitializeEvent;
        Vungle.init(AdConst.VungleId, AdConst.VungleAdIds);

        // Assigning the TTAdsMgr callbacks routes its rewards into handleFinished and its
        // interstitial closes into CloseInterstitial.
        TTAdsMgr.Instance.Init();
        TTAdsMgr.Instance.OnAdRewarded = OnTTAdRewarded;
        TTAdsMgr.Instance.OnInterestitialClose = OnGDTInterestitialClose;
    }

    /// <summary>
    /// A read or parse exception is logged and, like a null result, leaves an empty dictionary, so
    /// IsBuyAd then reads false.
    /// </summary>
    void InitAdBuyData()
    {
        Dictionary<string, string> adSettingDic = null;
        try
        {
            adSettingDic = JsonUtility.FromJson<Dictionary<string, string>>(FileUtils.ReadFile("AdSetting"));
        }
        catch (Exception e)
        {
            Debug.LogError("存档损坏！" + e.ToString());
        }

        if (adSettingDic == null)
        {
            m_AdSettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_AdSettingDic = adSettingDic;
        }
    }

    /// <summary>
    /// A missing, null or empty "BuyAd" value means false and any other value means true; the
    /// setter stores value.ToString() for true and an empty string for false.
    /// </summary>
    public static bool IsBuyAd
    {
        get
        {
            string s;
            return m_AdSettingDic != null && m_AdSettingDic.TryGetValue("BuyAd", out s) && !(string.IsNullOrEmpty(s));
        }
        set
        {
            if (m_AdSettingDic.ContainsKey("BuyAd"))
            {
                m_AdSettingDic["BuyAd"] = !value ? string.Empty : value.ToString();
            }
            else
            {
                m_AdSettingDic.Add("BuyAd", !value ? string.Empty : value.ToString());
            }
            // Every set serializes a copy of the whole dictionary and overwrites the "AdSetting"
            // file.
            string saveCacheString = JsonUtility.ToJson(new Dictionary<string, string>(m_AdSettingDic));
            FileUtils.WriteFile("AdSetting", saveCacheString);
        }
    }

    /// <summary>
    /// Uses only the AdMob rectangle, unlike ShowCubeAd, and does nothing until that rectangle has
    /// loaded.
    /// </summary>
    public void ShowRectBanner()
    {
        ShowCenterRectBanner();
    }

    /// <summary>
    /// A fresh request is built for each AdMob load and reload, all sharing these test-device
    /// registrations.
    /// </summary>
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                // Add the test device IDs you received for the Log output when
                // running. Remember to also include your own test device.
                .AddTestDevice("SIMULATOR")
				.AddTestDevice("TEST_DEVICE_ID_1")
				.AddTestDevice("TEST_DEVICE_ID_2")
				.AddTestDevice("TEST_DEVICE_ID_3")
                .Build();
    }

    /// <summary>
    /// Destroys any previous rectangle view and builds a new centered MediumRectangle one; failed
    /// loads later retry on this same view through OnMobRectBannerFailedToLoad.
    /// </summary>
    public void LoadAdmobRectBanner()
    {
        if (AdConst.MobRectBannderId.IsNull())
        {
            Debug.Log("AdMob 方形banner ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 方形banner 初始化加载");

        // Cleared before the new load so the flag reflects only the new view.
        m_MobRectLoaded = false;
        if (m_MobRectBanner != null)
        {
            m_MobRectBanner.Destroy();
        }
        m_MobRectBanner = new BannerView(AdConst.MobRectBannderId, AdSize.MediumRectangle, AdPosition.Center);
        // Register for ad events.
        m_MobRectBanner.OnAdLoaded += OnMobRectBannerLoaded;
        m_MobRectBanner.OnAdFailedToLoad += OnMobRectBannerFailedToLoad;

        m_MobRectBanner.LoadAd(CreateAdRequest());
        // Hidden right after the load request; OnMobRectBannerLoaded shows it again if
        // ShowCenterRectBanner asked for it meanwhile.
        m_MobRectBanner.Hide();
    }

    /// <summary>
    /// Reloads after a close or a failure come through here, so each time the previous interstitial
    /// is destroyed and a new one gets the three handlers.
    /// </summary>
    void LoadAdmobInter()
    {
        if (AdConst.MobInterstitialId.IsNull())
        {
            Debug.Log("AdMob 插页 ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 插页 初始化加载");

        if (m_MobInterstitial != null)
        {
            m_MobInterstitial.Destroy();
        }
        m_MobInterstitial = new InterstitialAd(AdConst.MobInterstitialId);
        m_MobInterstitial.OnAdClosed += OnMobInterClosed;
        m_MobInterstitial.OnAdFailedToLoad += OnMobInterFailed;
        m_MobInterstitial.OnAdLoaded += OnMobInterLoaded;
        m_MobInterstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Only Init calls this; failed loads retry on the same view through OnMobBannerFailedToLoad,
    /// and the view stays hidden until ShowBottomBanner.
    /// </summary>
    void LoadAdmobBanner()
    {
        if (AdConst.MobBannderId.IsNull())
        {
            Debug.Log("AdMob 普通banner ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 普通banner 初始化加载");

        m_MobBannerView = new BannerView(AdConst.MobBannderId, AdSize.Banner, AdPosition.Bottom);
        // Register for ad events.
        m_MobBannerView.OnAdLoaded += OnMobBannerLoaded;
        m_MobBannerView.OnAdFailedToLoad += OnMobBannerFailedToLoad;

        m_MobBannerView.LoadAd(CreateAdRequest());
        m_MobBannerView.Hide();
    }

    /// <summary>
    /// Registers the four handlers on the shared RewardBasedVideoAd instance and requests the first
    /// video; later reloads go through RequestRewardBasedVideo, which only issues a new request.
    /// </summary>
    void LoadAdmobRewardAd()
    {
        if (AdConst.MobRewardAdId.IsNull())
        {
            Debug.Log("AdMob 激励广告 ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 激励广告 初始化加载");

        m_AdmobRewardAd = RewardBasedVideoAd.Instance;

        m_AdmobRewardAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        m_AdmobRewardAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        m_AdmobRewardAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        m_AdmobRewardAd.OnAdClosed += HandleMobRewardClosed;

        RequestRewardBasedVideo();
    }

    void RequestRewardBasedVideo()
    {
        AdRequest adRequest = CreateAdRequest();
        m_AdmobRewardAd.LoadAd(adRequest, AdConst.MobRewardAdId);
    }

    /// <summary>
    /// Before the AdMob banner has loaded this does nothing and isBannerShow stays false, so a
    /// later load keeps the view hidden.
    /// </summary>
    void ShowBottomBanner()
    {
        if (IsBottomBannerInitOk)
        {
            m_MobBannerView.Show();
            isBannerShow = true;
        }
    }
    public void ShowBannerAd()
    {
        // Simplified Chinese tries TTAdsMgr first and then AdMob; any other language tries AdMob
        // first and then TTAdsMgr. If neither is ready, nothing is shown or remembered.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsBannerLoadReady())
            {
                TTAdsMgr.Instance.ShowBannerAd();
            }
            else if (Instance.IsBottomBannerInitOk)
            {
                Instance.ShowBottomBanner();
            }
        }
        else
        {
            if (Instance.IsBottomBannerInitOk)
            {
                Instance.ShowBottomBanner();
            }
            else if (TTAdsMgr.Instance.IsBannerLoadReady())
            {
                TTAdsMgr.Instance.ShowBannerAd();
            }
        }
    }

    /// <summary>
    /// Hides both networks' banners regardless of which one is visible, and clears isBannerShow so
    /// a pending AdMob load stays hidden.
    /// </summary>
    public void HiddenBottomBanner()
    {
        if (m_MobBannerView != null)
        {
            m_MobBannerView.Hide();
        }
        TTAdsMgr.Instance.HideBannerAd();
        isBannerShow = false;
    }

    void ShowCenterRectBanner()
    {
        // Before the rectangle has loaded this does nothing, and isCubeBannerShow stays as it was.
        if (IsCenterBannerInitOk)
        {
            m_MobRectBanner.Show();
            isCubeBannerShow = true;
        }
    }


    public void ShowCubeAd()
    {
        // Same language-based order as ShowBannerAd, applied to TTAdsMgr's cube ad and the AdMob
        // rectangle.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsCubeAdLoadReady())
            {
                TTAdsMgr.Instance.ShowCubeAd();
            }
            else if (Instance.IsCenterBannerInitOk)
            {
                Instance.ShowCenterRectBanner();
            }
        }
        else
        {
            if (Instance.IsCenterBannerInitOk)
            {
                Instance.ShowCenterRectBanner();
            }
            else if (TTAdsMgr.Instance.IsCubeAdLoadReady())
            {
                TTAdsMgr.Instance.ShowCubeAd();
            }
        }
    }

    /// <summary>
    /// Hides both the AdMob rectangle and TTAdsMgr's cube ad; isCubeBannerShow is cleared only when
    /// the AdMob view exists.
    /// </summary>
    public void HiddenCenterBanner()
    {
        if (m_MobRectBanner != null)
        {
            m_MobRectBanner.Hide();
            isCubeBannerShow = false;
        }
        TTAdsMgr.Instance.HideCubeAd();
    }

    /// <summary>
    /// 显示插页（智能显示帷一限制条件，时间间隔）
    /// </summary>
    public void ShowInterstitialAd_WaitTime()
    {
        // When the gate is closed, interWaitTime holds the seconds left and nothing is shown.
        if (!interstitialOK)
        {
            Debug.Log("----------------插页显示的时间未到---------->" + interWaitTime);
            return;
        }
        handleFailed = null;
        ShowInterAd();
    }

    public void ShowInterstitialAd()
    {
        // Skips the cooldown gate, though ShowInterAd may still restart the cooldown when it shows
        // an ad.
        handleFailed = null;
        ShowInterAd();
    }

    void ShowInterAd()
    {
        Debug.Log("-----------显示插页广告-------------");
        // Simplified Chinese order: TTAdsMgr, AdMob, Unity Ads' default placement, then Vungle
        // placement 0. Each branch pauses the game through ShowInterstitialing before showing.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                ShowInterstitialing("穿山甲");
                TTAdsMgr.Instance.ShowIntertertalAd();
            }
            else if (m_MobInterstitial != null && m_MobInterstitial.IsLoaded())
            {
                ShowInterstitialing("Admob");
                m_MobInterstitial.Show();
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                ShowInterstitialing("Unity");
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                // UnityAdShowResult unpauses the game on any result.
                options.resultCallback = UnityAdShowResult;
                UnityEngine.Advertisements.Advertisement.Show(options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
            {
                ShowInterstitialing("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[0]);
            }
            else
            {
                Debug.Log("插页全部未准备好");
                // With nothing ready, this returns without touching the pause state or the
                // cooldown.
                return;
            }
            // Reached only after one of the branches above has shown an ad, so the cooldown
            // restarts from now.
            interstitialOK = false;
            ResetInterstitialTime();
        }
        else
        {
            // Other languages: AdMob first, then TTAdsMgr only for Chinese or Traditional Chinese
            // system languages, then Unity Ads, then Vungle placement 0, and finally TTAdsMgr for
            // any language.
            if (m_MobInterstitial != null && m_MobInterstitial.IsLoaded())
            {
                ShowInterstitialing("Admob");
                m_MobInterstitial.Show();
            }
            else if (TTAdsMgr.Instance.IsInterstitialLoadReady() && (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional))
            {
                ShowInterstitialing("穿山甲");
                TTAdsMgr.Instance.ShowIntertertalAd();
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                ShowInterstitialing("Unity");
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                options.resultCallback = UnityAdShowResult;
                UnityEngine.Advertisements.Advertisement.Show(options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
            {
                ShowInterstitialing("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[0]);
            }
            else if (TTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                ShowInterstitialing("穿山甲");
                TTAdsMgr.Instance.ShowIntertertalAd();
                return;
            }
            else
            {
                Debug.Log("插页全部未准备好");
                return;
            }
            interstitialOK = false;
            ResetInterstitialTime();
        }
    }

    /// <summary>
    /// 返回（激励视频）可用状态
    /// </summary>
    /// <returns></returns>
    public bool IsRewardAdOk()
    {
        // True if any reward source is ready: TTAdsMgr, the Unity Ads reward placement, Vungle
        // placement 1, or a loaded AdMob video.
        if (TTAdsMgr.Instance.IsRewardAdLoadReady())
        {
            return true;
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady(AdConst.UnityRewardPlaceId))
        {
            return true;
        }
        else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
        {
            return true;
        }
        else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
        {
            return true;
        }
        return false;
    }



    //显示奖励视频
    public void ShowRewardAd(Action<bool> Finished = null)
    {
        // Each call replaces any earlier pending callback; a null callback is allowed, since every
        // use checks for null first.
        handleFinished = Finished;
        handleFailed = null;
        // Simplified Chinese order: TTAdsMgr, the Unity Ads reward placement, Vungle placement 1,
        // then AdMob; other languages start with AdMob and end with a TTAdsMgr fallback, as
        // ShowInterAd does.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                options.resultCallback = HandleShowResult;
                // If Unity Ads reports Failed, HandleShowResult runs this to try Vungle placement
                // 1 before reporting false.
                handleFailed = () => { RewardUnityFailed(); };
                UnityEngine.Advertisements.Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else if (handleFinished != null)
            {
                // No reward source is ready, so the caller hears false immediately.
                handleFinished(false);
            }
        }
        else
        {
            if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady() && (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional))
            {
                ShowRewardAding("穿山甲-0");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                options.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                UnityEngine.Advertisements.Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲-1");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (handleFinished != null)
            {
                handleFinished(false);
            }
        }

    }

    /// <summary>
    /// 显示激励视频2（显示结束的时候 没有激励 显示插页广告）
    /// </summary>
    public void ShowRewardAd2()
    {
        // Uses the same network orders as ShowRewardAd but keeps whatever handleFinished and
        // handleFailed already hold; when nothing is ready it falls back to ShowInterstitialAd
        // instead of reporting false.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                options.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                UnityEngine.Advertisements.Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else
            {
                ShowInterstitialAd();
            }
        }
        else
        {
            if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())
            {
                ShowRewardAding("Admob");
                m_AdmobRewardAd.Show();
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady() && (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional))
            {
                ShowRewardAding("穿山甲0-0");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding("UnityAds");
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                options.resultCallback = HandleShowResult;
                handleFailed = () => { RewardUnityFailed(); };
                UnityEngine.Advertisements.Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding("Vungle");
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding("穿山甲1-1");
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else
            {
                ShowInterstitialAd();
            }
        }
    }

    //激励视频播放失败
    bool RewardUnityFailed()
    {
        // When Vungle placement 1 is available, its finish event later resolves handleFinished;
        // otherwise the playing flag is cleared and the callback gets false and is cleared.
        if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
        {
            ShowRewardAding("Vungle");
            Vungle.playAd(AdConst.VungleAdIds[1]);
            return true;
        }
        else
        {
            CloseRewardAd();
            if (handleFinished != null)
            {
                handleFinished(false);
            }
            handleFinished = null;
        }
        return false;
    }

    /// <summary>
    /// Result callback for the Unity Ads reward shows: Finished grants the reward, Skipped only
    /// clears the playing flag and leaves handleFinished set, and Failed hands off to handleFailed.
    /// </summary>
    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        CloseRewardAd();
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                {
                    if (handleFinished != null)
                    {
                        handleFinished(true);
                    }
                    handleFinished = null;
                }
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                {
                }
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                {
                    if (handleFailed != null)
                    {
                        handleFailed();
                    }
                    handleFailed = null;
                }
                break;
        }
    }

    /// <summary>
    /// Interstitial result: any outcome unpauses the game.
    /// </summary>
    private void UnityAdShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        CloseInterstitial();
    }

    #region admob代码

    //插页 加载出来
    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        // Log only; readiness is read through IsLoaded rather than a flag.
        Debug.Log("admob插页加载成功");
    }

    //插页 关闭
    public void OnMobInterClosed(object sender, EventArgs args)
    {
        Debug.Log("admob插页关闭");

        // Runs on the main thread via Update: unpauses the game now and builds a fresh
        // interstitial 10 seconds later.
        callbackQueue.Enqueue(
            () =>
            {
                DelayCallAction.Instance.DelayStart(10f, () => { LoadAdmobInter(); });
                CloseInterstitial();
            }
        );
    }

    //插页 加载失败
    public void OnMobInterFailed(object sender, EventArgs args)
    {
        Debug.Log("admob插页加载失败");

        // Retries by rebuilding the interstitial after 20 seconds.
        callbackQueue.Enqueue(
            () =>
            {
                DelayCallAction.Instance.DelayStart(20f, () => { LoadAdmobInter(); });
            }
        );
    }

    //方形banner 加载成功
    public void OnMobRectBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("admob方形banner加载成功");
        // After each load, including retried ones, the view is shown or hidden to match
        // isCubeBannerShow.
        m_MobRectLoaded = true;
        IsCenterBannerInitOk = true;
        if (!isCubeBannerShow)
        {
            m_MobRectBanner.Hide();
        }
        else
        {
            m_MobRectBanner.Show();
        }
    }

    //方形banner 加载失败
    public void OnMobRectBannerFailedToLoad(object sender, EventArgs args)
    {
        // Retries the same view after 30 seconds and marks the rectangle unready so that show
        // calls skip it in the meantime.
        callbackQueue.Enqueue(
            () =>
            {
                DelayCallAction.Instance.DelayStart(30f, () => { m_MobRectBanner.LoadAd(CreateAdRequest()); });
            }
        );
        IsCenterBannerInitOk = false;
        Debug.Log("admob方形banner加载失败");
    }

    //底部banner 加载成功
    public void OnMobBannerLoaded(object sender, EventArgs args)
    {
        // After each load the view is shown or hidden to match isBannerShow.
        IsBottomBannerInitOk = true;
        if (!isBannerShow)
        {
            m_MobBannerView.Hide();
        }
        else
        {
            m_MobBannerView.Show();
        }
        Debug.Log("admob  普通banner加载成功");
    }

    //底部banner加载失败
    public void OnMobBannerFailedToLoad(object sender, EventArgs args)
    {
        IsBottomBannerInitOk = false;
        // Retries the same bottom view after 31 seconds; the flag cleared above makes show calls
        // skip AdMob until then.
        callbackQueue.Enqueue(
            () =>
            {
                DelayCallAction.Instance.DelayStart(31f, () => { m_MobBannerView.LoadAd(CreateAdRequest()); });
            }
        );
        Debug.Log("admob 普通banner加载失败");
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Together with IsLoaded, this flag gates every AdMob reward branch.
        isLoadAdmobVideoAd = true;
    }

    //激励视频关闭
    public void HandleMobRewardClosed(object sender, EventArgs args)
    {
        Debug.Log("=============admob 激励 关闭=================");
        // Readiness is cleared at once; the queued work requests a new video after 10 seconds and
        // clears the playing flag. handleFinished is resolved only by the reward event.
        isLoadAdmobVideoAd = false;
        callbackQueue.Enqueue(
            () =>
            {
                DelayCallAction.Instance.DelayStart(10f, () => { RequestRewardBasedVideo(); });
                CloseRewardAd();
            }
        );
    }

    //响应激励视频加载失败事件
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("=============admob 激励 加载失败=================");
        // Retries the request after 20 seconds through the queue.
        isLoadAdmobVideoAd = false;
        callbackQueue.Enqueue(
            () =>
            {
                DelayCallAction.Instance.DelayStart(20f, () => { RequestRewardBasedVideo(); });
            }
        );
    }

    //响应激励视频奖励事件
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("=============admob 激励 奖励=================");
        // On the main thread the reward goes to handleFinished, the callback is cleared, a new
        // video is requested after 10 seconds and the playing flag is cleared.
        callbackQueue.Enqueue(() =>
        {
            Debug.Log("rewarded");
            isLoadAdmobVideoAd = false;
            if (handleFinished != null)
            {
                handleFinished(true);
            }
            handleFinished = null;

            DelayCallAction.Instance.DelayStart(10f, () => { RequestRewardBasedVideo(); });
            CloseRewardAd();
        }
        );
    }
    #endregion

    #region Vungle代码
    public void onVungleInitializeEvent()
    {
        // Placement 0 serves the interstitial paths and placement 1 the reward paths.
        Vungle.loadAd(AdConst.VungleAdIds[0]);
        Vungle.loadAd(AdConst.VungleAdIds[1]);

        Debug.Log("----------------Vungle 广告初始化成功!");
    }
    public void onVungleInterFinishedEvent(string placeId, AdFinishedEventArgs arg)
    {
        Debug.Log(placeId + " onVungleInterFinishedEvent event received." + "IsCompletedView:" + arg.IsCompletedView + "TimeWatched:" + arg.TimeWatched + "WasCallToActionClicked:" + arg.WasCallToActionClicked);
        // Placement 0 ends an interstitial and unpauses the game; any other placement is treated
        // as a reward and passes IsCompletedView to handleFinished.
        if (placeId == AdConst.VungleAdIds[0])
        {
            CloseInterstitial();
        }
        else
        {
            if (handleFinished != null)
            {
                handleFinished(arg.IsCompletedView);
            }
            CloseRewardAd();
        }
        // The finished placement is reloaded through the queue, and handleFinished is cleared even
        // after an interstitial.
        callbackQueue.Enqueue(
            () =>
            {
                Vungle.loadAd(placeId);
            }
        );
        handleFinished = null;
    }
    #endregion

    #region 穿山甲代码
    /// <summary>
    /// Assigned to TTAdsMgr.OnAdRewarded in Init; unlike the AdMob handlers it passes the success
    /// flag to handleFinished directly rather than through the queue, then clears the callback and
    /// the playing flag.
    /// </summary>
    public void OnTTAdRewarded(bool isSuc)
    {
        if (isSuc)
        {
            Debug.Log("============穿山甲 奖励回调====================true");
        }
        else
        {
            Debug.Log("============穿山甲 奖励回调====================false");
        }
        if (handleFinished != null)
        {
            handleFinished(isSuc);
        }
        handleFinished = null;
        CloseRewardAd();
    }

    /// <summary>
    /// Assigned to TTAdsMgr.OnInterestitialClose in Init; unpauses the game.
    /// </summary>
    private void OnGDTInterestitialClose()
    {
        CloseInterstitial();
    }
    #endregion

    /// <summary>
    /// Pauses scaled time, which also freezes the interstitial cooldown, and raises AdManager's
    /// interstitial flag; the label is only logged. The close or result handler for each network
    /// calls CloseInterstitial to undo this.
    /// </summary>
    void ShowInterstitialing(string str)
    {
        Debug.Log("--------Timescale=0-------------显示插页广告------>" + str);
        Time.timeScale = 0;
        AdManager.Instance.m_IsInterstitial = true;
    }
    /// <summary>
    /// Restores normal time scale and lowers AdManager's interstitial flag.
    /// </summary>
    void CloseInterstitial()
    {
        Debug.Log("---------Timescale=1------------关闭插页广告-----------------");
        Time.timeScale = 1;
        AdManager.Instance.m_IsInterstitial = false;
    }
    /// <summary>
    /// Raises AdManager's reward-playing flag; CloseRewardAd lowers it when the network reports an
    /// outcome.
    /// </summary>
    void ShowRewardAding(string str)
    {
        Debug.Log("---------------------播放视频广告---->" + str);
        AdManager.Instance.m_IsRewardRing = true;
    }
    void CloseRewardAd()
    {
        AdManager.Instance.m_IsRewardRing = false;
    }
    #endregion
}
