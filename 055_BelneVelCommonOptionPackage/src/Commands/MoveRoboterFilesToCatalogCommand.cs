namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Atoms.Device;
    using Contracts;
    using OptionPackage.Contracts;
    using System.IO;
    using AtomsServices;
    using AtomsServices.AccessRights;
    using AtomsServices.Commands;

    /// <summary>
    /// Moves Roboter FilesToCatalog command
    /// </summary>
    public class MoveRoboterFilesToCatalogCommand : CommandBase, IMoveRoboterFilesToCatalogCommand
    {
        private readonly string folderName;

        private IOptionPackageStore optionPackageStore;

        private IAccessRightsManager accessRightsManager;

        private Syritia.Components.IProgress progress;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveRoboterFilesToCatalogCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="folderName">Name of the folder, in the setup in which the files are located.</param>
        public MoveRoboterFilesToCatalogCommand(IObjectStore objectStore, string folderName)
            : base(objectStore)
        {
            this.folderName = folderName;
        }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "MoveRoboterFilesToCatalogCommand";
            }
        }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        /// <param name="progress">The progress to report the progress of moved files to.</param>
        public void Execute(IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager, Syritia.Components.IProgress progress)
        {
            this.optionPackageStore = optionPackageStore;
            this.accessRightsManager = accessRightsManager;
            this.progress = progress;
            this.Execute();
        }

        /// <summary>
        /// Performs the actual business logic.
        /// </summary>
        protected override void DoExecute()
        {            
            // The folder is resolved under the setup's robot folder, not the KRC folder used by
            // the modules XML command.
            var fullFolderPath = Path.Combine(Constants.RelativeRoboterFolderPath, this.folderName);
            if (!this.optionPackageStore.Current.KrcSetupDirectory.RelativeFolderPathExists(fullFolderPath))
            {
                return;
            }

            var folder = this.optionPackageStore.Current.KrcSetupDirectory.GetFolderByRelativePath(fullFolderPath);

            // The option description comes from the catalog entry "Option"; if it is not an
            // IOptionDescription, null is passed on to the repository lookup.
            IOptionDescription optionDescription =
                this.optionPackageStore.Current.Catalog["Option"] as IOptionDescription;

            var externalFilesRepository =
                ExternalFilesUtilities.GetExternalFilesRepository(this.ObjectStore, optionDescription);
            // Returning here leaves the setup folder in place, so nothing is lost when no
            // repository exists.
            if (externalFilesRepository == null)
            {
                return;
            }

            var addExistingDirectoryCommand = new AddExistingDirectoryCommand(this.ObjectStore);
            addExistingDirectoryCommand.Execute(
                externalFilesRepository,
                this.optionPackageStore,
                this.accessRightsManager,
                this.progress,
                folder.PathOnDisk);

            // Deleted only after AddExistingDirectoryCommand has returned; an exception there
            // leaves the folder on disk.
            folder.Delete();
        }
    }
}
