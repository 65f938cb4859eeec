/*
 * Scene singleton that polls connectivity and, while the device is offline, shows a localized
 * network-error tip; Btn_BtnExit quits the application. Awake publishes the instance, and Update
 * runs CheckNetWork about every three seconds, but only after
 * NorvarioSDK.Instance.StartNetWorkCheck has been set. CanShowPause combines purchase state, the
 * interstitial flag, TTAdsMgr readiness and the tip's visibility, so callers can decide whether a
 * pause-time ad may appear.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 广告 管理类
/// </summary>
public class AdManager : MonoBehaviour
{
    public Image selfClueObj;
    public Image selfClueAd_Image;
    public Image selfBannerAd_Image;

    public Sprite[] m_BottmBannerSprite;
    public Sprite[] m_CenterBannerSprite;

    public static AdManager Instance { get; set; }

    int BottmbannerIndex = 0;
    int CenterbannerIndex = 0;

    int bottmBannerShowCount = 0;

    bool isShowSelfBanner = false;
    bool isShowSelfClueAd = false;


    bool isBannerShow = false;

    public GameObject NoNetWorkTipObj;

    public RectTransform NoNetWorkTipTran;

    public Text m_Title;
    public Text m_Content;
    public Text m_BtnText;

    public RectTransform m_NetWorkTipBgRran;

    public bool m_IsRewardRing;//是否奖励视频中
    /// <summary>
    /// Read by CanShowPause; while true, the pause-time ad is suppressed.
    /// </summary>
    public bool m_IsInterstitial;//是否插屏广告

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// Holds the next Time.time at which FunUpdate is due, with zero meaning due now; it starts at
    /// zero, so the first Update runs the check at once.
    /// </summary>
    float attackTimer; //计时器
    void Update()
    {
        // Once the due time has passed it is reset to zero, which triggers the run below; e.g. a
        // run scheduled for 13.0 fires on a frame at 13.02, which then schedules 16.02.
        if (attackTimer - Time.time < 0)
            attackTimer = 0;

        //间隔时间执行
        if (attackTimer == 0)
        {
            FunUpdate();
            attackTimer = Time.time + 3; //三秒执行1次
        }
    }

    void FunUpdate()
    {
        CheckNetWork();
    }

    /// <summary>
    /// 检查网络
    /// </summary>
    void CheckNetWork()
    {
        // Gated by the SDK flag, so nothing is checked until it is turned on (SDKTest turns it on
        // in Btn_HideBannerAd).
        if (!NorvarioSDK.Instance.StartNetWorkCheck)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string title = "Network error";
            string content = "Please enable network and try again, indie game development is not easy, please understand" +
                " and support us!";
            string btnText = "Exit";
            // GetNowLanguage returns 1 for any Chinese variant and 6 for Japanese; every other
            // language keeps the English text.
            if (GetNowLanguage() == 1)
            {
                title = "网络错误";
                content = "请打开网络后重启游戏，独立游戏不易，广告是我们唯一的收入来源，还请支持与理解，谢谢！";
                btnText = "退出游戏";
            }
            else if (GetNowLanguage() == 6)
            {
                title = "ネットワークエラー";
                content = "ネットを開けってゲームを再開してください、ゲームの開発をサポートしてありがとうございます。";
                btnText = "クローズ";

            }

            // Texts and scale are applied only when the tip first appears, so the repeated offline
            // polls every three seconds do not rebuild it.
            if (!NoNetWorkTipObj.activeInHierarchy)
            {
                Instance.HideClueAd();
                NoNetWorkTipObj.SetActive(true);
                m_Title.text = title;
                m_Content.text = content;
                m_BtnText.text = btnText;

                RectTransform tran = transform as RectTransform;

                // Scales the tip by the smaller side of this object's RectTransform relative to
                // 640; e.g. 1080 by 1920 gives 1080 / 640 = 1.6875. A size that is not positive
                // leaves the previous scale in place.
                float scale = Mathf.Min(tran.sizeDelta.x, tran.sizeDelta.y) / 640f;
                if (scale > 0)
                {
                    NoNetWorkTipTran.transform.localScale = new Vector3(1f * scale, 1f * scale, 1f);
                }
            }

        }
        else
        {
            // Once the device is back online the next poll hides the tip, which also lets
            // CanShowPause return true again.
            NoNetWorkTipObj.SetActive(false);
        }
    }

    /// <summary>
    /// 退出应用
    /// </summary>
    public void Btn_BtnExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Maps the system language to the codes used above: 1 for Chinese (generic, simplified or
    /// traditional), 6 for Japanese, and 2 for English and any other language.
    /// </summary>
    public int GetNowLanguage()
    {
        SystemLanguage systemLan = Application.systemLanguage;
        if (systemLan == SystemLanguage.Chinese
            || systemLan == SystemLanguage.ChineseSimplified
            || systemLan == SystemLanguage.ChineseTraditional)
        {
            return 1;
        }
        else if (systemLan == SystemLanguage.English)
        {
            return 2;
        }
        else if (systemLan == SystemLanguage.Japanese)
        {
            return 6;
        }
        else
        {
            return 2;
        }
    }

    public void ShowBannerAd(bool isDisplayForced = false)
    {

    }

    /// <summary>
    /// Mob隐藏横条广告
    /// </summary>
    public void HideBannerAd()
    {
        Debug.Log("-------------------------隐藏 底部横条广告-------------");
    }

    public void ShowClueAd(bool isDisplayForced = false)
    {
        Debug.Log("-------------------------显示 中间方形广告-------------");
    }

    public void HideClueAd()
    {
        Debug.Log("-------------------------隐藏 中间方形广告-------------");
    }

    public void ShowInterstitialAd_WaitTime(bool isDisplayForced = false)
    {
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInterstitialAd(bool isDisplayForced = false)
    {
    }

    /// <summary>
    /// 显示视频广告
    /// </summary>
    public void ShowRewardAd(System.Action<bool> action, bool isDisplayForced = false)
    {
        Debug.Log("2020------AdManager----ShowRewardAd");
    }

    public bool IsRewardAdOk()
    {
        return true;
    }


    /// <summary>
    /// 显示视频广告
    /// </summary>
    public void ShowRewardAd2(bool isDisplayForced = false)
    {
    }


    void ShowSelfBottmBanner()
    {

    }

    void ShowSelfCenterBanner()
    {
    }

    void Btn_SelfBottmBanner()
    {
        string url = "https://play.google.com/store/apps/details?id=";

        // A BottmbannerIndex of 0, 1 or 2 appends one store listing id to the base store address;
        // any other value opens the base address unchanged.
        if (BottmbannerIndex == 0)
        {
            url = url + "com.norvario.room17.ggplay";
        }
        else if (BottmbannerIndex == 1)
        {
            url = url + "com.norvario.room14.ggplay";
        }
        else if (BottmbannerIndex == 2)
        {
            url = url + "com.norvario.room12.ggplay";
        }

        Application.OpenURL(url);
    }

    void Btn_SelfCenterBanner()
    {
        string url = string.Empty;

        if (CenterbannerIndex == 0)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay";
        }
        else if (CenterbannerIndex == 1)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay";
        }
        else if (CenterbannerIndex == 2)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay";
        }

        Application.OpenURL(url);
    }

    public void Btn_BgTouch()
    {
        Debug.Log("-------------------------方形广告背景 空白背景 点击 ------");

        HideClueAd();
    }

    /// <summary>
    /// Starts true, and any one of these conditions turns it false: a purchase in progress,
    /// m_IsInterstitial set, the ad SDK not yet initialized, or the no-network tip showing.
    /// </summary>
    public bool CanShowPause()
    {
        bool isShow = true;
        if (IAPManager.Instance.m_IsPurchasing)
        {
            isShow = false;
        }
        if (Instance.m_IsInterstitial)
        {
            //IOS 与内购冲突
            isShow = false;
        }
        if (TTAdsMgr.Instance.IsInitOk == false)
        {
            isShow = false;
        }
        if (NoNetWorkTipObj.activeInHierarchy)
        {
            isShow = false;
        }

        return isShow;
    }
}
