/*
 * Get-only inputs for the second-brake check: the enum value, whether an output device exists, and
 * the SafeOperation option flag.
 */
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISecondBrakeEnabledPlausibilityParameters
    {
        bool ExistsDeviceForSecondBrakeOutput { get; }
        bool SafeOperationOption { get; }
        IEnumValueData SecondBrakeEnabled { get; }
    }
}
