namespace BelneVel.DeploymentPackage.Installer.Implementation
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.Linq;
  using System.Text.RegularExpressions;
  using CoreUtil.ExtensionMethods;
  using JetBrains.Annotations;
  using BelneVel.AtomsServices.ExtensionMethods;
  using BelneVel.AtomsServices.OptionHandling;
  using BelneVel.AtomsServices.OptionHandling.Contracts;
  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Common.Configuration;
  using BelneVel.Contracts;
  using BelneVel.Contracts.DeviceInfo;
  using BelneVel.Contracts.DeviceInfoService;
  using BelneVel.DeploymentPackage.OptionPackage;
  using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;
  using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
  using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
  using BelneVel.DeploymentPackage.Installer.Helper;
  using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
  using BelneVel.DeploymentPackage.OptionPackage.Templates;
  using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
  using CoreUtil.IO;
  using Wildcard = BelneVel.DeploymentPackage.Installer.Wildcard;
  using Version = System.Version;

  /// <summary>
  /// Wraps one option package whose contents are read through an IKopFileCache. It serves files by
  /// category, picks the templates that fit the controller type and firmware version, and reads
  /// package metadata. Disposing it also disposes the cache.
  /// </summary>
  public class KopFileContainer : FileContainerBase, IKopFileContainer
  {
    private readonly ControllerType controllerType;

    private readonly Version firmwareVersion;

    private readonly IKopConfigurationAccess kopConfigurationAccess;

    /// <summary>
    /// Provides access to kop file content.
    /// </summary>
    private readonly IKopFileCache kopFileCache;

    private KopConfigurationContainer kopConfigurationContainer;

    public KopFileContainer(IOptionDescription option, IKopFileCache kopFileCache, string versionAppendix, IOptionDescription installedOption, InstallationAction installationAction, InstructionOperationType instructionOperationType, string optionInstallationPath, ControllerType controllerType, Version firmwareVersion, [NotNull] IKopConfigurationAccess kopConfigurationAccess)
    {
      // Both dependencies are checked before any state is assigned, so a failed construction
      // leaves no half-initialised container.
      if (kopConfigurationAccess == null)
      {
        throw new ArgumentNullException("kopConfigurationAccess");
      }

      if (kopFileCache == null)
      {
        throw new ArgumentNullException("kopFileCache");
      }

      this.InstallationAction = installationAction;
      this.InstructionOperationType = instructionOperationType;
      this.InstalledOption = installedOption;
      this.OptionPackageInstallationPath = optionInstallationPath;
      this.Option = option;
      this.VersionAppendix = versionAppendix;
      this.Name = option.Identifier;
      this.DisplayName = option.DisplayName;
      this.firmwareVersion = firmwareVersion;
      this.kopConfigurationAccess = kopConfigurationAccess;
      this.controllerType = controllerType;
      this.kopFileCache = kopFileCache;
    }

    /// <summary>
    /// Gets the option to configure.
    /// </summary>
    public IOptionDescription Option { get; private set; }

    /// <summary>
    /// Gets the already installed option.
    /// </summary>
    public IOptionDescription InstalledOption { get; private set; }

    /// <summary>
    /// Gets the installation action.
    /// </summary>
    public InstallationAction InstallationAction { get; private set; }

    /// <summary>
    /// Gets the option action.
    /// </summary>
    public InstructionOperationType InstructionOperationType { get; private set; }

    /// <summary>
    /// Gets path of option installation.
    /// </summary>
    /// <value> The option installation path. </value>
    public string OptionPackageInstallationPath { get; private set; }

    /// <summary>
    /// Gets the depth of dependency of installed option compared to option that are going to Install.
    /// </summary>
    /// <value> The option dependency depth. </value>
    public int OptionDependencyLevel { get; private set; }

    /// <summary>
    /// Gets version appendix string e.g. .Beta or .RC
    /// </summary>
    /// <value> The version appendix string. </value>
    public string VersionAppendix { get; private set; }

    /// <summary>
    /// Gets kop configuration container
    /// </summary>
    public KopConfigurationContainer KopConfigurationContainer
    {
      get
      {
        // Only a non-null result is cached. If Load returns null, the next access calls Load again
        // instead of remembering the failure.
        if (this.kopConfigurationContainer != null)
        {
          return this.kopConfigurationContainer;
        }

        // The package is loaded against the current option package schema version, not a version
        // taken from the package itself.
        this.kopConfigurationContainer = this.kopConfigurationAccess.Load(this.kopFileCache.KopFilePath, BelneVel.DeploymentPackage.OptionPackage.Dependencies.Constants.ActualOptionPackageSchemaVersion.ToString(), false);

        return this.kopConfigurationContainer;
      }
    }

    /// <summary>
    /// Gets user files configurations.
    /// </summary>
    /// <value> User files configurations or null if the configuration could not be loaded. </value>
    public IList<UserFilesConfiguration> UserFilesConfigurations
    {
      get
      {
        // A null container means the configuration could not be loaded. Each check can trigger
        // another load attempt.
        if (this.KopConfigurationContainer == null)
        {
          return null;
        }

        return this.KopConfigurationContainer.UserFilesConfigurations;
      }
    }

    /// <summary>
    /// Gets external tool meta data
    /// </summary>
    public IList<ExternalToolMetaData> ExternalTools
    {
      get
      {
        if (this.KopConfigurationContainer == null)
        {
          return null;
        }

        return this.KopConfigurationContainer.ExternalTools;
      }
    }

    /// <summary>
    /// Gets the name of the option.
    /// </summary>
    /// <value> The name of the option. </value>
    public string OptionName
    {
      get
      {
        return this.Option.Identifier;
      }
    }

    /// <summary>
    /// Gets the option version.
    /// </summary>
    public Version OptionVersion
    {
      get
      {
        // The option's MinVersion is used as the version of this package.
        return this.Option.MinVersion;
      }
    }

    /// <summary>
    /// Gets the COM registry configuration.
    /// </summary>
    /// <value> The COM registry configuration or null is it could not load it. </value>
    public COMRegistryConfiguration ComRegistryConfiguration
    {
      get
      {
        if (this.KopConfigurationContainer == null)
        {
          return null;
        }

        return this.KopConfigurationContainer.ComRegistryConfiguration;
      }
    }

    /// <summary>
    ///   Checks the compatibility of the given KOP file with a device.
    /// </summary>
    /// <param name="deviceInfo"> The device information. </param>
    public override void CheckCompatibility(FullDeviceInfo deviceInfo)
    {
      this.CheckCompatibility(deviceInfo, false);
    }

    /// <summary>
    ///   Checks the compatibility of the given KOP file with a device.
    /// </summary>
    /// <param name="deviceInfo"> The device information. </param>
    /// <param name="factorySetup"> Indicates whether the told setup is a factory setup. </param>
    public override void CheckCompatibility(FullDeviceInfo deviceInfo, bool factorySetup)
    {
    }

    public string GetExecutionDirectory(ExternalToolMetaData externalTool)
    {
      return this.kopFileCache.GetExecutionDirectory(externalTool);
    }

    /// <summary>
    ///   Gets the file at the specified path.
    /// </summary>
    /// <param name="index"> The index of the file. </param>
    /// <param name="rootPath"> The path where the file is installed. </param>
    public override System.IO.FileInfo GetFile(int index, string rootPath)
    {
      // ElementAtOrDefault yields null for a negative or out-of-range index, and that case becomes
      // an installer exception carrying the index.
      var fileElementInfo = this.kopFileCache.GetFileElements().ElementAtOrDefault(index);
      if (fileElementInfo != null)
      {
        return new System.IO.FileInfo(fileElementInfo.SourceFilePath);
      }

      throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.PackageInfoWithIndexNotFound, index.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    ///   Gets a list of package file information objects that are part of the plugin.
    /// </summary>
    /// <param name="withSolution">if set to <c>true</c> [with solution].</param>
    public override IEnumerable<PackageElementInfo> GetFileList(bool withSolution)
    {
      // Only elements that are PackageElementInfo instances are returned. Elements of other types
      // are skipped silently.
      return this.kopFileCache.GetFileElements().OfType<PackageElementInfo>();
    }

    /// <summary>
    /// Retrieves KOP files of a certain type.
    /// </summary>
    /// <param name="kopFileType">
    /// Type of KOP file.
    /// </param>
    /// <returns>
    /// List of file information.
    /// </returns>
    public IEnumerable<FileElementInfo> GetFiles(KopFileType kopFileType)
    {
      switch (kopFileType)
      {
        // Folder-based categories return every file under their folder without an extension
        // filter.
        case KopFileType.SmartHmiPlugin:
        case KopFileType.KxrFiles:
        case KopFileType.UserTechFiles:
        case KopFileType.UserFiles:
        case KopFileType.TraceFiles:
        case KopFileType.HelpFiles:
          return this.kopFileCache.GetFilesContainingInFolder(ConvertKopFileTypeIntoOptionPackageFolderName(kopFileType));

        // CpcCertificates and PolcertCertificates map to the same "CPC Certificates" folder, so
        // only the extension tells them apart.
        case KopFileType.CpcCertificates:
          return this.GetFilesOfKopFileTypeByExtension(kopFileType, "*.appcert");

        case KopFileType.PolcertCertificates:
          return this.GetFilesOfKopFileTypeByExtension(kopFileType, "*.polcert");

        // Registry files are split by the "Install" or "Uninstall" directory below the Registry
        // folder.
        case KopFileType.RegistryInstallation:
        case KopFileType.RegistryUninstallation:
          return this.GetRegistryFiles(kopFileType == KopFileType.RegistryInstallation ? "Install" : "Uninstall");

        case KopFileType.OFiles:
          return this.GetFilesOfKopFileTypeByExtension(kopFileType, "*.o");

        case KopFileType.KopFile:
          return this.kopFileCache.GetKopFiles();

        case KopFileType.ExternalTools:
          return this.GetFilesOfKopFileTypeByExtension(kopFileType, "*.msi");

        case KopFileType.DocumentationFiles:
        case KopFileType.LicenseFiles:
          return this.kopFileCache.GetFilesContainingInFolder(ConvertKopFileTypeIntoOptionPackageFolderName(kopFileType));

        default:
          // Enum values without a case here throw instead of returning an empty list.
          throw new InvalidEnumArgumentException("kopFileType", (int)kopFileType, typeof(KopFileType));
      }
    }

    /// <summary>
    /// Retrieves KOP files of a certain type filtered by the 
    /// regular expressions parameter.
    /// </summary>
    /// <param name="kopFileType">Type of KOP file.</param>
    /// <param name="regularExpressions">The regular expressions to filter the file type.</param>
    /// <returns>List of file information.</returns>
    public IEnumerable<FileElementInfo> GetFiles(KopFileType kopFileType, params Regex[] regularExpressions)
    {
      return this.GetFiles(kopFileType).Where(file => file.IsFileMatchingAnyExtension(regularExpressions));
    }

    /// <summary>
    /// Checks if a file of certain type exists.
    /// </summary>
    /// <param name="kopFileType">Type of KOP file.</param>
    /// <param name="regularExpressions">The regular expressions to filter the file type.</param>
    /// <returns>A value indicating whethers a file of a given type is present .</returns>
    public bool HasFiles(KopFileType kopFileType, params Regex[] regularExpressions)
    {
      // Uses the same filter as the regex overload of GetFiles but stops at the first match.
      return this.GetFiles(kopFileType).Any(file => file.IsFileMatchingAnyExtension(regularExpressions));
    }

    /// <summary>
    ///   Updates the level of optional dependency of installed option on newly uploaded option.
    /// </summary>
    /// <param name="optionsAgainstWhichApplyDependency"> The installed options. </param>
    /// <param name="deviceController"> The device controller. </param>
    public void ApplyDependencyLevel(IEnumerable<IOptionDescription> optionsAgainstWhichApplyDependency, IDeviceController deviceController)
    {
      this.OptionDependencyLevel = this.Option.GetDependencyLevel(optionsAgainstWhichApplyDependency, deviceController);
    }

    /// <summary>
    /// Gets all templates.
    /// </summary>
    /// <returns>The templates to install.</returns>
    public IEnumerable<TemplateInstallationMetadata> GetTemplates()
    {
      // A missing container or a missing template list yields an empty sequence.
      if (this.KopConfigurationContainer != null)
      {
        if (this.KopConfigurationContainer.Templates == null)
        {
          yield break;
        }

        // Only templates with a version node take part in the platform match. Templates without
        // one are treated as general templates.
        var nodes = this.KopConfigurationContainer.Templates.Select(template => template.VersionNode).Where(node => !string.IsNullOrEmpty(node)).ToList();

        var versionedFolder = PlatformDependencyFilter.BestMatchPlatformNodeName(nodes, this.controllerType, this.firmwareVersion);
        var versionedTemplates = this.KopConfigurationContainer.Templates.Where(x => string.Equals(x.VersionNode, versionedFolder)).ToList();
        var generalTemplates = this.KopConfigurationContainer.Templates.Where(x => string.IsNullOrEmpty(x.VersionNode)).ToList();
        // A versioned template replaces a general template of the same name. For example,
        // versioned {A, B} plus general {B, C} gives A, B (versioned) and C.
        var exclusiveGeneralTemplates = versionedTemplates.Union(generalTemplates.Where(x => versionedTemplates.All(v => v.Name != x.Name))).ToList();

        foreach (var template in exclusiveGeneralTemplates)
        {
          // The folder is Templates\<node>\<name> for versioned templates and Templates\<name> for
          // general ones.
          var templateFolderPath = string.Empty;
          if (!string.IsNullOrEmpty(template.VersionNode))
          {
            templateFolderPath = System.IO.Path.Combine("Templates", System.IO.Path.Combine(template.VersionNode, template.Name));
          }
          else if (string.IsNullOrEmpty(template.VersionNode))
          {
            templateFolderPath = System.IO.Path.Combine("Templates", template.Name);
          }

          // Keeps files whose relative path contains the folder path followed by a separator anywhere, ignoring case.
          var filteredFileList = this.kopFileCache.GetFileElements().Where(file => this.kopFileCache.GetRelativeSourcePath(file).IndexOf(templateFolderPath + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

          var templateInstallationMetadata = new TemplateInstallationMetadata(template);
          if (filteredFileList.Any())
          {
            templateInstallationMetadata.TemplatesFiles.AddRange(filteredFileList);
            // FileKey is the first matched file's name without its extension. It is left unset
            // when no files match.
            templateInstallationMetadata.FileKey = System.IO.Path.GetFileNameWithoutExtension(filteredFileList.First().SourceFilePath);
          }

          // The template is still returned when no files matched, with an empty file list.
          yield return templateInstallationMetadata;
        }
      }
    }

    public string GetRelativeSourcePath(FileElementInfo file)
    {
      return this.kopFileCache.GetRelativeSourcePath(file);
    }

    /// <summary>
    /// Checks whether Container is complete or not.
    /// </summary>
    public override bool IsComplete()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Validates the plugin on the specified project.
    /// </summary>
    public override bool ValidateContainer(ProjectInfo projectInfo)
    {
      return true;
    }

    public OptionData GetMetadata()
    {
      // The kop file is read as a zip archive. A null result means the metadata.xml entry is
      // absent.
      var serializedMetadata = ZipExtended.ReadZipEntryAsString(this.kopFileCache.KopFilePath, "metadata.xml");
      if (serializedMetadata == null)
      {
        throw new InvalidOperationException("Metadata.xml does not exist in kop file");
      }

      // A null result from deserialization is treated as corrupt metadata, not as an empty option.
      var metadata = DataContractSerializerHelper.DeserializeFromString<OptionData>(serializedMetadata);
      if (metadata == null)
      {
        throw new InvalidOperationException("Metadata.xml of kop file is corrupt");
      }

      return metadata;
    }

    /// <summary>
    ///   Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"> <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources. </param>
    protected override void Dispose(bool disposing)
    {
      // The cache is a managed object, so it is released and logged only on explicit disposal,
      // never from the finalizer.
      if (disposing)
      {
        PackageInstallationLogger.WriteInfo("Dispose KopFileContainer {0} (V{1}).", 3, this.Option.Identifier, this.Option.MinVersion);

        if (this.kopFileCache != null)
        {
          this.kopFileCache.Dispose();
        }
      }
    }

    /// <summary>
    /// Maps a category to its folder inside the package. KopFile and the registry categories have
    /// no folder here and throw, so GetFiles must handle them before calling this.
    /// </summary>
    private static string ConvertKopFileTypeIntoOptionPackageFolderName(KopFileType kopFileType)
    {
      switch (kopFileType)
      {
        case KopFileType.SmartHmiPlugin:
          return "SmartHMI";

        case KopFileType.KxrFiles:
          return "Kxr";

        case KopFileType.UserFiles:
          return "UserFiles";

        case KopFileType.UserTechFiles:
          return "UserTech";

        case KopFileType.OFiles:
          return "Drivers";

        case KopFileType.TraceFiles:
          return "Trace";

        case KopFileType.HelpFiles:
          return "Help";

        case KopFileType.CpcCertificates:
        case KopFileType.PolcertCertificates:
          return "CPC Certificates";

        case KopFileType.ExternalTools:
          return "ExternalTools";

        // Documentation and license folders sit one level down, under KrcSetup.
        case KopFileType.DocumentationFiles:
          return System.IO.Path.Combine("KrcSetup", "DOC");

        case KopFileType.LicenseFiles:
          return System.IO.Path.Combine("KrcSetup", "LICENSE");

        default:
          throw new InvalidEnumArgumentException("kopFileType", (int)kopFileType, typeof(KopFileType));
      }
    }

    private IEnumerable<FileElementInfo> GetFilesOfKopFileTypeByExtension(KopFileType kopFileType, string extension)
    {
      // The wildcard extension filter applies only within the category's folder.
      return this.kopFileCache.GetFilesContainingInFolder(ConvertKopFileTypeIntoOptionPackageFolderName(kopFileType)).Where(file => file.IsFileMatchingAnyExtension(new Wildcard(extension)));
    }

    private IEnumerable<FileElementInfo> GetRegistryFiles(string pathFilter)
    {
      var files = this.kopFileCache.GetFilesContainingInFolderByRelativePath("Registry");
      return files.FilterFilesByDirectoryPath(pathFilter).Values;
    }
  }
}
