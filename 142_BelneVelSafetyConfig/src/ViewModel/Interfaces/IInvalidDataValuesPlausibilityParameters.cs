using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="InvalidDataValuesPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IInvalidDataValuesPlausibilityParameters
    {
        /// <summary>
        /// Carries every data section, so this check can examine values across the whole
        /// configuration in one pass.
        /// </summary>
        ISafetyAxisData AxisData { get; }
        ISafetyBrakeBeforeRestrictedAreasData BrakeBeforeRestrictedAreasData { get; }
        ICommonSafetyData CommonData { get; }
        ISafetyDeviceManagementData DeviceManagementData { get; }
        ISafetyMachineData MachineData { get; }
        ISafetySpaceData SpaceData { get; }
        ISafetyToolData ToolData { get; }
    }
}
