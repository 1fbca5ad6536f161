using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Syritia.Archive;
using Syritia.Components;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.CoreUtil.IO;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Atoms.Device;
using BelneVel.ProjectMerge.Properties;

namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    /// <summary>
    /// Creates new nodes for merge trees that are representing archive files.
    /// </summary>
    internal class ArchiveFileNode : MergeTreeBaseNode
    {
        /// <summary>
        /// Encoding used to turn file checksums into comparable values.
        /// </summary>
        private static readonly System.Text.UTF8Encoding Encoding = new System.Text.UTF8Encoding();

        /// <summary>
        /// Images of the nodes, by lower case file extension.
        /// </summary>
        private static readonly IDictionary<string, Icon> ImageList = new Dictionary<string, Icon>
        {
            { ".src", Resources.srcIcon },
            { ".dat", Resources.datIcon },
            { ".sub", Resources.subIcon },
            { ".ibg", Resources.ibgIcon },
            { ".pfc", Resources.pfcIcon },
            { ".txt", Resources.txtIcon }
        };

        private readonly IArchiveFile offlineFile;
        private readonly IArchiveFile onlineFile;
        private IExternalFile offlineExternalFile;
        private IExternalFile onlineExternalFile;
        private bool disableSelection;

        private string mergeFileTempPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveFileNode"/> class.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="mergeManager">The merge manager.</param>
        /// <param name="offlineFile">The offline file.</param>
        /// <param name="onlineFile">The online file.</param>
        public ArchiveFileNode(
            MergeTreeBaseNode parentNode,
            string displayName,
            ProjectMergeManager mergeManager,
            IArchiveFile offlineFile,
            IArchiveFile onlineFile)
            : base(parentNode, displayName, mergeManager)
        {
            this.offlineFile = offlineFile;
            this.onlineFile = onlineFile;
            // Looked up once here so the node can show its manifest; MergeOnlineValue repeats the
            // lookup if either is still null at merge time.
            offlineExternalFile = GetExternalFile(offlineFile, mergeManager.OfflineExternalFileManifests);
            onlineExternalFile = GetExternalFile(onlineFile, mergeManager.OnlineExternalFileManifests);
            Image = GetImage(displayName);

            // The diff builder must exist before MergeFileTempPath is first set, because that
            // setter rebuilds the differences.
            DiffBuilder = new FileDiffBuilder(false);
        }

        /// <summary>
        /// Gets a value indicating whether detailed diff is prohibited.
        /// </summary>
        /// <returns>Returns true if detailled diff can be showed, else false.</returns>
        public override bool CanShowDetailledDiff
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets for the path name of the temporary merge file name.
        /// </summary>
        /// <returns>The file path</returns>
        public string MergeFileTempPath
        {
            get
            {
                return mergeFileTempPath;
            }
            set
            {
                mergeFileTempPath = value;
                // Setting the temp path rebuilds the diff at once, so the offline pane shows the
                // hand-merged content instead of the archive file.
                DiffBuilder.BuildDifferences(GetOfflineLines(), GetOnlineLines());
                FirePropertyChanged("MergeFileTempPath");
                // The offline display text carries the manual-merge marker only while a temp path
                // is set, so its change has to be announced too.
                FirePropertyChanged("OfflineValueDisplayText");
            }
        }

        public override string OfflineValueDisplayText
        {
            get
            {
                // An empty or null temp path means no manual merge is pending, and the plain
                // offline name is shown.
                if (string.IsNullOrEmpty(MergeFileTempPath))
                {
                    return base.OfflineValueDisplayText;
                }

                return string.Format("{0} ({1})", base.OfflineValueDisplayText, Resources.ManualMerge);
            }
            set
            {
                base.OfflineValueDisplayText = value;
            }
        }

        /// <summary>
        /// Gets or sets the external file which belongs to the offline file.
        /// </summary>
        public IExternalFile OfflineExternalFile
        {
            get
            {
                return offlineExternalFile;
            }
            set
            {
                offlineExternalFile = value;
                FirePropertyChanged("OfflineExternalFile");
            }
        }

        /// <summary>
        /// Gets or sets the external file which belongs to the online file.
        /// </summary>
        public IExternalFile OnlineExternalFile
        {
            get
            {
                return onlineExternalFile;
            }
            set
            {
                onlineExternalFile = value;
                FirePropertyChanged("OnlineExternalFile");
            }
        }

        /// <summary>
        /// Gets or sets the disable selection. Files without a dat, src or sub class connection will be merged per checksum instead of merging per lines.
        /// Merging per lines is impossible for these files.
        /// </summary>
        /// <returns>Returns true if file can not be selected, else false.</returns>
        public bool DisableSelection
        {
            get
            {
                return disableSelection;
            }
            set
            {
                disableSelection = value;
                FirePropertyChanged("DisableSelection");
            }
        }

        /// <summary>
        /// Gets the offline lines of the node.
        /// </summary>
        /// <returns>list of string representing the content of the offline file.</returns>
        public override IList<string> GetOfflineLines()
        {
            // A pending hand-merged file wins over the archive content; if it has been deleted
            // meanwhile, the archive file is read instead.
            if (!string.IsNullOrEmpty(MergeFileTempPath) && File.Exists(MergeFileTempPath))
            {
                return File.ReadAllLines(MergeFileTempPath);
            }

            if ((offlineFile != null) && offlineFile.Exists)
            {
                return GetLines(offlineFile);
            }

            return base.GetOfflineLines();
        }

        /// <summary>
        /// Gets the online lines of the node.
        /// </summary>
        /// <returns>list of string representing the content of the offline file.</returns>
        public override IList<string> GetOnlineLines()
        {
            if ((onlineFile != null) && onlineFile.Exists)
            {
                return GetLines(onlineFile);
            }

            return base.GetOnlineLines();
        }

        /// <summary>
        /// Merges online value with offline.
        /// </summary>
        public override void MergeOnlineValue()
        {
            // The service is taken before the null checks; it comes from the offline external file
            // if there is one, otherwise from the online one.
            var serviceSource = offlineExternalFile ?? onlineExternalFile;
            var service = serviceSource != null ? serviceSource.GetService<IProjectMonitoring>() : null;
            IArchiveFile fileForMonitor = offlineFile;

            // Nothing to merge when the file is absent on both sides; this return skips the
            // file-changed notification.
            if (offlineFile == null && onlineFile == null)
            {
                return;
            }

            if (offlineExternalFile == null)
            {
                offlineExternalFile = GetExternalFile(offlineFile, MergeManager.OfflineExternalFileManifests);
            }

            if (onlineExternalFile == null)
            {
                onlineExternalFile = GetExternalFile(onlineFile, MergeManager.OnlineExternalFileManifests);
            }

            // A manual merge is used only when the offline side is selected and a temp file path
            // is set; otherwise the online file wins.
            if (OfflineValueSelected.HasValue && OfflineValueSelected.Value && !string.IsNullOrEmpty(MergeFileTempPath))
            {
                MergeFromTempFile();
            }
            else if ((offlineFile != null) && (onlineFile != null))
            {
                // Both files exist: the online content, name and manifest overwrite the offline
                // ones.
                ExternalFilesUtilities.CopyFiles(onlineFile, offlineFile);
                offlineFile.Name = onlineFile.Name;
                if (offlineExternalFile != null && onlineExternalFile != null)
                {
                    offlineExternalFile.Manifest = onlineExternalFile.Manifest;
                }
            }
            else if ((offlineFile != null) && (onlineFile == null))
            {
                // The file exists only offline, so taking the online state means deleting it and
                // its external file entry.
                offlineFile.Remove();
                if (offlineExternalFile != null)
                {
                    offlineExternalFile.Remove();
                }
            }
            else
            {
                // The file exists only online: its path is mapped into the offline root and the
                // content is copied there.
                var mergedFile = GetOfflineTargetFile(onlineFile);
                ExternalFilesUtilities.CopyFiles(onlineFile, mergedFile);

                // Without an online external file there is nothing to register, and no
                // file-changed notification is raised.
                if (onlineExternalFile == null)
                {
                    return;
                }

                var newExternalFile = MergeManager.OfflineObjectStore.DomainObjectManager.CreateDomainObject(typeof(IExternalFile)) as IExternalFile;
                if (newExternalFile != null)
                {
                    newExternalFile.DisplayName = onlineExternalFile.DisplayName;
                    newExternalFile.Manifest = onlineExternalFile.Manifest;
                    newExternalFile.ArchiveFolderPath = mergedFile.FullName;
                    // The monitor is told about the new offline file, since the original offline
                    // file was null.
                    fileForMonitor = mergedFile;
                    MergeManager.OfflineController.ExternalFiles.Add(newExternalFile);
                }
            }

            if (service != null)
            {
                service.RaiseFileChanged(this, new FileChangedEventArgs(fileForMonitor, MergeSource.SourcePane));
            }
        }

        /// <summary>
        /// Updates enabled status when options are changed and computes the changes for each child.
        /// </summary>
        public override void OptionsChanged(IProgress progress)
        {
            var fileBuilder = DiffBuilder as FileDiffBuilder;
            if (fileBuilder != null)
            {
                fileBuilder.OnOptionsChanged();
            }

            // Changes are recomputed without reporting progress, because a file node has no
            // children to step through.
            ComputeChanges((a, b) => { });
            base.OptionsChanged(progress);
        }

        /// <summary>
        /// decides whether there are changes.
        /// </summary>
        /// <returns>returns true when there are changes.</returns>
        public override bool HasChanges()
        {
            // Files with DisableSelection set are merged by checksum only, so they never count as
            // line-level changes.
            return MergeHelper.ConsiderNodeForMerge(this) && !HasChildren() && !DisableSelection;
        }

        /// <summary>
        /// Decides whether online file can not be merged.
        /// </summary>
        /// <returns>Returns true if the online file may not be merged, otherwise false.</returns>
        protected override bool CanNotMergeOnlineValue()
        {
            // A pending manual merge keeps the node mergeable even when the base class would
            // refuse it.
            return base.CanNotMergeOnlineValue() && string.IsNullOrEmpty(MergeFileTempPath);
        }

        /// <summary>
        /// Computes the offline and online values of node.
        /// </summary>
        protected override void ComputeOnlineOfflineValues()
        {
            OnlineValueAvailable = onlineFile != null;
            OfflineValueAvailable = offlineFile != null;
            // ReSharper disable once PossibleNullReferenceException
            OfflineValueDisplayText = offlineFile != null ? offlineFile.Name : Resources.MergeNoValueAvailable;
            OnlineValueDisplayText = onlineFile != null ? onlineFile.Name : Resources.MergeNoValueAvailable;

            // With matching names (case ignored) the checksums decide equality; with different
            // names, only presence on each side is compared, e.g. 1 against 0.
            if (string.Compare(OfflineValueDisplayText, OnlineValueDisplayText, System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                OfflineValue = OfflineValueAvailable ? Encoding.GetString(offlineFile.ComputeCheckSum()) : null;
                OnlineValue = OnlineValueAvailable ? Encoding.GetString(onlineFile.ComputeCheckSum()) : null;
            }
            else
            {
                OfflineValue = OfflineValueAvailable ? 1 : 0;
                OnlineValue = OnlineValueAvailable ? 1 : 0;
            }
        }

        /// <summary>
        /// Gets the external file associated to an archive file.
        /// </summary>
        /// <param name="archiveFile">The archive file.</param>
        /// <param name="externalFiles">The external files.</param>
        /// <returns>Returns null if no external file was found, else external file object.</returns>
        private static IExternalFile GetExternalFile(IArchiveObject archiveFile, IDictionary<string, IExternalFile> externalFiles)
        {
            if (archiveFile == null || externalFiles == null)
            {
                return null;
            }

            // Manifest keys are full archive paths in upper case, so the lookup ignores case.
            string fileName = archiveFile.FullName.ToUpperInvariant();

            if (externalFiles.ContainsKey(fileName))
            {
                return externalFiles[fileName];
            }

            return null;
        }

        /// <summary>
        /// Gets the image that should be used for this node.
        /// </summary>
        /// <param name="fileName">Relative path and name of the file.</param>
        /// <returns>The image.</returns>
        private static object GetImage(string fileName)
        {
            string imageName = GetImageName(fileName);
            // Unknown or missing extensions fall back to the text icon.
            if (!ImageList.ContainsKey(imageName))
            {
                imageName = ".txt";
            }

            return ImageList[imageName];
        }

        /// <summary>
        /// Gets the image name. Uses the file extension (.src) but always to lower case.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>The file extension as lower case or .txt</returns>
        private static string GetImageName(string fileName)
        {
            try
            {
                // Path.GetExtension throws for invalid path characters; the catch maps any such
                // failure to ".txt".
                return Path.GetExtension(fileName).ToLowerInvariant();
            }
            catch
            {
                return ".txt";
            }
        }

        /// <summary>
        /// Gets the lines of a text file.
        /// </summary>
        /// <param name="file">The text file.</param>
        /// <returns>List of string with a content equal to the content of the file.</returns>
        private static IList<string> GetLines(IArchiveFile file)
        {
            List<string> lines = new List<string>(50);

            using (StreamReader streamReader = new StreamReader(file.OpenRead()))
            {
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }

            return lines;
        }

        /// <summary>
        /// Copies file from the temp directory to the offline project structur.
        /// </summary>
        private void MergeFromTempFile()
        {
            // The temp file is copied over the offline file and deleted; clearing the path
            // afterwards rebuilds the diff from the archive.
            ExternalFilesUtilities.CopyFiles(new FileInfo(MergeFileTempPath), offlineFile);
            FileExtended.DeleteIfExisting(MergeFileTempPath);
            MergeFileTempPath = string.Empty;
        }

        /// <summary>
        /// Gets the offline target file.
        /// </summary>
        /// <param name="otherFile">The other file.</param>
        /// <returns>The offline file</returns>
        private IArchiveFile GetOfflineTargetFile(IArchiveObject otherFile)
        {
            string otherRootPath = ExternalFilesUtilities.GetRootPath(MergeManager.OnlineController);
            string rootPath = ExternalFilesUtilities.GetRootPath(MergeManager.OfflineController);

            // Maps an online path into the offline project by swapping the root prefix, e.g.
            // online root R1 plus "\a.src" becomes offline root R2 plus "\a.src".
            return ((IArchiveFolder)MergeManager.OfflineObjectStore).GetFile(otherFile.FullName.Replace(otherRootPath, rootPath));
        }

        /// <summary>
        /// Determines whether the merging comparison has to use special comments as comments.
        /// Important to avoid users to get angry because of changes in comments are notified by merge.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Returns true if source code, else false.</returns>
        private bool IsSemicolonCommentSupported(string fileName)
        {
            try
            {
                string extension = Path.GetExtension(fileName).ToLowerInvariant();

                if (extension == ".src" || extension == ".dat" || extension == ".sub" || extension == ".ini")
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
