namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  using System.Collections.Generic;
  using System.Linq;

  using JetBrains.Annotations;

  using BelneVel.Atoms.Device;
  using BelneVel.CoreUtil.ExtensionMethods;
  using BelneVel.DeploymentPackage.OptionPackage;
  using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

  /// <summary>
  /// This class overrides <see cref="MatchingProfileChecker"/>. It works just like <see cref="MatchingProfileChecker"/>
  /// except for an additional check if a option profile is available with a higher version as specified in
  /// the project. In this case, the choice will be the profile with the highest version.
  /// </summary>
  /// <seealso cref="MatchingProfileChecker"/>
  public class MatchingProfileCheckerWithLatestVersionUpdateStrategy : MatchingProfileChecker
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MatchingProfileCheckerWithLatestVersionUpdateStrategy"/> class.
    /// </summary>
    /// <param name="profileManager">The profile manager.</param>
    public MatchingProfileCheckerWithLatestVersionUpdateStrategy([NotNull] IOptionProfileManager profileManager)
      : base(profileManager)
    {
    }

    #region Methods

    /// <summary>
    /// Are the options in project installed.
    /// </summary>
    /// <param name="optionsInProject">The options in project.</param>
    /// <param name="allOptionPackages">The all option packages.</param>
    /// <returns>True if all option packages from project are available.</returns>
    protected override bool AreOptionsInstalledProtected(
      IEnumerable<IOptionDescription> optionsInProject,
      IEnumerable<LandaliaOptionPackage> allOptionPackages)
    {
      // all packages from the project have to be available
      return allOptionPackages.ContainsAllWithDifferentType(
        optionsInProject,
        (package, packageDescription) => package.Name == packageDescription.Identifier &&
                                         package.Version.NormalizeVersion() >=
                                         packageDescription.MinVersion.NormalizeVersion());
    }

    /// <inheritdoc />
    protected override IEnumerable<ExtendedOptionProfile> GetMatchingProfilesProtected(
      IEnumerable<ExtendedOptionProfile> activatableProfiles,
      int optionsReferencedInProjectCount,
      List<IOptionDescription> optionsReferencedInProject)
    {
      // A profile qualifies only if it has at least as many options as the project references and
      // each referenced option is matched by name at an equal or higher normalized version. For
      // example, a project needing 2.1 accepts a profile with 2.1 or 3.0 but not 2.0. The result
      // is materialized with ToList, so the filter runs once.
      return activatableProfiles.Where(
        profile =>
        {
          // include profiles with a higher version
          return profile.Options.Count >= optionsReferencedInProjectCount &&
                 profile.Options.ContainsAllWithDifferentType(
                   optionsReferencedInProject,
                   PackagesAreEqualOrHasHigherVersion);
        })
                       .ToList();
    }

    /// <summary>
    /// Compares the packages.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="projectPackage">The project package.</param>
    private static bool PackagesAreEqualOrHasHigherVersion(
      LandaliaOptionPackage package,
      IOptionDescription projectPackage)
    {
      // if all specified packages are equal, check if there is a higher version
      return package.Name == projectPackage.Identifier &&
             package.Version.NormalizeVersion() >= projectPackage.MinVersion.NormalizeVersion();
    }

    #endregion
  }
}
