/*
 * String constants that name game operations, each value spelled exactly like its own constant
 * name. Code that uses a constant gets its text, so changing a value changes the string passed at
 * every use. Renaming a constant alone leaves its string as it was.
 */
namespace Welrolio
{
    /// <summary>
    /// 操作名称
    /// </summary>
    public static class OperationName
    {
        public const string AlAWorkshopStoveGetKey = "AlAWorkshopStoveGetKey";

        public const string AlClinicGetRightThermometer = "AlClinicGetRightThermometer";

        public const string AlClinicHumanmodelGetLefthand = "AlClinicHumanmodelGetLefthand";

        public const string AlClinicHumanmodelGetRighthand = "AlClinicHumanmodelGetRighthand";

        public const string AlClinicHumanmodelGethead = "AlClinicHumanmodelGethead";

        public const string AlClinicPutInThermometer = "AlClinicPutInThermometer";

        public const string AlClinicUsedThermometer = "AlClinicUsedThermometer";

        public const string AlRoomUseWorkshopKey = "AlRoomUseWorkshopKey";

        public const string AlUseClinicGlue = "AlUseClinicGlue";

        public const string AlWorkshopSewingMachineLock = "AlWorkshopSewingMachineLock";

        public const string WatchChat10011 = "WatchChat10011";

        public const string WelrolioCanteenGetPaperstrip = "WelrolioCanteenGetPaperstrip";
    }
}
