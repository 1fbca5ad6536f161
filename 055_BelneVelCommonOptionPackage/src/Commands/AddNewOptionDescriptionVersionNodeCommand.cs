/*
 * Creates a version folder for an option description and fills it with a fixed skeleton of
 * subfolders. Execute gets an INewArchiveFolderCommand for the option description from an
 * OptionPackageCommandProvider and runs it with the prefixed name. It then builds
 * Config/User/Common and KRC/R1/TP beneath the new folder and returns that folder.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;

    public class AddNewOptionDescriptionVersionNodeCommand : IAddNewOptionDescriptionVersionNodeCommand
    {
        private readonly IOptionDescription optionDescription;

        public AddNewOptionDescriptionVersionNodeCommand(IOptionDescription optionDescription)
        {
            this.optionDescription = optionDescription;
        }

        public bool CanExecute()
        {
            return true;
        }

        public IArchiveFolder Execute(IObjectStore objectStore, string directoryName, IOptionPackageStore optionPackageStore)
        {
            // The tilde prefix turns a name such as "2.0" into "~2.0".
            var nameOfNewDirectory = string.Format("~{0}", directoryName);

            IArchiveFolder optionDescriptionVersionArchiveFolder =
                new OptionPackageCommandProvider(objectStore)
                    .GetCommand<INewArchiveFolderCommand>(optionDescription).Execute(optionPackageStore, nameOfNewDirectory);

            return CreateArchiveFolderStructure(optionDescriptionVersionArchiveFolder);
        }

        private IArchiveFolder CreateArchiveFolderStructure(IArchiveFolder mainArchiveFolder)
        {
            // Each CreateFolder call returns the new child, so this chain builds the three-level
            // path Config/User/Common in one statement.
            mainArchiveFolder.CreateFolder("Config").CreateFolder("User").CreateFolder("Common");
            var krcFolder = mainArchiveFolder.CreateFolder("KRC");
            krcFolder.CreateFolder("R1").CreateFolder("TP");
            return mainArchiveFolder;
        }
    }
}
