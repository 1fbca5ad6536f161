using System.Collections.Generic;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using BelneVel.AtomsServices.Commands;
using BelneVel.ProjectMerge.Properties;

namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    /// <summary>
    /// Creates new node for merge trees that are representing archive folders.
    /// </summary>
    internal class ArchiveFolderNode : MergeTreeBaseNode
    {
        private static readonly CreateNodeDelegate createFolderNode = (parentNode, displayName, offline, online, mergeManager) =>
            new ArchiveFolderNode(parentNode, displayName, mergeManager, offline as IArchiveFolder, online as IArchiveFolder);

        private static readonly CreateNodeDelegate createFileNode = (parentNode, displayName, offline, online, mergeManager) =>
            new ArchiveFileNode(parentNode, displayName, mergeManager, offline as IArchiveFile, online as IArchiveFile);

        private static readonly List<IArchiveObject> emptyArchiveObjectsList = new List<IArchiveObject>();

        private readonly IArchiveFolder offlineFolder;
        private readonly IArchiveFolder onlineFolder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveFolderNode"/> class.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="mergeManager">The merge manager.</param>
        /// <param name="offlineFolder">The offline folder.</param>
        /// <param name="onlineFolder">The online folder.</param>
        public ArchiveFolderNode(
            MergeTreeBaseNode parentNode,
            string displayName,
            ProjectMergeManager mergeManager,
            IArchiveFolder offlineFolder,
            IArchiveFolder onlineFolder)
            : base(parentNode, displayName, mergeManager)
        {
            Image = Resources.TreeFolder;
            this.offlineFolder = offlineFolder;
            this.onlineFolder = onlineFolder;
        }

        /// <summary>
        /// Merges online value with offline.
        /// </summary>
        public override void MergeOnlineValue()
        {
            // A folder with children merges name and children one by one; an empty folder is
            // merged as a whole.
            if (Children.Count != 0)
            {
                if ((offlineFolder != null) && (onlineFolder != null) && (offlineFolder.Name != onlineFolder.Name))
                {
                    offlineFolder.Name = onlineFolder.Name;
                }

                base.MergeOnlineValue();
            }
            else
            {
                if (onlineFolder == null)
                {
                    if (offlineFolder != null)
                    {
                        offlineFolder.Remove();
                    }
                }
                else
                {
                    if (offlineFolder != null)
                    {
                        // Both folders exist but have no child nodes, so the whole online folder
                        // is copied over the offline one.
                        onlineFolder.Copy(offlineFolder, true);
                    }
                    else
                    {
                        // The folder exists only online: an empty folder is created at the mapped
                        // offline path.
                        var folder = GetOfflineTargetFolder(onlineFolder);
                        if (!folder.Exists)
                        {
                            folder.Create();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates enabled status when options are changed and computes the changes for each child.
        /// </summary>
        public override void OptionsChanged(IProgress progress)
        {
            var subProgress = progress.CreateSubProgress();
            var children = GetChildren().OfType<MergeTreeBaseNode>().ToList();
            int count = children.Count;

            subProgress.Begin("Updating " + DisplayName, count);

            System.Action<string, int> onChange = (a, b) => { subProgress.Progress(b, a); };

            int i = 0;
            foreach (var child in children)
            {
                i++;
                subProgress.Progress(i, "Updating " + child.DisplayName);
                // Children get the parent progress object, while this node reports its own steps
                // on the sub-progress.
                child.OptionsChanged(progress);
            }

            // Runs after all children have recomputed, so the folder's result reflects their
            // state.
            ComputeChanges(onChange);
            subProgress.End();
        }

        /// <summary>
        /// Computes the offline and online values of node.
        /// </summary>
        protected override void ComputeOnlineOfflineValues()
        {
            // Folders with children take their values from the base class; only leaf folders
            // compare by name and presence.
            if (Children.Count != 0)
            {
                base.ComputeOnlineOfflineValues();
                return;
            }

            OnlineValueAvailable = onlineFolder != null;
            OfflineValueAvailable = offlineFolder != null;
            OnlineValue = OnlineValueAvailable ? onlineFolder.Name : Resources.MergeNoValueAvailable;
            OfflineValue = OfflineValueAvailable ? offlineFolder.Name : Resources.MergeNoValueAvailable;
        }

        /// <summary>
        /// Fills the children of the node.
        /// </summary>
        protected override void FillChildren()
        {
            var createFolderNodeFunction = ArchiveFolderNode.createFolderNode;

            // A side that is missing gives an empty list, so every child shows up as present on
            // one side only.
            var offlineFolders = offlineFolder == null ? emptyArchiveObjectsList : offlineFolder.Folders.Cast<IArchiveObject>();
            var onlineFolders = onlineFolder == null ? emptyArchiveObjectsList : onlineFolder.Folders.Cast<IArchiveObject>();
            FillArchiveObjects(createFolderNodeFunction, offlineFolders, onlineFolders);

            var createFileNodeFunction = ArchiveFolderNode.createFileNode;

            var offlineFiles = offlineFolder == null ? emptyArchiveObjectsList : offlineFolder.Files.Cast<IArchiveObject>();
            var onlineFiles = onlineFolder == null ? emptyArchiveObjectsList : onlineFolder.Files.Cast<IArchiveObject>();
            FillArchiveObjects(createFileNodeFunction, offlineFiles, onlineFiles);
        }

        /// <summary>
        /// child creation delegate.
        /// </summary>
        /// <param name="parentNode">parent node of merge tree.</param>
        /// <param name="displayName">display name of item.</param>
        /// <param name="offline">offline archive item.</param>
        /// <param name="online">online archive item.</param>
        /// <param name="mergeManager">the merge manager.</param>
        /// <returns>a new merge tree base node.</returns>
        private delegate MergeTreeBaseNode CreateNodeDelegate(
            MergeTreeBaseNode parentNode,
            string displayName,
            IArchiveObject offline,
            IArchiveObject online,
            ProjectMergeManager mergeManager);


        /// <summary>
        /// Creates the nodes for the folder nodes.
        /// </summary>
        /// <param name="createNodeFunction">The create node function.</param>
        /// <param name="offlineObjects">The offline objects.</param>
        /// <param name="onlineObjects">The online objects.</param>
        private void FillArchiveObjects(
            CreateNodeDelegate createNodeFunction,
            IEnumerable<IArchiveObject> offlineObjects,
            IEnumerable<IArchiveObject> onlineObjects)
        {
            // Names are matched without regard to case: "A.src" and "a.SRC" make one node, and the
            // list is sorted case-insensitively.
            var uniqueNames = offlineObjects.Select(f => f.Name).Union(onlineObjects.Select(f => f.Name), System.StringComparer.OrdinalIgnoreCase).OrderBy(f => f, System.StringComparer.InvariantCultureIgnoreCase).ToList();

            foreach (var uniqueName in uniqueNames)
            {
                // If one side holds several names differing only in case, only the first is paired
                // with the node.
                var offline = offlineObjects.FirstOrDefault(f => string.Compare(f.Name, uniqueName, System.StringComparison.OrdinalIgnoreCase) == 0);
                var online = onlineObjects.FirstOrDefault(f => string.Compare(f.Name, uniqueName, System.StringComparison.OrdinalIgnoreCase) == 0);

                Children.Add(createNodeFunction(this, uniqueName, offline, online, MergeManager));
            }
        }

        /// <summary>
        /// Gets the offline target folder.
        /// </summary>
        /// <param name="otherFolder">folder which is used to get the location for offline target folder.</param>
        /// <returns>Returns a path or null.</returns>
        private IArchiveFolder GetOfflineTargetFolder(IArchiveObject otherFolder)
        {
            string otherRootPath = ExternalFilesUtilities.GetRootPath(MergeManager.OnlineController);
            string rootPath = ExternalFilesUtilities.GetRootPath(MergeManager.OfflineController);

            // Same root-prefix swap as for files, here resolving a folder.
            return ((IArchiveFolder)MergeManager.OfflineObjectStore).GetFolder(otherFolder.FullName.Replace(otherRootPath, rootPath));
        }
    }
}
