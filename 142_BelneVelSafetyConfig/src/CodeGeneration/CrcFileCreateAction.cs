using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;

using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SctlCrcImg;

using SC = BelneVel.SafetyConfig;

namespace BelneVel.SafetyConfig.CodeGeneration
{
  /// <summary>
  /// Installation action detecting scope and kind of additional work depending
  /// on kind of installation and kind/content of previously installed files. Work
  /// carriedout by this action type has to be executed once as its nature/effect
  /// is dependent on the whole content of the installation package.
  /// </summary>
  [ExcludeFromAutomaticTest]
  public class CrcFileCreateAction: CopyAction
  {
    #region Fields
    /// <summary>
    /// Paths of changed package files that belong to the CRC container. Initialize fills this list
    /// and Execute consumes it.
    /// </summary>
    private readonly IList<string> updateList = new List<string>();
    #endregion

    #region construction
    /// <summary>Constructor.</summary>
    /// <param name="elementInfo">Package element information.</param>
    /// <param name="targetRootDirectory">Not documented.
    /// May not be <see langword="null"/>.</param>
    public CrcFileCreateAction(PackageElementInfo elementInfo, string targetRootDirectory)
      : base(elementInfo, 99998, false)
    {
      if (targetRootDirectory == null)
        throw new ArgumentNullException("targetRootDirectory");

      // The action targets the container file under the CONFIG:\ root of the installation target.
      ElementPath =
        FilePackageElementHandler.ExpandSymbolToAbsolutePath("CONFIG:\\",
                                                             targetRootDirectory,
                                                             Args);
      FilePath = ElementPath;
      // Stays NoModification unless Initialize finds changed container files. In that case Execute
      // only logs.
      Modification = Contracts.Deployment.ModificationType.NoModification;
      elementInfo.Manifest.SubCategory = KrcElementType.KrcCommon.ToString();
    }
    #endregion

    #region CopyAction overrides
    /// <summary>
    /// Executes the installation actions described by this installation
    /// <see cref="InstallAction"/> object. Specific implementation depending
    /// on the kind of installation action.
    /// </summary>
    /// <param name="environment">Not documented.</param>
    public override void Execute(IInstallationSession environment)
    {
      // Backup for copy and delete, descendant-solutions for handling modifications
      // md-files and manifest.
      Backup(environment);

      // Set before the container work, so it is already true if that work throws.
      IsInstalled = true;

      if (Modification == Contracts.Deployment.ModificationType.Updated)
      {
        // An existing container is updated one file at a time, touching only the changed members.
        foreach (string fileName in updateList)
        {
          WriteInfo("CrcFileCreateAction '{0}': CRC container updated for file '{1}'.", 204, this.ToString(), fileName);
          SctlCrcFileManager.UpdateCrcFile(FilePath, fileName);
        }
      }
      else if (Modification == Contracts.Deployment.ModificationType.Added)
      {
        // A new container is generated from scratch, so all three of its member files must be
        // among the changed files. Any other count aborts the installation.
        if (updateList.Count != 3)
        {
          DebugLogger.WriteError("PackageInstallationLog", 
            String.Format(CultureInfo.InvariantCulture, 
              "CrcFileCreateAction '{0}': Inconsistent number ({1}) of safety configuration files belonging to the CRC container found!",
              this.ToString(),
              this.updateList.Count));
          throw new SafetyConfigException(
            SafetyConfigExceptionType.NoOrBadSafetyConfiguration);
        }

        // Members are read from the container's own folder, so the copy actions must already have
        // placed them there.
        SctlCrcFileManager.GenerateCrcFile(FilePath, Path.GetDirectoryName(FilePath));
        DebugLogger.WriteInfo("PackageInstallationLog", 
          "CrcFileCreateAction '" + this.ToString() + 
          "': Generated complete CRC container file...");
      }
      else
        DebugLogger.WriteInfo("PackageInstallationLog", 
          String.Format("Modification type '{0}' not expected!", Modification));
    }

    /// <summary>
    /// Initializes installation action, its closure session and control file. Content of
    /// installation control file and information provided by installation package
    /// manifest and also of previously installed files and may also on modification
    /// information in the installation manifest extensions.
    /// </summary>
    /// <param name="environment">Not documented.</param>
    /// <exception cref="ArgumentNullException"><paramref name="environment"/> was
    /// <see langword="null"/>.</exception>
    public override void Initialize(IInstallationSession environment)
    {
      if (environment == null)
        throw new ArgumentNullException("environment");
      if (environment.Actions == null)
        throw new ArgumentException("environment");

      // Cleared so that a repeated Initialize does not list files twice.
      updateList.Clear();
      foreach (SafetyCopyAction copyAction in environment.Actions.OfType<SafetyCopyAction>())
      {
        if (copyAction.Modification == Contracts.Deployment.ModificationType.NoModification)
          continue;

        // Unchanged files are skipped. Only files that have a record header name belong to the
        // container.
        if (SctlCrcFileManager.GetRecordHeaderFileName(copyAction.FilePath) != null)
          updateList.Add(copyAction.FilePath);
      }

      if (updateList.Count > 0)
      {
        // The choice depends on whether the container already exists on the target. Either way a
        // controller reconfiguration is requested.
        Modification = File.Exists(FilePath) ? Contracts.Deployment.ModificationType.Updated : Contracts.Deployment.ModificationType.Added;
        environment.SetReconfigRequested();
        DebugLogger.WriteInfo("PackageInstallationLog", 
          String.Format(CultureInfo.InvariantCulture, 
            "CrcFileCreateAction '{0}': Requests reconfiguration.", this.ToString()));
      }
    }
    #endregion
  }
}
