/*
 * String constants for item names. Each value is the same text as the constant's own name, so
 * stored or compared strings match these identifiers exactly.
 */
namespace Welrolio
{
    /// <summary>
    /// 道具名称
    /// </summary>
    public static class ItemName
    {
        public const string Welrolio_Canteen_MealcodeBad = "Welrolio_Canteen_MealcodeBad";

        public const string Welrolio_Clinic_Thermometer = "Welrolio_Clinic_Thermometer";

        public const string Welrolio_Inlet_ToiletKeySoap = "Welrolio_Inlet_ToiletKeySoap";

        public const string Welrolio_Inlet_ToiletSoap = "Welrolio_Inlet_ToiletSoap";

        public const string Welrolio_Inlet_Toothbrush = "Welrolio_Inlet_Toothbrush";

        public const string Welrolio_Inlet_Towel = "Welrolio_Inlet_Towel";

        public const string Welrolio_Warden_Keystrings = "Welrolio_Warden_Keystrings";
    }
}
