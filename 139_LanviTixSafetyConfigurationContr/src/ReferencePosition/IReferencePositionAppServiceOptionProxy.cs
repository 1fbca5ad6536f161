/*
 * Adds ISafetyOptionProvider's SafetyOptionsChanged event type and a per-controller EvaluateOption
 * check to the reference position service.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
    public interface IReferencePositionAppServiceOptionProxy : IReferencePositionAppService
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        bool EvaluateOption(string controllerId);
    }
}
