namespace BelneVel.Common.OptionPackage.Commands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using JetBrains.Annotations;
    using Atoms;
    using Atoms.Device;
    using AtomsServices;
    using AtomsServices.AccessRights;
    using AtomsServices.Commands;
    using Contracts;
    using OptionPackage.Contracts;
    using CoreUtil.ExtensionMethods;
    using DeploymentPackage;
    using DeploymentPackage.OptionPackage.Dependencies;
    using AccessRights = AtomsServices.AccessRights.AccessRights;
    using Action = DeploymentPackage.Action;

    /// <summary>
    ///   Command to add a file to the Workvisual external file repository
    /// </summary>
    public sealed class AddFileToCatalogCommand : CommandBase, IAddFileToCatalogCommand
    {
        /// <summary>
        /// Name of the property created on every new external file; its value is
        /// DefaultValueForIgnoreFileHistoryOnUpdateForNewExternalFiles, so new files start with
        /// history not ignored.
        /// </summary>
        private const string IgnoreFileHistoryOnUpdatePropertyName = "IgnoreFileHistoryOnUpdate";

        private const bool DefaultValueForIgnoreFileHistoryOnUpdateForNewExternalFiles = false;

        private readonly IOptionPackageStore optionPackageStore;

        private readonly IOptionDescription optionDescription;

        private readonly IAccessRightsManager accessRightsManager;

        private IArchiveFile addedFile;

        /// <summary>
        ///   Initializes a new instance of the <see cref="AddFileToCatalogCommand" /> class.
        /// </summary>
        /// <param name="optionPackageStore">The option package store, the WV model gets added to.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        public AddFileToCatalogCommand(
            IOptionPackageStore optionPackageStore,
            [NotNull] IAccessRightsManager accessRightsManager)
            : base(optionPackageStore.ObjectStore)
        {
            // The base constructor has already read optionPackageStore.ObjectStore, so a null
            // store fails there with a NullReferenceException before this check is reached.
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException("optionPackageStore");
            }

            if (accessRightsManager == null)
            {
                throw new ArgumentNullException("accessRightsManager");
            }

            this.optionPackageStore = optionPackageStore;
            // The option description is captured once here; a later change of
            // optionPackageStore.Current is not seen by this command.
            this.optionDescription = optionPackageStore.Current.OptionDescription;
            this.accessRightsManager = accessRightsManager;
            // Read and write is the default when the command runs through the parameterless
            // Execute; both Execute overloads overwrite it.
            this.AccessRights = AccessRights.Read | AccessRights.Write;
        }

        /// <summary>
        ///   Gets or sets the file path to the file, that should be added to the Workvisual external file repository
        /// </summary>
        public FileInfo FileToAdd { get; set; }

        /// <summary>
        ///   Gets the command name.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "AddFileToCatalogCommand";
            }
        }

        /// <summary>
        ///   Gets or sets the destination folder.
        /// </summary>
        /// <value>
        ///   <para>The folder has to start with a suppported root folder.</para>
        ///   <para>Valid values:</para>
        ///   <para>Config</para>
        ///   <para>KRC</para>
        ///   <para>Option\ExternalFiles\</para>
        /// </value>
        public string DestinationFolder { get; set; }

        /// <summary>
        ///   Gets or sets the access rights. The <see cref="AccessRights" />.<see cref="AccessRights.Read" /> and
        ///   <see cref="AccessRights" />.<see cref="AccessRights.Write" /> rights are set by default.
        /// </summary>
        public AccessRights AccessRights { get; set; }

        /// <summary>
        ///   Gets the external file, after <see cref="DoExecute" /> was called.
        /// </summary>
        public IExternalFile CreatedExternalFile { get; private set; }

        /// <summary>
        ///   Adds the file to the Workvisual external file repository.
        /// </summary>
        /// <param name="fileToAdd">The file to add.</param>
        /// <param name="destinationFolder">The folder in the Workvisual external file repository.</param>
        /// <returns>The archive file, that was added.</returns>
        public IArchiveFile Execute(FileInfo fileToAdd, string destinationFolder)
        {
            return this.Execute(fileToAdd, destinationFolder, AccessRights.Read | AccessRights.Write);
        }

        /// <summary>
        ///   Adds the file to the Workvisual external file repository.
        /// </summary>
        /// <param name="fileToAdd">The file to add.</param>
        /// <param name="destinationFolder">The folder in the Workvisual external file repository.</param>
        /// <param name="accessRights">The access rights for the external file in Workvisual.</param>
        /// <returns>The archive file, that was added.</returns>
        public IArchiveFile Execute(FileInfo fileToAdd, string destinationFolder, AccessRights accessRights)
        {
            // The properties are overwritten on every call, so one instance can be reused for
            // several files, as the modules XML command does.
            this.FileToAdd = fileToAdd;
            this.DestinationFolder = destinationFolder;
            this.AccessRights = accessRights;

            this.Execute();

            // StoreChanged is raised a second time here, after DoExecute has already raised it
            // inside the transaction scope.
            this.optionPackageStore.StoreChanged();

            // Holds the file from the last successful run; if DoExecute throws, the exception
            // propagates and nothing is returned.
            return this.addedFile;
        }

        /// <summary>
        ///   Performs the actual business logic.
        /// </summary>
        protected override void DoExecute()
        {
            if (string.IsNullOrEmpty(this.DestinationFolder))
            {
                throw new InvalidOperationException("Property DestinationFolder is not set.");
            }

            // The check is case-sensitive and only looks at the prefix, so "KRCX" or
            // "Configuration" also pass. The message names only KRC and Config although the option
            // folder prefix is accepted too.
            if (!this.DestinationFolder.StartsWith("KRC")
                && !this.DestinationFolder.StartsWith("Config")
                && !this.DestinationFolder.StartsWith("Option\\ExternalFiles\\"))
            {
                throw new InvalidOperationException(
                    "Destination file path {0} does not start with {1} or {2}".FormatInvariant(
                        this.DestinationFolder,
                        "KRC",
                        "Config"));
            }

            // Example: "Option\ExternalFiles\KRC\R1" becomes "KRC\R1". After this,
            // DestinationFolder always starts with KRC or Config.
            if (this.DestinationFolder.StartsWith("Option\\ExternalFiles\\"))
            {
                // Remove the Option\ExternalFiles, since the ExternalFilesRepoistory picks this folder by default.
                this.DestinationFolder = this.DestinationFolder.Remove(0, "Option\\ExternalFiles\\".Length);
            }

            // These checks run after DestinationFolder may have been shortened, so a failure here
            // leaves the property already modified.
            if (this.optionDescription == null)
            {
                throw new InvalidOperationException("Property OptionDescription is not set.");
            }

            if (this.FileToAdd == null)
            {
                throw new InvalidOperationException("Property FileToAdd is not set.");
            }

            // Folders, archive file and external file are created in one object store transaction;
            // EndUpdate is reached only if all three steps succeed.
            using (var transaction = new OsTrans(this.ObjectStore, "AddExternalFile"))
            {
                IArchiveFolder archiveFolder = this.AddArchiveFolders();
                this.addedFile = this.AddArchiveFile(archiveFolder);
                this.AddExternalFile(this.addedFile);
                transaction.EndUpdate();
                this.optionPackageStore.StoreChanged();
            }
        }

        private void AddExternalFile(IArchiveFile archiveFile)
        {
            this.CreatedExternalFile = this.ObjectStore.CreateDomainObject<IExternalFile>(archiveFile.Name);
            this.CreatedExternalFile.PropertiesRoot.CreateProperty(
                IgnoreFileHistoryOnUpdatePropertyName,
                DefaultValueForIgnoreFileHistoryOnUpdateForNewExternalFiles);

            // Turns the first folder into a drive-style root. Example: "Config\User\Common"
            // becomes "Config:\User\Common", and a bare "KRC" becomes "KRC:\".
            int index = this.DestinationFolder.IndexOf('\\');
            string destination = index > 0
                                     ? this.DestinationFolder.Insert(index, ":")
                                     : $"{this.DestinationFolder}:\\";

            // The element type is derived from the drive-style destination and the file name, so
            // both must already be in this form.
            KrcElementType elementType = KrcTargetHelper.GetElementType(destination, archiveFile.Name);
            // The manifest copies the file to the combined target path, for example
            // "Config:\User\Common\x.xml", and ignores the other two actions.
            this.CreatedExternalFile.Manifest = KrcTargetHelper.GetElementManifest(
                elementType,
                Path.Combine(destination, archiveFile.Name),
                Action.Copy,
                Action.Ignore,
                Action.Ignore,
                ExternalFileAdditionType.SeparateFile);

            // Needed to open it up externally in WV
            this.CreatedExternalFile.ArchiveFolderPath = archiveFile.FullName;

            // sets display name to WV file name
            this.CreatedExternalFile.DisplayName = archiveFile.Name;

            // Only the WorkVisual tool gets rights; they go from None to the rights set on this
            // command.
            this.accessRightsManager.SetAccessRightsForTool(
                this.CreatedExternalFile,
                KnownTools.WorkVisual,
                AccessRights.None,
                this.AccessRights);

            // The external file is added to the option description only after its manifest, path,
            // name and rights are set.
            this.optionDescription.ExternalFiles.Add(this.CreatedExternalFile);
        }

        /// <summary>
        /// An existing file with the same name is kept as the target and refilled, and its old
        /// external file entry is removed so AddExternalFile does not leave a duplicate.
        /// </summary>
        private IArchiveFile AddArchiveFile(IArchiveFolder newParent)
        {
            // check, if the file does exist
            IArchiveFile copyArchiveFile = newParent.GetFile(this.FileToAdd.Name);
            if (copyArchiveFile.Exists)
            {
                // remove the existing file and its external file
                copyArchiveFile.Remove();

                // The external file is matched by its ArchiveFolderPath, compared ignoring case,
                // because AddExternalFile stores the archive full name there.
                string fileToRemove = Path.Combine(newParent.FullName, copyArchiveFile.Name);

                IExternalFile existingExternalFile =
                    this.optionDescription.ExternalFiles.FirstOrDefault(
                        file => file.ArchiveFolderPath.Equals(
                            fileToRemove, StringComparison.InvariantCultureIgnoreCase));

                // We should never be in a situation where the file exists in archive, but not for the external files, but anyway check it.
                if (existingExternalFile != null)
                {
                    existingExternalFile.Remove();
                }
            }
            else
            {
                copyArchiveFile = newParent.CreateFile(this.FileToAdd.Name);
            }

            // Runs for both a newly created file and a reused existing one, so the content is
            // always replaced from FileToAdd.
            ExternalFilesUtilities.CopyFiles(this.FileToAdd, copyArchiveFile);

            return copyArchiveFile;
        }

        private IArchiveFolder AddArchiveFolders()
        {
            IArchiveFolder externalFilesRepository =
                ExternalFilesUtilities.GetExternalFilesRepository(this.ObjectStore, this.optionDescription);

            // BeginUpdate is called here with no matching EndUpdate anywhere in this class.
            externalFilesRepository.Archive.BeginUpdate();

            if (!externalFilesRepository.Exists)
            {
                externalFilesRepository.Create();
            }

            // Example: "Config\User\Common" gives ["Config", "User", "Common"]; each folder is
            // created on the way down if it is missing.
            List<string> folderNames = this.DestinationFolder.Split('\\').ToList();

            return ExternalFilesUtilities.GetFolderFromPath(
                externalFilesRepository,
                folderNames.ToList(),
                folder =>
                {
                    if (!folder.Exists)
                    {
                        folder.Create();
                    }
                });
        }
    }
}
