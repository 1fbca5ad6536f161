/*
 * Tries to add a trial package of the given option type; the bool reports whether it succeeded.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyOptionPackageService
    {
        bool TryAddTrialSafetyOptionPackage(SafetyOptionType optionType, string controllerId);
    }
}
