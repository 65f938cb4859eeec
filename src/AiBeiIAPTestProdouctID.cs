/// <summary>
/// Numbers five test product IDs from 1 to 5, so none of them equals the default zero.
/// </summary>
public enum AiBeiIAPTestProdouctID
{
    WARES_ID_1 = 1,
    WARES_ID_2 = 2,
    WARES_ID_3 = 3,
    WARES_ID_4 = 4,
    WARES_ID_5 = 5
}
