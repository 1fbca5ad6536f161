using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Common.Configuration;
using BelneVel.AFApplicationCore.Properties;
using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore.OptionHandling
{
  /// <summary>
  /// Manages Options and Profiles created and loaded.
  /// </summary>
  public class OptionProfileSelector : IOptionProfileSelector
  {
    #region Fields
    /// <summary>
    /// Static field with the directory name of the option packages. 
    /// </summary>
    private const string OptionPackages = "OptionPackages";

    /// <summary>
    /// Field with the configuration accessor having access to configuration.
    /// </summary>
    [NotNull]
    private readonly IApplicationConfigurationAccessor configurationAccessor;

    /// <summary>
    /// Field with the file system access used to access standard file system methods.
    /// </summary>
    [NotNull]
    private readonly IFileSystemAccess fileSystemAccess;

    /// <summary>
    /// Field with the application instance.
    /// </summary>
    private readonly ITheApplication theApplication;

    /// <summary>
    /// Field with the single instance of the selector.
    /// </summary>
    private static IOptionProfileSelector myInstance;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionProfileSelector"/> class.
    /// </summary>
    /// <param name="configurationAccessor">
    /// The configuration accessor.
    /// </param>
    /// <param name="fileSystemAccess">
    /// The file system access used to access standard file system methods.
    /// </param>
    /// <param name="theApplication">
    /// The application instance. 
    /// </param>
    public OptionProfileSelector([NotNull] IApplicationConfigurationAccessor configurationAccessor,
                                 [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] ITheApplication theApplication)
    {
      // Only the configuration accessor and file system access are checked here; theApplication is
      // stored as given, and ActivateNewProfile dereferences it when a restart is requested.
      if (configurationAccessor == null)
      {
        throw new ArgumentNullException("configurationAccessor");
      }

      if (fileSystemAccess == null)
      {
        throw new ArgumentNullException("fileSystemAccess");
      }

      this.fileSystemAccess = fileSystemAccess;
      this.configurationAccessor = configurationAccessor;
      this.theApplication = theApplication;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionProfileSelector"/> class.
    /// </summary>
    /// <param name="instance">
    /// The instance used for the instance mock-up.
    /// </param>
    [UseAsMockUp]
    internal OptionProfileSelector([NotNull] IOptionProfileSelector instance)
    {
      if (instance == null)
      {
        throw new ArgumentNullException("instance");
      }

      // This mock-up constructor only replaces the shared instance, so later GetInstance and
      // CreateInstance calls return the given instance and never build a real one.
      myInstance = instance;
    }

    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// Writes the profile to the config file.
    /// </summary>
    /// <param name="profile">
    /// The profile.
    /// </param>
    public void WriteProfileToConfig(OptionProfile profile)
    {
      // The configuration service is resolved through the static TheApplication, not the injected
      // application instance.
      var activeProfileConfig = TheApplication.GetService<Syritia.Components.ISyritiaConfigurationService>();
      if (activeProfileConfig == null)
      {
        throw new InvalidOperationException("configurationService must not be null.");
      }

      this.configurationAccessor.SetActiveOptionProfileName(profile.Name, activeProfileConfig);
    }

    /// <summary>
    /// Activates the new profile.
    /// </summary>
    /// <param name="profile">
    /// The profile to activate.
    /// </param>
    public void ActivateNewProfile(OptionProfile profile)
    {
      this.ActivateNewProfile(profile, false, null);
    }

    /// <summary>
    /// Activates the new profile.
    /// </summary>
    /// <param name="profile">
    /// The profile to activate.
    /// </param>
    /// <param name="openProject">The project name to open after restart. If this is <c>Null</c> no Project will be opened on start.</param>
    public void ActivateNewProfile(OptionProfile profile, string openProject)
    {
      this.ActivateNewProfile(profile, false, openProject);
    }

    /// <summary>
    /// Activates the new profile.
    /// </summary>
    /// <param name="profile">
    /// The profile to activate.
    /// </param>
    /// <param name="noRestartRequired">
    /// if set to <c>true</c> [no restart required].
    /// </param>
    /// <param name="openProject">The project name to open after restart. If this is <c>Null</c> no Project will be opened on start.</param>
    public void ActivateNewProfile(OptionProfile profile, bool noRestartRequired, string openProject)
    {
      // SetProfile runs first so that an unknown profile directory throws before the application
      // closes or the name is written.
      this.SetProfile(profile);
      if (noRestartRequired == false)
      {
        // On the restart path the profile name is not written here, so whatever runs during the
        // close must persist it.
        this.theApplication.CloseApplication(true, true, openProject);
      }
      else
      {
        // Without a restart, the name is stored right away so the next start picks up the same
        // profile.
        this.WriteProfileToConfig(profile);
        MessageLogger.WriteInfo("General", "OptionProfileLoaded", "BelneVel.AFApplicationCore.Properties.Resources", new object[] { profile.Name });
      }
    }

    /// <summary>
    /// Get the last known profile.
    /// </summary>
    /// <returns>
    /// The profile from the config file.
    /// </returns>
    public OptionProfile GetProfileFromConfig()
    {
      string profileName = this.configurationAccessor.GetActiveOptionProfileName();

      if (string.IsNullOrEmpty(profileName))
      {
        DebugLogger.WriteInfo("General", "No active profile found - loading default Profile");
        // An empty or missing stored name falls back to the default folder, which GetProfiles
        // always creates.
        profileName = DefaultProfileName;
      }

      // SingleOrDefault returns null when no folder matches the name, and throws if two profiles
      // share a name.
      return GetProfiles().SingleOrDefault(profile => profile.Name == profileName);
    }

    /// <summary>
    /// Get all option profiles in the option package folder.
    /// </summary>
    /// <returns>
    /// IEnumerable of profiles.
    /// </returns>
    public IEnumerable<OptionProfile> GetProfiles()
    {
      // This runs on the first enumeration, not when GetProfiles is called, because the method is
      // an iterator.
      this.EnsureDefaultDirectoryExists();

      // The pattern "OptionPackages*" matches the default folder and every suffixed profile
      // folder, top level only.
      IEnumerable<string> dirs = this.fileSystemAccess.GetDirectories(OptionPackages + "*", TheApplication.ApplicationDataPath, SearchOption.TopDirectoryOnly);

      //// now we know which profiles exist - let's generate the profiles

      foreach (string dirName in dirs)
      {
        var directoryInfo = new DirectoryInfo(dirName);
        // The bare folder name, compared without case, marks the default profile, which is
        // reported under DefaultProfileName.
        if (directoryInfo.Name.Equals(OptionPackages, StringComparison.InvariantCultureIgnoreCase))
        {
          DebugLogger.WriteInfo("General", "Default profile was loaded");
          yield return new OptionProfile(DefaultProfileName, dirName, true);
        }
        else
        {
          // The profile name is whatever follows the prefix, so "OptionPackagesRobotX" yields
          // "RobotX".
          string profileName = directoryInfo.Name.Substring(OptionPackages.Length);
          DebugLogger.WriteInfo("General", profileName + " profile was loaded");
          yield return new OptionProfile(profileName, dirName, false);
        }
      }
    }

    /// <summary>
    /// Sets the profile.
    /// </summary>
    /// <param name="profile">
    /// The profile.
    /// </param>
    public void SetProfile(OptionProfile profile)
    {
      if (!this.fileSystemAccess.DirectoryExists(profile.Path))
      {
        var exception = new DirectoryNotFoundException("The profile " + profile.Name + " could not be found in " + profile.Path + ". Activation failed!");
        DebugLogger.WriteError(exception);
        throw exception;
      }

      TheApplication.ActiveProfile = profile;
      TheApplication.OptionPackagesProfileName = profile.Name;

      // When no extension manager service is registered, the update is skipped.
      TheApplication.GetService<IExtensionManager>()?.UpdateExtensionManager(profile.Path);

      // Register KxR directories for the new profile
      this.RegisterKxrFilesForProfile(profile.Path);

      DebugLogger.WriteInfo("General", "Active profile was successfully set to new profile: " + profile.Name);
    }

    private void RegisterKxrFilesForProfile(string profilePath)
    {
      // Invalid or missing paths return quietly, so registration never stops activation.
      if (string.IsNullOrWhiteSpace(profilePath) || profilePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Directory.Exists(profilePath))
      {
        return;
      }

      // Every folder named "kxr" at any depth under the profile is registered, not only the
      // top-level one.
      var dirs = Directory.GetDirectories(profilePath, "kxr", SearchOption.AllDirectories);
      foreach (var dir in dirs)
      {
        ApplicationEnvironment.Current.RegisterKxrDirectory(dir);
      }
    }

    #endregion Public Methods

    #region Public Properties

    /// <summary>
    /// Gets the default profile name.
    /// </summary>
    public static string DefaultProfileName => "Default";

    #endregion Public Properties

    #region Methods

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <returns>
    /// The instance
    /// </returns>
    public static IOptionProfileSelector GetInstance()
    {
      if (myInstance == null)
      {
        // The user configuration file is taken from the user application data path; the instance
        // is created once per process.
        myInstance = CreateInstance(Path.Combine(TheApplication.UserAppDataPath, "user.config"));
      }

      return myInstance;
    }

    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <param name="userConfigFile">The user configuration file.</param>
    /// <returns></returns>
    internal static IOptionProfileSelector CreateInstance(string userConfigFile)
    {
      // This second check keeps an instance set by the mock-up constructor or an earlier call.
      if (myInstance == null)
      {
        myInstance = new OptionProfileSelector(new ApplicationConfigurationAccessor(userConfigFile),
          new FileSystemAccess(),
          new TheApplication());
      }

      return myInstance;
    }

    /// <summary>
    /// Find the OptionPackages directory. Create one if none is found.
    /// </summary>
    private void EnsureDefaultDirectoryExists()
    {
      string defaultOptionDir = Path.Combine(TheApplication.ApplicationDataPath, OptionPackages);
      // The folder is created only when missing, so existing profile contents are left alone.
      if (!Directory.Exists(defaultOptionDir))
      {
        Directory.CreateDirectory(defaultOptionDir);
      }
    }

    #endregion
  }

}
