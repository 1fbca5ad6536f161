/*
 * Adds ISafetyOptionProvider's SafetyOptionsChanged event type and a per-controller EvaluateOption
 * check to the cell space service.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public interface ICellSpaceAppServiceOptionProxy : ICellSpaceAppService
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        bool EvaluateOption(string controllerId);
    }
}
