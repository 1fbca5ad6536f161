namespace LanviTix.BrakeTest.Properties
{
	/// <summary>
	/// Property paths and names shared across the brake-test module.
	/// </summary>
	internal static class BrakeTestConstants
    {
        /// <summary>
        /// Property definition path that determines activation of brake test for given axis.
        /// </summary>
        internal const string AxisBrakeTestActivatedPropertiesRoot =
            "Mada/Krc/BrakeTestActivated";

        /// <summary>
        /// default cycle time value is 0 that would lead to continuous cancellation of brake test 
        /// while opening Brake Test page.
        /// </summary>
        internal const double WrongDefaultCycleTime = 0;

        /// <summary>
        /// Property definition path that determines type of given axis.
        /// </summary>
        internal const string AxisBrakeTestAxisTypePropertiesRoot = "Mada/AxisType";

        internal const string AxisInterpolatorPropertiesRoot = "Mada/Interpolator";

        internal const string BrakeTestIconsFolder = "BrakeTest";

        internal const string BrakeTestSettingsBrakeTestEnabledPropertiesRoot =
            "BrakeTestSettings/BrakeTestEnabled";

        internal const string BrakeTestSettingsTestCycleTimePropertiesRoot =
			"BrakeTestSettings/TestCycleTime";

        /// <summary>
        /// Must match the program name exactly; otherwise the touch-up command stays disabled.
        /// </summary>
        internal const string BrakeTestStartProgramName = "BrakeTestStart";

        internal const string DataContext = "DataContext";

        public const string TouchUpIconName = "TouchUp";

        internal const string GetRemainingCycleTimeString = "=GET_BRAKETEST_TIME(#BT_REMAINING_CYCLE_TIME)";

        /// <summary>
        /// Only this interpolator value leaves an axis non-simulated.
        /// </summary>
        internal const string KRC = "KRC";

        /// <summary>
        /// Property definition path that determines if axis is in simulated mode.
        /// </summary>
        internal const string MasterDriveMotionDriverSimulationPropertiesRoot =
            "Mada/MotionDriverSimulation";

        /// <summary>
        /// Hours and minutes with escaped colons for TimeSpan formatting.
        /// </summary>
        internal const string RemainingCycleTimeFormat = @"hh\:mm";

        internal const string SaveBrakeTestSettingsToObjectStoreTransactionName = "SaveBrakeTestSettings";
    }
}
