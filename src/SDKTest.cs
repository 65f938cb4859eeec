/*
 * Test driver that starts crash reporting and the SDK in Start, then forwards UI button clicks to
 * AdManager and TTAdsMgr. When the app is paused into the background, it shows the center ad with
 * a mask if AdManager.CanShowPause allows it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SDK的测试类
/// </summary>
public class SDKTest : MonoBehaviour
{
    public Canvas m_canvas;
    public GameObject m_MaskImage;
    static System.Action gp;
    void Start()
    {
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");

        // The literal 1 converts to float, so the exception handler is enabled one second after
        // startup, on a DelayCallAction coroutine.
        DelayCallAction.Instance.DelayAction(1, () =>
        {
            BuglyAgent.EnableExceptionHandler();
        });


        NorvarioSDK.Instance.Init(m_canvas, IAPTYPE.GoogleAndIos, true);
    }


    public void Btn_ShowBanner()
    {
        AdManager.Instance.ShowBannerAd();
    }


    public void Btn_HideBannerAd()
    {
        // Also turns on AdManager's periodic connectivity check, which stays off until this flag
        // is set.
        NorvarioSDK.Instance.StartNetWorkCheck = true;
        AdManager.Instance.HideBannerAd();
    }



    public void Btn_ShowInterstitialAd()
    {
        AdManager.Instance.ShowInterstitialAd();
    }

 
    public void Btn_ShowInterstitialAd2()
    {
        TTAdsMgr.Instance.ShowIntertertalAd2();



    }


    public void Btn_ShowFullVideoAd()
    {
        TTAdsMgr.Instance.ShowFullScreenVideoAd();
    }


    public void Btn_ShowCubeAd()
    {
        // The mask shown here is hidden again by Btn_HideCubeAd.
        m_MaskImage.SetActive(true);
        AdManager.Instance.ShowClueAd();
    }
    public void Btn_HideCubeAd()
    {
        m_MaskImage.SetActive(false);
        AdManager.Instance.HideClueAd();
    }


    public void Btn_ShowRewardAd()
    {
        AdManager.Instance.ShowRewardAd2();
    }

    

    void OnApplicationPause(bool pause)
    {
        // pause is true when the app goes to the background; the call on resume passes false and
        // does nothing.
        if (pause && AdManager.Instance.CanShowPause())
        {
            Btn_ShowCubeAd();
        }
    }
}
