/*
 * Validates an extension folder before it is accepted as installed. A missing or empty folder
 * returns Installed without any checks. Otherwise the new files' names are compared with those in
 * the folders the resolver knew as of its last Refresh. The resolver is then refreshed, and every
 * component type named in the folder's config files must load and instantiate as an IComponent in
 * the current AppDomain. Conflict errors escape with their own message, while any failure in the
 * later stage is logged and rewrapped as an internal-error ExtensionInstallerException, with the
 * specific error kept as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syritia.Components;
using Syritia.Internal;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore.ExtensionHandling
{
  internal static class ExtensionLoader
  {
    /// <summary>
    /// Pairs a component reference with the config file it came from, so error messages can name
    /// that file.
    /// </summary>
    private class ComponentReferenceConfigurationInfo
    {
      internal ComponentReferenceConfigurationInfo(ComponentReferenceConfiguration componentReferenceConfiguration,
                                                   FileInfo fileInfo)
      {
        ComponentReferenceConfiguration = componentReferenceConfiguration;
        FileInfo = fileInfo;
      }

      internal ComponentReferenceConfiguration ComponentReferenceConfiguration { get; private set; }
      internal FileInfo FileInfo { get; private set; }
    }

    internal static ExtensionOperationResult LoadExtension(string extensionFolder, AssemblyResolver assemblyResolver,
                                                           string configFileNamesPattern)
    {
      ExtensionOperationResult result = ExtensionOperationResult.None;

      DirectoryInfo fileDirectory = new DirectoryInfo(extensionFolder);
      if (!fileDirectory.Exists)
      {
        // A missing folder is treated as a success with nothing to check, not as an error.
        return ExtensionOperationResult.Installed;
      }

      // Get extension file
      if (!fileDirectory.GetFiles().Any())
      {
        return ExtensionOperationResult.Installed;
      }

      // Check for file conflicts
      CheckConflicts(fileDirectory, assemblyResolver.ExtensionFolders, configFileNamesPattern);

      try
      {
        // Assemblies may be installed after this. Therefore refresh the resolver before checking the component.
        assemblyResolver.Refresh();

        // Check installed components
        CheckExtensionFileComponentTypes(fileDirectory, configFileNamesPattern);

        // Extension is installed
        result |= ExtensionOperationResult.Installed;

        // Send restart required info
        result |= ExtensionOperationResult.NeedRestart;
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        throw new ExtensionInstallerException(Resources.ExtensionInstallerErrorInternalError, ex);
      }

      return result;
    }

    private static void CheckCanCreateInstanceInCurrentAppDomain(ComponentReferenceConfiguration referenceConfiguration,
                                                                 FileInfo fileInfo)
    {
      // The stored type name is resolved with Type.GetType, which returns null rather than
      // throwing when the type cannot be found, so that case is handled by the explicit check.
      Type type = Type.GetType(referenceConfiguration.Type);
      if (type == null)
      {
        throw new ExtensionInstallerException(
          string.Format(Resources.ExtensionInstallerErrorComponentCannotBeLoaded, referenceConfiguration.Type,
                        fileInfo.Name), null)
        {
          Arguments = new[] {referenceConfiguration.Type, fileInfo.Name},
          ResourceKey = () => Resources.ExtensionInstallerErrorComponentCannotBeLoaded
        };
      }

      // Needs an accessible parameterless constructor, and any exception from the constructor
      // propagates. The object is created only for this check and is not kept.
      object newObject = Activator.CreateInstance(type);
      if (!(newObject is IComponent))
      {
        throw new ExtensionInstallerException(
          string.Format(Resources.ExtensionInstallerErrorComponentNotIComponent, referenceConfiguration.Type,
                        fileInfo.Name), null)
        {
          Arguments = new[] {referenceConfiguration.Type, fileInfo.Name},
          ResourceKey = () => Resources.ExtensionInstallerErrorComponentNotIComponent
        };
      }
    }

    private static void CheckConflicts(DirectoryInfo directoryInfo, IEnumerable<string> extensionFolders,
                                       string configFileNamesPattern)
    {
      if (directoryInfo == null || !directoryInfo.Exists)
      {
        return;
      }

      // List all files of the extension folder
      List<string> thisDirectoryFileNames =
        directoryInfo.GetFiles("*.*", SearchOption.AllDirectories)
                     .Select(x => x.Name)
                     .ToList();

      foreach (DirectoryInfo installedDirectoryInfo in extensionFolders.Select(extensionFolder => new DirectoryInfo(extensionFolder)))
      {
        // Check for conflicts
        var conflictingFileNames =
          thisDirectoryFileNames
            .Intersect(installedDirectoryInfo.GetFiles("landalia*.*", SearchOption.AllDirectories)
                                             .Union(installedDirectoryInfo.GetFiles(configFileNamesPattern,
                                                                                    SearchOption.TopDirectoryOnly))
                                             .Select(x => x.Name),
                       StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (conflictingFileNames.Any())
        {
          // Conflict found
          DebugLogger.WriteError("General", "Following files are duplicate and conflicts: '" +
                                            string.Join("', '", conflictingFileNames) + "'");

          throw new ExtensionInstallerException(
            string.Format(Resources.ExtensionInstallerErrorConflictsWith, installedDirectoryInfo.Parent.Name), null)
          {
            Arguments = new[] {installedDirectoryInfo.Parent.Name},
            ResourceKey = () => Resources.ExtensionInstallerErrorConflictsWith
          };
        }
      }
    }

    private static void CheckExtensionFileComponentTypes(DirectoryInfo directoryToCheck, string configFileNamesPattern)
    {
      if (directoryToCheck == null)
      {
        throw new ArgumentNullException("directoryToCheck");
      }

      // Get all ComponentReferenceConfigurations
      var componentInfos = GetAllComponentReferencedConfigurations(directoryToCheck, configFileNamesPattern);

      // Check if components can be created in current AppDomain
      foreach (var componentInfo in componentInfos)
      {
        CheckCanCreateInstanceInCurrentAppDomain(componentInfo.ComponentReferenceConfiguration, componentInfo.FileInfo);
      }
    }

    /// <summary>
    /// Returns the ComponentReferenceConfiguration of all ComponentReferences which are inside any config files within ConfigDirectory.
    /// </summary>
    /// <param name="configDirectory">The config directory.</param>
    /// <returns>All ComponentReferenceConfigurations found inside the config files and their corresponding FileInfos.</returns>
    private static IEnumerable<ComponentReferenceConfigurationInfo> GetAllComponentReferencedConfigurations(
      DirectoryInfo configDirectory, string configFileNamesPattern)
    {
      // One handler instance is reused for every section of every file.
      ConfigurationSectionHandler configHandler = new ConfigurationSectionHandler();

      foreach (FileInfo fileInfo in configDirectory.GetFiles(configFileNamesPattern, SearchOption.AllDirectories))
      {
        // Get elements of EXE config file
        XElement root = XDocument.Load(fileInfo.FullName).Root;
        if (root == null)
        {
          throw new ExtensionInstallerException(
            string.Format(Resources.ExtensionInstallerErrorConfigFileNotValid, fileInfo.Name), null)
          {
            Arguments = new[] {fileInfo.Name},
            ResourceKey = () => Resources.ExtensionInstallerErrorConfigFileNotValid
          };
        }

        // Only direct children of the root with this element name are read, so a section nested
        // deeper is ignored.
        foreach (var complRefConfigurationsElement in root
          .Elements("Syritia.SyritiaComponentFramework.Components"))
        {
          if (complRefConfigurationsElement == null)
          {
            continue;
          }

          configHandler.ReadXml(complRefConfigurationsElement.CreateReader());
          ComponentReferenceConfiguration[] refConfigurations =
            configHandler.Elements.ToDataArray(typeof(ComponentReferenceConfiguration)) as
              ComponentReferenceConfiguration[];
          if (refConfigurations == null)
          {
            continue;
          }

          foreach (ComponentReferenceConfiguration referenceConfiguration in refConfigurations)
          {
            yield return new ComponentReferenceConfigurationInfo(referenceConfiguration, fileInfo);
          }
        }
      }
    }
  }
}
