/*
 * Per-controller option packages: the installed package, a check for one type, and a change event.
 * Aliases such as All and AllOptions share one value, so either asks the same question.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyOptionProvider
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        ISafetyOptionPackage GetInstalledSafetyOptionPackage(string controllerId);

        bool IsSafetyOptionPackageInstalled(SafetyOptionType optionType, string controllerId);

    }
}
