using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Defines a command, which adds an external file to a specified parent object.
    /// </summary>
    public class AddExternalFileCommand : CommandBase, IAddExternalFileCommand
    {
        /// <summary>
        /// The macro is matched case-sensitively and every occurrence is replaced by the archive
        /// file name without its extension, e.g. "Weld01.src" yields "Weld01".
        /// </summary>
        private const string FILETITLEMACRO = "%FILETITLE%";

        /// <summary>
        /// Guards the whole of DoExecute, so two executions on the same instance cannot interleave
        /// their archive writes and shared fields; separate instances do not share this lock.
        /// </summary>
        private readonly object addFileLock = new object();

        private IExternalFile createdFile;
        private IExternalFile originalExternalFile;
        private IDomainObject parentObject;
        private string sourcePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddExternalFileCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="parent">Defines the parent of the file to add.</param>
        /// <param name="manifest">Defines the meta data of the external file.</param>
        /// <param name="filePath">Defines the location, where the external file will be stored in the archive.</param>
        public AddExternalFileCommand(IObjectStore objectStore, IDomainObject parent, ExternalFileManifest manifest, string filePath)
            : base(objectStore)
        {
            Manifest = manifest;
            Parent = parent;
            ArchiveFolderPath = filePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddExternalFileCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddExternalFileCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddExternalFileCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="parent">Defines the parent of the file to add. In this case the path to the resource is stored in the meta data of the file</param>
        /// <param name="manifest">Defines the meta data of the external file.</param>
        /// <param name="filePath">The target path for the new file.</param>
        /// <param name="fileInfo">The file info.</param>
        /// <param name="overwriteExisting">If set to <c>true</c> existing files with the same name are overwritten.</param>
        internal AddExternalFileCommand(IObjectStore objectStore, IDomainObject parent, ExternalFileManifest manifest, string filePath, FileInfo fileInfo, bool overwriteExisting)
            : this(objectStore, parent, manifest, filePath)
        {
            FileInfo = fileInfo;
            OverwriteExisting = overwriteExisting;
        }

        /// <summary>
        /// Gets or sets the archive file info.
        /// </summary>
        /// <value>The archive file info.</value>
        public IArchiveFile ArchiveFileInfo { get; set; }

        /// <summary>
        /// Gets or sets the archive folder path.
        /// </summary>
        /// <value>The archive folder path.</value>
        public string ArchiveFolderPath { get; set; }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "BelneVel.AddExternalFileCommand"; }
        }

        /// <summary>
        /// Gets the created file.
        /// </summary>
        /// <value>The created file.</value>
        public IExternalFile CreatedFile
        {
            get { return createdFile; }
        }

        /// <summary>
        /// Gets or sets the description of the external file.
        /// </summary>
        /// <value>The description of the external file.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the display name of the external file.
        /// </summary>
        /// <value>The display name of the external file.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets the file info.
        /// </summary>
        /// <value>The file info.</value>
        public FileInfo FileInfo { get; private set; }

        /// <summary>
        /// Gets or sets the meta data of the external file.
        /// </summary>
        /// <value>The meta data of the external file.</value>
        public ExternalFileManifest Manifest { get; set; }

        /// <summary>
        /// Gets or sets the original external file.
        /// </summary>
        /// <value>The original external file.</value>
        public IExternalFile OriginalExternalFile
        {
            // The getter is private, so callers can set the original file but only this class
            // reads it back.
            private get { return originalExternalFile; }
            set
            {
                // Only a file owned by this store is kept; with a null reference, a store match by
                // archive path is tried instead in CreateExternalFile.
                if (value != null && !ObjectStore.DomainObjectManager.IsProjectObject(value))
                {
                    // file does not belong to the store, remove the reference
                    value = null;
                }

                originalExternalFile = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite existing] files.
        /// <para />
        /// This setting is used to prevent existing files from being overwritten accidentally.
        /// </summary>
        /// <value><c>true</c> if [overwrite existing]; otherwise, <c>false</c>.</value>
        public bool OverwriteExisting { get; set; }

        /// <summary>
        /// Gets or sets the parent of the external file.
        /// </summary>
        /// <value>The parent of the external file.</value>
        public IDomainObject Parent
        {
            get { return parentObject; }
            set
            {
                // A null value also fails every type test here, so it throws NotSupportedException
                // rather than clearing the parent.
                if (!(value is ICell ||
                      value is IDeviceController ||
                      value is IDeviceInterface ||
                      value is IOptionDescription))
                {
                    throw new NotSupportedException("External files cannot be added to such an object.");
                }

                parentObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the source path.
        /// </summary>
        /// <value>The source path.</value>
        public string SourcePath
        {
            get { return sourcePath; }
            set
            {
                sourcePath = value;
                // FileInfo is cleared so that DoExecute rebuilds it from the new path; setting
                // FileInfo after SourcePath keeps the FileInfo value.
                FileInfo = null;
            }
        }


        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="parent">The parent of the file to add.</param>
        /// <param name="manifest">The manifest file.</param>
        /// <param name="source">The source path.</param>
        /// <param name="archiveFolderPath">Defines the location, where the external file will be stored in the archive.</param>
        public void Execute(IDomainObject parent, ExternalFileManifest manifest, string source, string archiveFolderPath)
        {
            Parent = parent;
            Manifest = manifest;
            SourcePath = source;
            ArchiveFolderPath = archiveFolderPath;

            Execute();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent of the file to add.</param>
        /// <param name="manifest">The manifest file.</param>
        /// <param name="source">The source file.</param>
        public void Execute(IDomainObject parent, ExternalFileManifest manifest, FileInfo source, string archiveFolderPath)
        {
            Parent = parent;
            Manifest = manifest;
            FileInfo = source;
            ArchiveFolderPath = archiveFolderPath;

            Execute();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        public void Execute(IDomainObject parent, ExternalFileManifest manifest, IArchiveFile source, string archiveFolderPath)
        {
            Parent = parent;
            Manifest = manifest;
            ArchiveFileInfo = source;
            ArchiveFolderPath = archiveFolderPath;

            Execute();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        public void Execute(IDomainObject parent, ExternalFileManifest manifest, IArchiveFile source)
        {
            Parent = parent;
            Manifest = manifest;
            ArchiveFileInfo = source;

            Execute();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        /// <param name="archiveFolderPath">Defines the location, where the external file will be stored in the archive.</param>
        public void Execute(IDomainObject parent, ExternalFileManifest manifest, IExternalFile source, string archiveFolderPath)
        {
            Parent = parent;
            Manifest = manifest;

            // A file that is not an IComposite yields a null store, which never equals
            // ObjectStore, so it goes down the copy branch.
            var storeSource = GetSourceStore(source);

            if (storeSource != ObjectStore)
            {
                // copy file to local store
                ArchiveFileInfo = ExternalFilesUtilities.GetArchiveFile(source, storeSource);
            }
            else
            {
                // A file from this store is reused as the original, so its archive entry can be
                // moved and the object updated rather than duplicated.
                OriginalExternalFile = source;
                ArchiveFileInfo = ExternalFilesUtilities.GetArchiveFile(source, storeSource);
            }

            ArchiveFolderPath = archiveFolderPath;

            Execute();
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            lock (addFileLock)
            {
                // A FileInfo given directly takes precedence over SourcePath.
                if (FileInfo == null && !string.IsNullOrEmpty(SourcePath))
                {
                    FileInfo = new FileInfo(SourcePath);
                }

                // The limit is 20 MiB, that is 20 * 1024 * 1024 = 20,971,520 bytes, and the same
                // 20 is passed to the message. A source file that does not exist skips this check.
                if (FileInfo != null && FileInfo.Exists && FileInfo.Length > (20L * 1024 * 1024))
                {
                    throw new InvalidOperationException(string.Format(Resources.FileTooBig, 20));
                }

                if (string.IsNullOrEmpty(ArchiveFolderPath))
                {
                    throw new InvalidOperationException("No valid ArchiveFolderPath was set!");
                }

                // Colons are removed so that a drive-qualified path such as "C:\\Prog\\a.src"
                // becomes "C\\Prog\\a.src" and can be used as a path inside the archive.
                var archivePath = ArchiveFolderPath.Replace(":", string.Empty);
                var newArchiveFile = ExternalFilesUtilities.GetArchiveFile(ObjectStore as IArchiveFolder, archivePath, Parent);

                // The source counts as different when its full name differs, ignoring case, or
                // when it sits in another archive instance, even under the same name.
                var differentFiles = ArchiveFileInfo != null &&
                                     (!newArchiveFile.FullName.Equals(ArchiveFileInfo.FullName, StringComparison.InvariantCultureIgnoreCase) ||
                                      !ReferenceEquals(ArchiveFileInfo.Archive, newArchiveFile.Archive));

                // A new archive entry is made when there is no usable archive source or when the
                // source is somewhere else. When the source already sits at the target, the
                // existing entry is reused as it is.
                if ((ArchiveFileInfo == null || !ArchiveFileInfo.Exists) || differentFiles)
                {
                    newArchiveFile = ExternalFilesUtilities.CreateArchiveFile(ObjectStore, archivePath, Parent, OverwriteExisting);
                    // The created file may get a name other than the requested one, so
                    // ArchiveFolderPath takes the actual full name before the domain object is
                    // built.
                    ArchiveFolderPath = newArchiveFile.FullName;

                    if (FileInfo != null && FileInfo.Exists)
                    {
                        // A disk file wins over an archive source when both are set.
                        ExternalFilesUtilities.CopyFiles(FileInfo, newArchiveFile);
                    }
                    else if (ArchiveFileInfo != null && ArchiveFileInfo.Exists)
                    {
                        if (differentFiles)
                        {
                            ExternalFilesUtilities.CopyFiles(ArchiveFileInfo, newArchiveFile);
                        }

                        // When an original file from this store is being relocated, its old
                        // archive entry is removed after copying, so only one copy remains.
                        if (OriginalExternalFile != null)
                        {
                            ArchiveFileInfo.Remove();
                        }
                    }
                }
                else
                {
                    ArchiveFolderPath = newArchiveFile.FullName;
                }

                // This has to run after ArchiveFolderPath is final, because the lookup of an
                // existing file compares against that path.
                createdFile = CreateExternalFile(ObjectStore, ExternalFilesUtilities.GetExternalFilesList(ObjectStore, Parent), Manifest, ArchiveFolderPath);

                // The macro substitution runs last, on the entry that has already been written,
                // and it reads the file title from that entry's final name.
                UpdateArchiveFileName(newArchiveFile, Manifest);
            }
        }

        /// <summary>
        /// Updates the name of the archive file.
        /// </summary>
        /// <param name="archiveFile">The archive file.</param>
        /// <param name="manifest">The manifest.</param>
        private static void UpdateArchiveFileName(IArchiveFile archiveFile, ExternalFileManifest manifest)
        {
            // The element type is matched by case-insensitive substring, so any type containing
            // "KRL" qualifies. A null or empty type skips the substitution.
            if (string.IsNullOrEmpty(manifest.ElementType) || !manifest.ElementType.ToUpper().Contains("KRL"))
            {
                // only KRL files are considered
                return;
            }

            string fileContent;
            using (var fileStream = new StreamReader(archiveFile.OpenRead()))
            {
                fileContent = fileStream.ReadToEnd();
            }

            // Files without the macro are left untouched, and no backup is created for them.
            if (!fileContent.Contains(FILETITLEMACRO))
            {
                return;
            }

            var fileName = archiveFile.Name;

            // The original is renamed first to free its name for the rewritten copy, then removed
            // once the copy has been written.
            archiveFile.Name += ".bak000";

            var newFile = archiveFile.Parent.CreateFile(fileName);

            // macro replacement
            var title = System.IO.Path.GetFileNameWithoutExtension(fileName);
            using (var newFileStream = new StreamWriter(newFile.OpenWrite()))
            {
                newFileStream.Write(fileContent.Replace(FILETITLEMACRO, title));
            }

            // remove old file
            archiveFile.Remove();
        }

        /// <summary>
        /// Gets the source store.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>IObjectStore.</returns>
        private IObjectStore GetSourceStore(IExternalFile file)
        {
            var composite = file as IComposite;
            if (composite != null)
            {
                return composite.Root.ObjectManager as IObjectStore;
            }

            return null;
        }

        /// <summary>
        /// Adds a new external file into the database.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="externalFiles">The external files list.</param>
        /// <param name="manifest">The meta data of the external file.</param>
        /// <param name="archivePath">The archive path has to be unique.</param>
        private IExternalFile CreateExternalFile(
            IObjectStore objectStore,
            IDomainObjectList<IExternalFile> externalFiles,
            ExternalFileManifest manifest,
            string archivePath)
        {
            // An original file from this store is updated in place. Otherwise a sibling with the
            // same archive path, ignoring case, is reused, so repeated adds do not create
            // duplicates.
            var file = originalExternalFile;
            var exists = file != null;

            if (externalFiles != null && file == null)
            {
                foreach (var externalFile in externalFiles)
                {
                    if (string.Compare(externalFile.ArchiveFolderPath, ArchiveFolderPath, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        file = externalFile;
                        exists = true;
                        break;
                    }
                }
            }

            if (file == null)
            {
                file = objectStore.CreateDomainObject<IExternalFile>(null);

                if (file == null)
                {
                    throw new InvalidOperationException("Cannot create IExternalFile object.");
                }
            }

            file.Manifest = manifest;
            file.ArchiveFolderPath = archivePath;
            // When no display name is set, the file name part of the manifest's ActionParameter is
            // used, e.g. "D:\\x\\Main.src" gives "Main.src".
            file.DisplayName = string.IsNullOrEmpty(DisplayName) ? System.IO.Path.GetFileName(manifest.ActionParameter) : DisplayName;
            file.Description = Description;

            // Reused files are already in a list, so adding them again would duplicate them.
            if (exists)
            {
                return file;
            }

            // A parent with no file list puts the file into the working catalog instead.
            return externalFiles == null
                ? objectStore.Solution.WorkingCatalog.Add(file as IObject) as IExternalFile
                : externalFiles.Add(file);
        }
    }
}
