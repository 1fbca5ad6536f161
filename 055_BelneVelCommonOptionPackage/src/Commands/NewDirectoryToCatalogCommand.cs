/*
 * Creates a subfolder in the archive folder given to the constructor and notifies the option
 * package store. Execute sets the store and then runs the inherited command. Its DoExecute picks
 * the folder name, creates the folder and raises StoreChanged, and the created folder is returned
 * from a field.
 */
#region

using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using System.Linq;

#endregion

namespace BelneVel.Common.OptionPackage.Commands
{
    public class NewDirectoryToCatalogCommand : CommandBase, INewArchiveFolderCommand
    {
        private readonly IArchiveFolder archiveFolder;
        private string dirName;
        private IArchiveFolder createdFolder;

        // Important - component parameters type must be IObjectStore
        public NewDirectoryToCatalogCommand(IObjectStore objectStore, IArchiveFolder archiveFolder)
            : base(objectStore)
        {
            this.archiveFolder = archiveFolder;
        }
        public IOptionPackageStore OptionPackageStore { get; private set; }

        public override string CommandName
        {
            get
            {
                return "NewDirectoryToCatalogCommand";
            }
        }

        public IArchiveFolder Execute(IOptionPackageStore optionPackageStore)
        {
            OptionPackageStore = optionPackageStore;
            Execute();
            return createdFolder;
        }

        public IArchiveFolder Execute(IOptionPackageStore optionPackageStore, string directoryName)
        {
            OptionPackageStore = optionPackageStore;
            // Name comparison is exact and case-sensitive; an existing subfolder with this name
            // makes the method return null without creating anything or notifying the store.
            if (archiveFolder.Folders.Any(folder => folder.Name == directoryName))
            {
                return null;
            }
            dirName = directoryName;
            Execute();
            return createdFolder;
        }

        public bool CanExecute()
        {
            return true;
        }

        protected override void DoExecute()
        {
            // Without a name, the NewDirectory resource text is passed to GetUniqueName together
            // with the names of the existing subfolders.
            if (string.IsNullOrEmpty(dirName))
            {
                dirName = Resources.NewDirectory;

                //Collect the names of all existing folders
                var names = archiveFolder.Folders.Select(folder => folder.Name);

                //Find unique name and assign it
                dirName = names.GetUniqueName(dirName);
            }
            createdFolder = archiveFolder.CreateFolder(dirName);
            // Requires OptionPackageStore to be set, which both Execute overloads do before
            // running.
            OptionPackageStore.StoreChanged();
        }
    }
}
