/*
 * Adds ISafetyOptionProvider's SafetyOptionsChanged event type and a per-controller EvaluateOption
 * check to the mastering service.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IMasteringAppServiceOptionProxy : IMasteringAppService
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        bool EvaluateOption(string controllerId);
    }
}
