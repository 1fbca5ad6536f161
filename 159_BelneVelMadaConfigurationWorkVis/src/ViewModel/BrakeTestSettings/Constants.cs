/*
 * Shared string constants for brake test settings: a transaction name, property names and
 * slash-separated property paths, an icon key, an editor document type, a resources name and a
 * fully qualified command name. Being const, they are copied into each caller at compile time, so
 * changing a value requires rebuilding the code that uses it.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings
{
    public static class Constants
    {
        public const string AddTransactionName = "Edit.Add";
        public const string AxisBrakeTestActivated = "BrakeTestActivated";
        /// <summary>
        /// AxisBrakeTestActivated and BrakeTestEnabled equal the last segment of their
        /// PropertiesRoot paths.
        /// </summary>
        public const string AxisBrakeTestActivatedPropertiesRoot = "Mada/Krc/BrakeTestActivated";
        public const string BrakeTestCycleTimePropertiesRoot = "BrakeTestSettings/TestCycleTime";
        public const string BrakeTestEditorIcon = "BrakeTestEditor";
        public const string BrakeTestEnabled = "BrakeTestEnabled";
        public const string BrakeTestEnabledPropertiesRoot = "BrakeTestSettings/BrakeTestEnabled";
        public const string BrakeTestSettingsEditorDocumentType = "braketestsettingseditor";
        public const string CouplingGroupIdPropertyPath = "CouplingGroupId";
        public const string InterpolatorPropertyPath = "Mada/Interpolator";
        public const string MadaConfigResources = "BelneVel.MadaConfig.Properties.Resources";
        public const string MotionDriverSimulationPropertyPath = "Mada/MotionDriverSimulation";
        public const string OpenBrakeTestSettingsEditorCommandName = "BelneVel.MadaConfiguration.WorkVisual.BrakeTestSettingsComponent.OpenBrakeTestSettingsEditor";
    }
}
