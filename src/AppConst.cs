/// <summary>
/// 应用常量
/// </summary>
public static class AppConst
{
    /// <summary>
    /// 评价地址
    /// </summary>
    public const string LikeUrl = "market://details?id=com.welrolio.game";
    /// <summary>
    /// 更多游戏
    /// </summary>
    public const string MoreGameUrl = "https://example.com/moregames";
    /// <summary>
    /// 隐私政策
    /// </summary>
    public const string UrlPolicy = "https://example.com/privacy";
}
