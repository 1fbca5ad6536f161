/*
 * Adds ISafetyOptionProvider's SafetyOptionsChanged event type and a per-controller bool
 * EvaluateOption to the braking service.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.BrakingBefore
{
    public interface IBrakingBeforeRestrictedAreasAppServiceOptionProxy : IBrakingBeforeRestrictedAreasAppService
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        bool EvaluateOption(string controllerId);
    }
}
