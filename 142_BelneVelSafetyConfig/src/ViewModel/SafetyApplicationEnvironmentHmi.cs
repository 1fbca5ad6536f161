using System;
using System.IO;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
  /// <summary>
  /// Class that provides information about the HMI environment for the safety editor.
  /// </summary>
  [ExcludeFromAutomaticTest]
  public class SafetyApplicationEnvironmentHmi : ISafetyApplicationEnvironment
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SafetyApplicationEnvironmentHmi" /> class.
    /// </summary>
    /// <param name="applicationEnvironment">The application environment.</param>
    /// <param name="landaliaEnvironment">Landalia environment.</param>
    public SafetyApplicationEnvironmentHmi(IApplicationEnvironment applicationEnvironment, LandaliaEnvironment landaliaEnvironment)
    {
      if (applicationEnvironment == null)
      {
        // This is checked before any member of the environment is read.
        throw new ArgumentNullException("applicationEnvironment");
      }

      if (!applicationEnvironment.IsKRCDirectoryTreeValid)
      {
        // An invalid tree stops construction, so no paths are ever built from an unusable root.
        throw new InvalidOperationException("No valid KRC directories were found!");
      }

      KrcDirectory = applicationEnvironment.KRCDirectory;
      // Path.Combine only appends relative parts. A root R gives R\ROBOTER, and the next line
      // gives R\ROBOTER\KRC\R1\Mada.
      string krRoboterDirectory = Path.Combine(KrcDirectory, @"ROBOTER");
      KrcR1MadaDirectory = Path.Combine(krRoboterDirectory, @"KRC\R1\Mada");
      DeviceDescriptionBaseDirectory = Path.Combine(KrcDirectory, @"Shared");
      SystemConfigDirectory = applicationEnvironment.KrcSystemConfigDirectory;
      // This is resolved under the system config directory, not under the KRC root.
      BusDescriptionDirectory = Path.Combine(SystemConfigDirectory, @"Common");
      UserConfigDirectory = applicationEnvironment.KrcUserConfigDirectory;
      ConfigDirectory = Path.Combine(krRoboterDirectory, "Config");

      InstallationType = applicationEnvironment.InstallationType;
      // The version string must consist of two to four dot-separated non-negative integers.
      // Anything else throws here, and no environment object is created.
      FirmwareVersion = new Version(applicationEnvironment.KRCSoftwareVersion);
      KrcVersion = applicationEnvironment.GetVersionInfo(VersionInfoElement.PROJ_ID);
      LandaliaEnvironment = landaliaEnvironment;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the bus description directory.
    /// </summary>
    /// <value>The bus description directory.</value>
    public string BusDescriptionDirectory { get; }

    /// <summary>
    /// Gets the directory where robot configuration data is stored. 
    /// (KRC:\ROBOTER\CONFIG)
    /// </summary>
    public string ConfigDirectory { get; }

    /// <summary>
    /// Gets the directory containing the device description busfiles.
    /// </summary>
    public string DeviceDescriptionBaseDirectory { get; }

    /// <summary>
    /// Gets the type of the KRC installation.
    /// </summary>
    /// <value>The KRC installation type.</value>
    public KRCInstallationType InstallationType { get; }

    /// <summary>
    /// Gets the installation directory of the KRC. 
    /// (KRC:)
    /// </summary>
    public string KrcDirectory { get; }

    /// <summary>
    /// Gets the base directory for the mada on the KRC.
    /// (KRC:\ROBOTER\KRC\R1\Mada)
    /// </summary>
    public string KrcR1MadaDirectory { get; }

    /// <summary>
    /// Representation about the KRC Environment.
    /// (real / simulation mode)
    /// </summary>
    public LandaliaEnvironment LandaliaEnvironment { get; }

    /// <summary>
    /// Gets the directory where the system variables are stored.
    /// </summary>
    /// <value>The directory of the system variables.</value>
    public string SystemConfigDirectory { get; }

    /// <summary>
    /// Gets the user configuration dir.
    /// </summary>
    public string UserConfigDirectory { get; }

    /// <summary>
    /// Gets the KRC firmware version of the connected robot.
    /// </summary>
    /// <value>The KRC firmware version.</value>
    public Version FirmwareVersion { get; }

    /// <summary>
    /// Gets the used KRC version
    /// </summary>
    public string KrcVersion { get;}

    #endregion
  }
}
