namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using Syritia.Archive;
    using Syritia.ObjectStore.DomainObjects;
    using CoreUtil.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using AtomsServices;
    using AtomsServices.AccessRights;
    using AtomsServices.Commands;
    using Contracts;
    using OptionPackage.Contracts;
    using CoreUtil.ExtensionMethods;
    using DeploymentPackage;

    /// <summary>
    ///   Adds the XML, that contains the description for the driver.
    /// </summary>
    /// <remarks>
    ///   The XML files have to be located in the given folder below the KRC folder of the setup.
    ///   <para>
    ///     The default KRC folder of Workvisual is "Config\User\Common", so we need to move the XML file to this place,
    ///     otherwise its not working in Workvisual.
    ///   </para>
    /// </remarks>
    public class MoveModulesXmlToCatalogCommand : CommandBase, IMoveModulesXmlToCatalogCommand
    {
        private readonly string folderName;

        private IOptionPackageStore optionPackageStore;

        private IAccessRightsManager accessRightsManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveModulesXmlToCatalogCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="folderName">Name of the folder, in the setup in which the files are located.</param>
        public MoveModulesXmlToCatalogCommand(IObjectStore objectStore, string folderName)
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
                return "MoveDriversXmlToCatalogCommand";
            }
        }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        public void Execute(IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager)
        {
            this.optionPackageStore = optionPackageStore;
            this.accessRightsManager = accessRightsManager;
            this.Execute();
        }

        /// <summary>
        /// Performs the actual business logic.
        /// </summary>
        protected override void DoExecute()
        {
            // Looks only in the given folder under the setup's KRC folder; if that folder is
            // missing, nothing is moved.
            var modulesXmlFolderPath = Path.Combine(Constants.RelativeKrcFolderPath, this.folderName);
            if (!this.optionPackageStore.Current.KrcSetupDirectory.RelativeFolderPathExists(modulesXmlFolderPath))
            {
                return;
            }

            // The list is built with ToList before the loop, because the loop deletes files from
            // the folder it came from.
            List<IOptionPackageFile> modulesXmlFiles = this.optionPackageStore.Current.KrcSetupDirectory
                                                           .GetFolderByRelativePath(modulesXmlFolderPath).Files.Where(
                                                               file =>
                                                               new Regex(
                                                                    RegularExpressions.IsModuleXmlFileName,
                                                                    RegexOptions.IgnoreCase).IsMatch(file.Name))
                                                           .ToList();

            // Get the external files repository of the Workvisual catalog
            var externalFilesFolders =
                ExternalFilesUtilities.GetExternalFilesRepository(
                        this.ObjectStore,
                        this.optionPackageStore.Current.OptionDescription);

            // Creates Config\User\Common ahead of time, since every module XML file goes to that
            // folder.
            this.CheckFolderExist(
                externalFilesFolders,
                new List<string>
                {
                    "Config",
                    "User",
                    "Common"
                });

            // One command instance is reused; each Execute call resets its file, folder and
            // rights.
            AddFileToCatalogCommand command = new AddFileToCatalogCommand(this.optionPackageStore, this.accessRightsManager);
            //// Add All files found in the folder
            foreach (var optionPackageFile in modulesXmlFiles)
            {
                command.Execute(
                    new FileInfo(optionPackageFile.PathOnDisk),
                    "Config\\User\\Common");

                // The source is deleted only after its copy has been added; if adding fails, the
                // exception stops the loop and the remaining files stay in place.
                optionPackageFile.Delete();
            }

            this.optionPackageStore.StoreChanged();
        }

        private void CheckFolderExist(IArchiveFolder archiveFolder, List<string> list)
        {
            if (list.Count == 0)
            {
                return;
            }

            // Folder names are matched ignoring case, so an existing "config" is reused instead of
            // creating a second folder.
            IArchiveFolder newFolder = archiveFolder.Folders.FirstOrDefault(f => f.Name.Equals(list[0], StringComparison.InvariantCultureIgnoreCase));
            if (newFolder == null)
            {
                newFolder = archiveFolder.CreateFolder(list[0]);
            }

            this.CheckFolderExist(newFolder, list.Skip(1).ToList());
        }
    }
}
