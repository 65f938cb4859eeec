/*
 * Names the asset bundles as ints: the first is set to 0 and the rest follow as 1, 2 and 3.
 */
namespace Welrolio
{
    /// <summary>
    /// AssetBundle名字
    /// </summary>
    public enum AssetBundleNames: int
    {
        welroliogamedata = 0, //Demo的AssetBundle
        welroliotextures ,
        welrolioprefabs ,
        welroliosounds ,
    }
}
