/*
 * Serializable settings for ads: a cooldown number plus Android identifiers for several ad
 * networks. Every string starts empty, so the public fields can be filled by serialized data. The
 * array starts with two entries.
 */
using System;

/// <summary>
/// 广告配置 (Resources/AdConfig)
/// </summary>
[Serializable]
public class AdConfigData
{
    /// <summary>
    /// The default is 60; the unit is set by whatever code reads it.
    /// </summary>
    public int NormalAdCD = 60;
    public string APP_ID = string.Empty;
    public string APPV_KEY = string.Empty;
    public string PLATP_KEY = string.Empty;
    public string UnityAdId_Android = string.Empty;
    public string AdMobAppId_Android = string.Empty;
    public string MobBannderId_Android = string.Empty;
    public string MobRectBannderId_Android = string.Empty;
    public string MobInterstitialId_Android = string.Empty;
    public string MobRewardAdId_Android = string.Empty;
    public string VungleId_Android = string.Empty;
    /// <summary>
    /// Starts with two empty entries, so indexes 0 and 1 exist before any data is loaded; loaded
    /// data can replace the array with one of another length.
    /// </summary>
    public string[] VungleAdIds_Android = new string[] { string.Empty, string.Empty };
    public string TT_AdId_Android = string.Empty;
    public string TT_AppName_Android = string.Empty;
    public string TT_BannerCodeID_Android = string.Empty;
    public string TT_CubeCodeID_Android = string.Empty;
    public string TT_InterteristalCodeID_Android = string.Empty;
    public string TT_FullScreenVideoCodeID_Android = string.Empty;
    public string TT_RewardVideoCodeID_Android = string.Empty;
}
