/*
 * Re-reads the installed-option list from IOptionPackageAccess on every call, so nothing is cached
 * between checks. The dependency is required, and a null one throws ArgumentNullException.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;


namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
  /// <summary>
  /// Checks whether the option named by LandaliaNonAdminName is among the installed options.
  /// </summary>
  public class NonAdminManager : INonAdminManager
  {
    public NonAdminManager([NotNull]IOptionPackageAccess optionPackageAccess)
    {
      if (optionPackageAccess == null) throw new ArgumentNullException("optionPackageAccess");
      this.optionPackageAccess = optionPackageAccess;
    }

    #region Implementation of INonAdminManager

    public bool IsNonAdminInstalled()
    {
      var options = optionPackageAccess.GetInstalledOptionData();
      // A null list counts as not installed.
      if (options == null) return false;

      // Case is ignored, so an entry named landalia.nonadmin also matches.
      return options.Any(x => x.Name.Equals(LandaliaNonAdminName, StringComparison.InvariantCultureIgnoreCase));
    }

    #endregion

    private const string LandaliaNonAdminName = "LANDALIA.NonAdmin";

    private readonly IOptionPackageAccess optionPackageAccess;
  }
}
