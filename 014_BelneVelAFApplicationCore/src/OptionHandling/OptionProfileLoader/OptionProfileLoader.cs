/*
 * Picks the option profile to activate and applies it. The name comes from the command-line
 * argument, or from the configuration accessor when that argument is null or empty. The name is
 * matched against one array snapshot of the selector's profiles, so the lookup and the default
 * search see the same list. A miss is reported through MessageLogger and the debug logger, and the
 * default profile is used instead. The chosen profile then goes to SetProfile, and its name and
 * path are reported.
 */
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader.Logger;
using BelneVel.CoreUtil.Logging;
using System;
using System.IO;
using System.Linq;

namespace BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader
{
  public class OptionProfileLoader : IOptionProfileLoader
  {
    public OptionProfileLoader(
      [NotNull] IOptionProfileSelector optionProfileSelector,
      [NotNull] IApplicationConfigurationAccessor configurationAccessor)
    {
      this.optionProfileSelector = optionProfileSelector ?? throw new ArgumentNullException(nameof(optionProfileSelector));
      this.configurationAccessor = configurationAccessor ?? throw new ArgumentNullException(nameof(configurationAccessor));
    }

    public void Load(string profileNameFromCommandLineArguments, [NotNull] IProfileLoadDebugLogger debugLogger)
    {
      if (debugLogger == null)
      {
        throw new ArgumentNullException(nameof(debugLogger));
      }

      var profileToBeLoaded = profileNameFromCommandLineArguments;
      // Null and empty both count as no argument, and only then is the configured name read.
      if (string.IsNullOrEmpty(profileToBeLoaded))
      {
        // Read active profile from configuration.
        profileToBeLoaded = this.configurationAccessor.GetActiveOptionProfileName();
      }

      // Get profile by name.
      var profilesSnapshot = this.optionProfileSelector.GetProfiles().ToArray();
      // The match ignores case under invariant rules, so "STANDARD" finds a profile named
      // "Standard". If several names match, the first in snapshot order wins.
      var profileToBeLoadedSnapshot = profilesSnapshot.FirstOrDefault(x => x.Name.Equals(profileToBeLoaded, StringComparison.InvariantCultureIgnoreCase));

      // Load default profile.
      if (profileToBeLoadedSnapshot == null)
      {
        var profilePath = GetProfilePath(profileToBeLoaded);
        MessageLogger.WriteWarning(
          "General",
          "OptionProfileNotFound",
          "BelneVel.AFApplicationCore.Properties.Resources",
          profileToBeLoaded,
          profilePath);
        debugLogger.LogProfileCannotBeFound(profileToBeLoaded, profilePath);

        // Single throws InvalidOperationException unless exactly one profile has IsDefault set.
        profileToBeLoadedSnapshot = profilesSnapshot.Single(x => x.IsDefault);
        debugLogger.LogDefaultOptionProfileLoading(profilePath);
      }

      this.optionProfileSelector.SetProfile(profileToBeLoadedSnapshot);

      // Print the name of the profile that has been loaded
      MessageLogger.WriteInfo(
        "General",
        "OptionProfileLoaded",
        "BelneVel.AFApplicationCore.Properties.Resources",
        profileToBeLoadedSnapshot.Name);

      debugLogger.LogOptionProfileLoading(profileToBeLoadedSnapshot.Name, profileToBeLoadedSnapshot.Path);
    }

    private static string GetProfilePath(string profileToBeLoaded)
    {
      return Path.Combine(TheApplication.ApplicationDataPath, profileToBeLoaded);
    }

    private readonly IApplicationConfigurationAccessor configurationAccessor;

    private readonly IOptionProfileSelector optionProfileSelector;
  }
}
