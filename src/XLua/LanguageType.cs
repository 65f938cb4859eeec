/*
 * Integer language codes for English and Portuguese as constants.
 */
namespace XLua
{
    /// <summary>
    /// 语言类型 与GameDataManager.Language一致
    /// </summary>
    public static class LanguageType
    {
        public const int ENGLISH = 2;
        public const int PORTUGUESE = 8;
    }
}
