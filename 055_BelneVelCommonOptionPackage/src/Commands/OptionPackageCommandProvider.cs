/*
 * Acts as a factory that maps a requested command interface to a new concrete command instance.
 * GetCommand<T> compares typeof(T) against each supported interface in turn and constructs the
 * matching command, passing the shared object store where the command needs one. Some commands
 * depend on parentObject: they are built only when it has the expected type, and otherwise the
 * method falls through the remaining checks and returns null. Each matching call creates a new
 * instance, so command state set by one caller is not shared with another.
 */
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands
{
    /// <summary>
    /// Provides a factory for all package commands
    /// </summary>
    public class OptionPackageCommandProvider : IOptionPackageCommandProvider
    {
        /// <summary>
        /// Shared with every command that takes an IObjectStore, and used to look up services for
        /// the file-to-catalog command.
        /// </summary>
        private readonly IObjectStore objectStore;

        public OptionPackageCommandProvider(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        /// <summary>
        /// Returns null when T is not one of the listed interfaces; most branches ignore
        /// parentObject.
        /// </summary>
        public T GetCommand<T>( object parentObject )
            where T : class
        {
            if (typeof(IAddExistingDirectoryCommand) == typeof(T))
            {
                return new AddExistingDirectoryCommand(this.objectStore) as T;
            }

            if (typeof(IMoveRoboterFilesToCatalogCommand) == typeof(T))
            {
                // parentObject is turned into text with string.Format, so a null parent becomes an
                // empty string rather than an exception.
                return new MoveRoboterFilesToCatalogCommand(this.objectStore, string.Format("{0}", parentObject)) as T;
            }

            if (typeof(IMoveModulesXmlToCatalogCommand) == typeof(T))
            {
                return new MoveModulesXmlToCatalogCommand(this.objectStore, string.Format("{0}", parentObject)) as T;
            }

            // parentobject == option package

            if (typeof(INewOptionPackageDirectoryCommand) == typeof(T))
            {
                // A parent that is not an IOptionPackageDirectory skips this branch, and since no
                // later check matches this T, the call ends with null.
                var optionPackageDirectory = parentObject as IOptionPackageDirectory;
                if (optionPackageDirectory != null)
                {
                    return new NewDirectoryToOptionPackageCommand(optionPackageDirectory) as T;
                }
            }

            // parentobject == archiveFolder
            if (typeof(INewArchiveFolderCommand) == typeof(T))
            {
                var archiveFolder = parentObject as IArchiveFolder;
                if ((archiveFolder) != null)
                {
                    // An archive folder parent is used directly as the place for the new
                    // subfolder.
                    return new NewDirectoryToCatalogCommand(objectStore, archiveFolder) as T;
                }

                // When the parent is an option description, the folder used is the external files
                // repository that ExternalFilesUtilities finds for it in the object store.
                var optionDescription = parentObject as IOptionDescription;
                if (optionDescription != null)
                {
                    IArchiveFolder archiveFolderToUse = ExternalFilesUtilities.GetExternalFilesRepository(this.objectStore, optionDescription);
                    return new NewDirectoryToCatalogCommand(objectStore, archiveFolderToUse) as T;
                }
            }

            if (typeof(T) == typeof(IAddFileToCatalogCommand))
            {
                // This command receives its dependencies as services looked up in the object store
                // instead of the store itself.
                var accessRightManager = this.objectStore.GetService<IAccessRightsManager>();
                return new AddFileToCatalogCommand(this.objectStore.GetService<IOptionPackageStore>(), accessRightManager) as T;
            }

            if (typeof(T) == typeof(IRemoveFileFromCatalogCommand))
            {
                var archiveFileContainer = parentObject as IArchiveFile;

                // Without an IArchiveFile parent no command can be built, so default(T) is
                // returned, which is null under the class constraint.
                if (archiveFileContainer == null)
                {
                    return default(T);
                }

                if (typeof(T) == typeof(IRemoveFileFromCatalogCommand))
                {
                    // Only FileToRemove is set, from the archive file's FullName; the caller must
                    // still set OptionDescription, or DoExecute throws.
                    return new RemoveFileFromCatalogCommand(objectStore, archiveFileContainer.FullName) as T;
                }
            }

            if (typeof(T) == typeof(IAddActiveDeviceToCatalogCommand))
            {
                return new AddActiveDeviceToCatalogCommand(this.objectStore) as T;
            }

            if (typeof(T) == typeof(IAddDependencyCommand))
            {
                // The dependency creator is obtained recursively from this provider with a null
                // parent, which the ICreateDependencyCommand branch ignores.
                return new AddDependencyCommand(this.objectStore, this.GetCommand<ICreateDependencyCommand>(null)) as T;
            }

            if (typeof (T) == typeof (IAddFileManipulationCommand))
            {
                // Commands built in this style take no constructor arguments and ignore
                // parentObject.
                return new AddFileManipulationCommand() as T;
            }

            if (typeof (T) == typeof (IAddFileManipulationActionCommand))
            {
                return new AddFileManipulationActionCommand() as T;
            }

            if (typeof (T) == typeof (IAddAdditionalFileToFileManipulationActionCommand))
            {
                return new AddAddionalFileToFileManipulationActionCommand() as T;
            }

            if (typeof (T) == typeof (IAddRepositoryFileCommand))
            {
                return new AddRepositoryFileCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IAddNewTemplateCommand))
            {
                var optionPackageDirectory = parentObject as IOptionPackageDirectory;
                if (optionPackageDirectory != null)
                {
                    // Template and version-folder commands are bound to the option package
                    // directory passed as parent.
                    return new AddNewTemplateCommand(optionPackageDirectory) as T;
                }
            }

            if (typeof (T) == typeof (IAddNewVersionFolderNodeCommand))
            {
                var optionPackageDirectory = parentObject as IOptionPackageDirectory;
                if (optionPackageDirectory != null)
                {
                    return new AddNewVersionFolderNodeCommand(optionPackageDirectory) as T;
                }
            }

            if (typeof (T) == typeof (IAddPlatformDependencyCommand))
            {
                return new AddPlatformDependencyCommand() as T;
            }

            if (typeof (T) == typeof (IAddDependencyToPlatformDependencyCommand))
            {
                return new AddDependencyToPlatformDependencyCommand() as T;
            }

            if (typeof (T) == typeof (IAddDependencyVersionCommand))
            {
                return new AddDependencyVersionCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (ICreateDependencyCommand))
            {
                return new CreateDependencyCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IClearAllDependenciesCommand))
            {
                return new ClearAllDependenciesCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IClearPlatformDependenciesCommand))
            {
                return new ClearPlatformDependenciesCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IRemoveDependencyCommand))
            {
                return new RemoveDependencyCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IRemoveDependencyFromPlatformDependency))
            {
                return new RemoveDependencyFromPlatformDependency() as T;
            }


            if (typeof (T) == typeof (IRemovePlatformDependencyCommand))
            {
                return new RemovePlatformDependencyCommand() as T;
            }

            if (typeof(T) == typeof(IRemoveDependencyVersionCommand))
            {
                return new RemoveDependencyVersionCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IAddEitherOptionDependencyCommand))
            {
                return new AddEitherOptionDependencyCommand() as T;
            }

            if (typeof (T) == typeof (IAddNewOptionDescriptionVersionNodeCommand))
            {
                var optionDescription = parentObject as IOptionDescription;
                if (optionDescription != null)
                {
                    // Needs an IOptionDescription parent; any other parent leads to null.
                    return new AddNewOptionDescriptionVersionNodeCommand(optionDescription) as T;
                }
            }

            if (typeof (T) == typeof (IAddFileUpdateActionCommand))
            {
                return new AddFileUpdateActionCommand() as T;
            }

            if (typeof (T) == typeof (ISetDigitalInputsOutputsNumberToActiveDeviceCommand))
            {
                // Active-device commands such as this one and the bus-structure command receive
                // the object store.
                return new SetDigitalInputsOutputsNumberToActiveDeviceCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IAddPlcOptionCommand))
            {
                return new AddPlcOptionCommand() as T;
            }

            if (typeof (T) == typeof (IRemovePlcOptionCommand))
            {
                return new RemovePlcOptionCommand() as T;
            }

            if (typeof (T) == typeof (IAddExternalToolCommand))
            {
                return new AddExternalToolCommand() as T;
            }

            if (typeof (T) == typeof (IAddExternalToolExecutionCommand))
            {
                return new AddExternalToolExecutionCommand() as T;
            }

            if (typeof(T) == typeof(ISetFilePropertyToExternalFileCommand))
            {
                return new SetFilePropertyToExternalFileCommand(this.objectStore) as T;
            }

            if (typeof (T) == typeof (IAddBusstructureToActiveDeviceCommand))
            {
                return new AddBusstructureToActiveDeviceCommand(this.objectStore) as T;
            }

            // Reached for unsupported interfaces and for parent-dependent commands whose parent
            // had the wrong type.
            return null;
        }
    }
}
