/*
 * Gives one access point to the plausibility checks of a safety configuration. It exposes the view
 * model the checks belong to and 23 get-only properties, each returning an IPlausibilityCheck for
 * one area, such as axes, spaces, tools, brakes, options, interfaces or duplicate names. Callers
 * pick a check by property, not by key or index.
 */
namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IPlausibilityCheckFactory
    {
        /// <summary>
        /// Same view model type that ISafetyPlausibilityEngineBuilder.Build and
        /// ISafetyBrakeBeforeRestrictedAreasUpdater.UpdateParameters take.
        /// </summary>
        ISafetyConfigBaseVM ViewModel { get; }

        IPlausibilityCheck AdjustmentReferencePlausibility { get; }

        IPlausibilityCheck AxisMonitoringPlausibility { get; }

        IPlausibilityCheck AxisSpacePlausibility { get; }

        IPlausibilityCheck BrakeBeforeRestrictedAreasPlausibility { get; }

        IPlausibilityCheck CartesianMonitoringEnabledPlausibility { get; }

        IPlausibilityCheck CellSpacePlausibility { get; }

        IPlausibilityCheck CommonParametersPlausibility { get; }

        IPlausibilityCheck CustomerInterfacePlausibility { get; }

        IPlausibilityCheck CustomerKinematicPlausibility { get; }

        IPlausibilityCheck DuplicateNamesPlausibility { get; }

        IPlausibilityCheck InvalidDataValuesPlausibility { get; }

        IPlausibilityCheck MasteringTestInputAtCabinetPlausibility { get; }

        IPlausibilityCheck MonitoringSpacesActivationByInputPlausibility { get; }

        IPlausibilityCheck MonitoringSpacesPlausibility { get; }

        IPlausibilityCheck MonitoringSpacesPlausibilitySphereAndVelocityRelated { get; }

        IPlausibilityCheck MonitoringSpacesSpeedRobotStopsPlausibility { get; }

        IPlausibilityCheck MultipleOptionsPlausibility { get; }

        IPlausibilityCheck PeripheralContactorPlausibility { get; }

        IPlausibilityCheck RescueSystemEnabledPlausibility { get; }

        IPlausibilityCheck SafetyOptionPlausibility { get; }

        IPlausibilityCheck SecondBrakeEnabledPlausibility { get; }

        IPlausibilityCheck ToolsPlausibility { get; }

        /// <summary>
        /// ToolsPlausibility and this velocity-related check are separate properties, and their
        /// inputs come through separate interfaces, IToolsPlausibilityParameters and
        /// IToolsPlausibilityVelocityRelatedParameters.
        /// </summary>
        IPlausibilityCheck ToolsPlausibilityVelocityRelated { get; }
    }
}
