/*
 * Inputs for validating the Cartesian monitoring enabled setting: the enum value, two axis counts,
 * firmware and robot flags, and the environment.
 */
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ICartesianMonitoringEnabledPlausibilityParameters
    {
        IEnumValueData CartesianMonitoringEnabled { get; }
        uint CountOfDenavitHartenbergAxes { get; }
        uint CountOfSafetyProjectAxes { get; }
        bool DenavitHartenbergParametersExist { get; }
        bool HasLandaliaRobot { get; }
        bool IsFirmwareVersion83 { get; }
        LandaliaEnvironment LandaliaEnvironment { get; }
        bool ValidationIsPossible { get; }
    }
}
