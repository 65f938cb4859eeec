/*
 * Loads ad network settings once from a JSON text asset and exposes them through static read-only
 * properties. InitAdConfig must run before any property is read, because every getter dereferences
 * the shared m_AdConfig, which stays null until then. Per-network identifiers always come from the
 * config's Android-suffixed fields, whatever the platform. UnityRewardPlaceId is the one value
 * fixed in code rather than read from the config.
 */
using UnityEngine;

public class AdConst
{
    /// <summary>
    /// Shared by every getter and set only by InitAdConfig, which replaces it on each call.
    /// </summary>
    static AdConfigData m_AdConfig;

    public static void InitAdConfig()
    {
        AdConfigData data = null;
        // Resources.Load returns null when no text asset named AdConfig is in a Resources folder,
        // which leaves data null so the default object is used.
        TextAsset asset = Resources.Load<TextAsset>("AdConfig");

        if (asset != null)
        {
            try
            {
                data = JsonUtility.FromJson<AdConfigData>(asset.text);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("没有存档！" + ex.ToString());
            }
        }

        // Covers a missing asset, a parse exception and FromJson yielding null, so m_AdConfig is
        // never null once this method has run.
        if (data == null)
        {
            m_AdConfig = new AdConfigData();
        }
        else
        {
            m_AdConfig = data;
        }
    }

    //普通广告CD
    public static int NormalAdCd { get { return m_AdConfig.NormalAdCD; } }

    //游戏 key
    public static string APP_ID { get { return m_AdConfig.APP_ID; } }

    public static string APPV_KEY { get { return m_AdConfig.APPV_KEY; } }

    public static string PLATP_KEY { get { return m_AdConfig.PLATP_KEY; } }

    //UnityAd
    public static string UnityAdId { get { return m_AdConfig.UnityAdId_Android; } }

    //MobAd
    public static string AdMobAppId { get { return m_AdConfig.AdMobAppId_Android; } }
    public static string MobBannderId { get { return m_AdConfig.MobBannderId_Android; } }
    public static string MobRectBannderId { get { return m_AdConfig.MobRectBannderId_Android; } }
    public static string MobInterstitialId { get { return m_AdConfig.MobInterstitialId_Android; } }
    public static string MobRewardAdId { get { return m_AdConfig.MobRewardAdId_Android; } }

    //Vungle
    public static string VungleId { get { return m_AdConfig.VungleId_Android; } }
    /// <summary>
    /// Builds a new two-element array on every read from the first two configured entries; the
    /// config array must hold at least two items or the indexing throws.
    /// </summary>
    public static string[] VungleAdIds
    {
        get
        {
            return new string[] { m_AdConfig.VungleAdIds_Android[0], m_AdConfig.VungleAdIds_Android[1] };
        }
    }

    public static readonly string UnityRewardPlaceId = "rewardedVideo";

    //穿山甲
    public static string TT_AdId { get { return m_AdConfig.TT_AdId_Android; } }
    public static string TT_AppName { get { return m_AdConfig.TT_AppName_Android; } }
    public static string TT_BannerCodeID { get { return m_AdConfig.TT_BannerCodeID_Android; } }

    public static string TT_CubeCodeID { get { return m_AdConfig.TT_CubeCodeID_Android; } }

    public static string TT_InterteristalCodeID { get { return m_AdConfig.TT_InterteristalCodeID_Android; } }
    public static string TT_FullScreenVideoCodeID { get { return m_AdConfig.TT_FullScreenVideoCodeID_Android; } }
    public static string TT_RewardVideoCodeID { get { return m_AdConfig.TT_RewardVideoCodeID_Android; } }
}
