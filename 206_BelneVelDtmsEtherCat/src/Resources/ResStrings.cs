/*
 * Gives resource names as constants whose values equal their own names, so callers pass a
 * compiler-checked identifier instead of a typed string. Because each one is const, its value is
 * copied into the code that uses it.
 */
namespace BelneVel.Dtms.EtherCat.Resources
{
    /// <summary>
    /// The names of resources of <see cref="EtherCatDtmResources"/> that messages and merge entries
    /// are given by name (looked up when shown).
    /// </summary>
    public static class ResStrings
    {
        /// <summary>
        /// A constant and its resource must be renamed together; a lookup with a name the resources
        /// lack finds nothing.
        /// </summary>
        public const string ecat_BusScanNotSupported = "ecat_BusScanNotSupported";

        public const string ecat_ui_Dc = "ecat_ui_Dc";

        public const string ecat_ui_assignSyncImpulse = "ecat_ui_assignSyncImpulse";

        public const string ecat_ui_latch0 = "ecat_ui_latch0";

        public const string ecat_ui_latch1 = "ecat_ui_latch1";

        public const string ecat_ui_predefinedDcProfile = "ecat_ui_predefinedDcProfile";

        public const string ecat_ui_sync0CycleTime = "ecat_ui_sync0CycleTime";

        public const string ecat_ui_sync0Enable = "ecat_ui_sync0Enable";

        public const string ecat_ui_sync0ShiftTime = "ecat_ui_sync0ShiftTime";

        public const string ecat_ui_sync1CycleTime = "ecat_ui_sync1CycleTime";

        public const string ecat_ui_sync1Enable = "ecat_ui_sync1Enable";

        public const string ecat_ui_sync1ShiftTime = "ecat_ui_sync1ShiftTime";

        public const string valvovia_Eni_422 = "valvovia_Eni_422";
    }
}
