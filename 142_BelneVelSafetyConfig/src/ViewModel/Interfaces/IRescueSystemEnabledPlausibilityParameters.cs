/*
 * Get-only inputs for the rescue-system check: the enum value, whether an input device exists, and
 * the SafeOperation option flag.
 */
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IRescueSystemEnabledPlausibilityParameters
    {
        bool ExistsDeviceForRescueSystemInput { get; }

        IEnumValueData RescueSystemEnabled { get; }

        bool SafeOperationOption { get; }
    }
}
