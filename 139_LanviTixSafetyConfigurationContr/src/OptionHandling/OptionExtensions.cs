/*
 * Treats an option package as a trial version when its version is non-null and both Minor and
 * Build are zero; a null version is never a trial.
 */
using System;

using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.Contracts.OptionHandling
{
  public static class OptionExtensions
  {
    public static bool IsTrialVersion(this ISafetyOptionPackage option)
    {
      var optionCurrentVersion = option.Version;
      return optionCurrentVersion != null && optionCurrentVersion.Minor == 0 && optionCurrentVersion.Build == 0;
    }
  }
}
