using System;
using System.IO;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.IO;
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Common.OptionPackage.Updater
{
    /// <summary>
    /// Class with utilities for catalogs.
    /// </summary>
    internal static class CatalogUpdater
    {
        /// <summary>
        /// Save changes to Option Package (KOP) catalog.
        /// </summary>
        /// <param name="optionPackage">The option package after updating.</param>
        /// <param name="objectStore">Object stored to be updated.</param>
        /// <param name="kopCatalogPath">The catalog path to which the KOP is to be saved.</param>
        internal static void SaveCatalog(IOptionPackage optionPackage, IObjectStore objectStore, string kopCatalogPath)
        {
            // This runs first so that identifier, name and minimum version are set on the
            // description before the commands below write the remaining parts into it.
            UpdateOptionDescription(optionPackage.MetaData, optionPackage.OptionDescription);
            SaveFileManipulations(optionPackage.FileManipulationContainers, optionPackage.OptionDescription, objectStore);
            SaveFileUpdateActions(optionPackage.FileUpdateActionContainers, optionPackage.OptionDescription, objectStore);
            SavePlatformDependencies(optionPackage.PlatformDependencies, optionPackage.OptionDescription, objectStore);
            SaveEitherOptionDependencies(optionPackage.EitherOptionDependencies, optionPackage.OptionDescription, objectStore);
            SaveFileDeletes(optionPackage.OptionDescription, optionPackage.FilePathDeleteContainers, objectStore);

            // Save changes from old and new content of the objectStore
            objectStore.Solution.WorkingCatalog.DisplayName = optionPackage.MetaData.DisplayName;
            // The catalog file name in the connection string is swapped for the package name plus
            // the configured extension. For example, "C:\Work\Old.cat" with name "New" and
            // extension ".cat" becomes "C:\Work\New.cat".
            var newConnectionString = objectStore.Solution.ConnectionString.Replace(Path.GetFileName(objectStore.Solution.ConnectionString), optionPackage.MetaData.Name + objectStore.Configuration.CatalogExtension);

            // remove old created kop files
            FileExtended.DeleteIfExisting(kopCatalogPath);

            // create new catalog files
            objectStore.Solution.SaveAs(newConnectionString);
            // Deploy runs after SaveAs, so the deployed output comes from the renamed solution.
            // The previous file at this path was already deleted above.
            objectStore.Solution.Deploy(kopCatalogPath);
        }

        /// <summary>
        /// Save changes to Either Option Dependency.
        /// </summary>
        /// <param name="eitherOptionDependencies">The new list of either option dependencies.</param>
        /// <param name="optionDescription">The option description that will be partly updated.</param>
        /// <param name="objectStore">Object stored to be updated.</param>
        private static void SaveEitherOptionDependencies(IEnumerable<EitherOptionDependency> eitherOptionDependencies, IOptionDescription optionDescription, IObjectStore objectStore)
        {
            // Each Save helper hands its list to one object store command that writes it into the
            // option description.
            new SetEitherOptionDependencyToOptionCommand(objectStore).Execute(eitherOptionDependencies, optionDescription);
        }

        /// <summary>
        /// Save changes to File Path Deletes.
        /// </summary>
        /// <param name="optionDescription">The option description that will be partly updated.</param>
        /// <param name="filePathDeletes">The new list of file path deletes.</param>
        /// <param name="objectStore">Object stored to be updated.</param>
        private static void SaveFileDeletes(IOptionDescription optionDescription, IList<DependencyFileInfoContainer<string>> filePathDeletes, IObjectStore objectStore)
        {
            new SaveFileDeleteToOptionCommand(objectStore).Execute(optionDescription, filePathDeletes);
        }

        /// <summary>
        /// Save changes to File Manipulations.
        /// </summary>
        /// <param name="fileManipulationContainers">The new list of file manipulation containers.</param>
        /// <param name="optionDescription">The option description that will be partly updated.</param>
        /// <param name="objectStore">Object stored to be updated.</param>
        private static void SaveFileManipulations(IList<DependencyFileInfoContainer<FileManipulation>> fileManipulationContainers, IOptionDescription optionDescription, IObjectStore objectStore)
        {
            new SetFileManipulationToOptionCommand(objectStore).Execute(fileManipulationContainers, optionDescription);
        }

        /// <summary>
        /// Save changes to File Update Actions.
        /// </summary>
        /// <param name="fileUpdateActionContainers">The new list of file update action containers.</param>
        /// <param name="optionDescription">The option description that will be partly updated.</param>
        /// <param name="objectStore">Object stored to be updated.</param>
        private static void SaveFileUpdateActions(IList<DependencyFileInfoContainer<FileUpdateAction>> fileUpdateActionContainers, IOptionDescription optionDescription, IObjectStore objectStore)
        {
            new SetFileUpdateActionToOptionCommand(objectStore).Execute(fileUpdateActionContainers, optionDescription);
        }

        /// <summary>
        /// Save changes to Platform Dependency.
        /// </summary>
        /// <param name="platformDependencies">The new list of platform dependencies.</param>
        /// <param name="optionDescription">The option description that will be partly updated.</param>
        /// <param name="objectStore">Object stored to be updated.</param>
        private static void SavePlatformDependencies(IEnumerable<PlatformDependency> platformDependencies, IOptionDescription optionDescription, IObjectStore objectStore)
        {
            new SetPlatformDependencyToOptionCommand(objectStore).Execute(platformDependencies, optionDescription);
        }

        /// <summary>
        /// Update option description.
        /// </summary>
        /// <param name="optionData">The option data used in the Option Package.</param>
        /// <param name="optionDescription">The option description that will be partly updated.</param>
        private static void UpdateOptionDescription(OptionData optionData, IOptionDescription optionDescription)
        {
            // The identifier is taken from Name, not DisplayName; the display name only becomes
            // the default name.
            optionDescription.Identifier = optionData.Name;
            optionDescription.SetDefaultName(optionData.DisplayName);
            // The package version becomes the option's minimum version.
            optionDescription.MinVersion = optionData.Version.ToSystemVersion();
        }
    }
}
