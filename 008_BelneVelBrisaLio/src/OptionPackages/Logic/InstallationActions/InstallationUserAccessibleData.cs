/*
 * Copies the user accessible directory trees an option package configures from the archive into
 * the option's user accessible directory, and removes them again on uninstall. Install flattens
 * each configured tree into its nodes and extracts, per node, only the entries lying directly in
 * that node's archive path, into a folder named after the top-level node and the node's relative
 * path. Uninstall walks the same trees depth-first, deleting files of nodes marked
 * CanBeUninstalled and then the folder itself when it has no subfolders left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.BrisaLio.Properties;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Installer for user accessible data of option packages
    /// </summary>
    internal class InstallationUserAccessibleData : InstallationBase
    {
        private readonly IOptionPackageAccess optionPackageAccess;

        public InstallationUserAccessibleData(IOptionPackageAccess optionPackageAccess)
        {
            this.optionPackageAccess = optionPackageAccess;
        }

        public override string StatusMessage
        {
            get { return Resources.TxtUserAccessibleData; }
        }

        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
            OptionData kopConfiguration = kopFileInfo.Metadata;
            // The target directory is looked up before the null check, from the same metadata
            // Install uses.
            var workVisualConfDirPath = this.optionPackageAccess.GetUserAccessibleDirectory(kopConfiguration);
            if (kopConfiguration.UserAccessibleDirs == null)
            {
                return;
            }

            // Cleanup extracted files
            foreach (DirTreeNode dirTreeNode in kopConfiguration.UserAccessibleDirs)
            {
                // Every top-level node starts from the option's user accessible directory; deeper
                // nodes are reached by recursion.
                this.DeleteAllowedDirectories(dirTreeNode, new DirectoryInfo(workVisualConfDirPath));
            }
        }

        public override void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall)
        {
            OptionData kopConfiguration = kopInfoToInstall.Metadata;
            // Returns when no trees are configured or the list is empty.
            if (kopConfiguration.UserAccessibleDirs == null || kopConfiguration.UserAccessibleDirs == null || kopConfiguration.UserAccessibleDirs.Count == 0)
            {
                return;
            }

            // Created on demand, so extraction always has an existing root.
            var optionFolder = new DirectoryInfo(this.optionPackageAccess.GetUserAccessibleDirectory(kopInfoToInstall.Metadata));
            if (!optionFolder.Exists)
            {
                optionFolder.Create();
            }

            // deploy files
            foreach (DirTreeNode dirTreeNode in kopConfiguration.UserAccessibleDirs.SelectMany(GetUserAccessibleDirs).ToList())
            {
                // includePath false drops the node path from entry names, and extractRecursive
                // false limits extraction to entries directly in the node path; the leading folder
                // becomes their subfolder.
                this.ExtractFromKop(dirTreeNode.Path, optionFolder.FullName, zipFile, false, GetLeadingFolder(dirTreeNode.Path, kopConfiguration.UserAccessibleDirs), false);
            }
        }

        private static string GetLeadingFolder(string nodePath, IEnumerable<DirTreeNode> userAccessibleDirTreeNodes)
        {
            // Takes the first top-level node whose Path is a prefix of nodePath.
            var leadingFolder = userAccessibleDirTreeNodes.FirstOrDefault(d => nodePath.StartsWith(d.Path));
            // Top node Path Data/User, Name UserData, with nodePath Data/User/Logs gives
            // UserData\Logs; the top node itself gives UserData.
            return Path.Combine(leadingFolder.Name, nodePath.Substring(leadingFolder.Path.Length).Trim('/').Trim('\\'));
        }

        /// <summary>
        /// Pre-order: the node first, then each subtree in order.
        /// </summary>
        private static ICollection<DirTreeNode> GetUserAccessibleDirs(DirTreeNode dirTreeNode)
        {
            var result = new List<DirTreeNode> { dirTreeNode };
            foreach (DirTreeNode subDirTree in dirTreeNode.SubDirectories)
            {
                result.AddRange(GetUserAccessibleDirs(subDirTree));
            }
            return result;
        }

        /// <summary>
        /// Recursively deletes deletable directories within folder structure given in <c>userAccessibleDirs</c>.
        /// </summary>
        /// <param name="nodeInfo">Node which contains the direcorty information</param>
        /// <param name="parentDir">Directory of the parent node</param>
        /// <remarks>Note that this method does only delete empty directories! E.g. when a misconfigured option package specifies
        /// a directory with index "userStorage/projectDownloadStorage" (deletable) inside the directory with index "userStorage"
        /// (not deletable), the resp. folder will never be deleted because of the not deletable parent.</remarks>
        private void DeleteAllowedDirectories(DirTreeNode nodeInfo, DirectoryInfo parentDir)
        {
            // Folders are located by node Name below the parent folder, not by archive path.
            var currentDir = new DirectoryInfo(Path.Combine(parentDir.FullName, nodeInfo.Name));
            if (!currentDir.Exists)
            {
                // A configured folder missing on disk stops the uninstall with
                // DirectoryNotFoundException.
                throw new DirectoryNotFoundException(currentDir.FullName);
            }

            // Children are handled first, so deletable children are gone before this folder checks
            // for subfolders.
            foreach (DirTreeNode safeInfo in nodeInfo.SubDirectories)
            {
                this.DeleteAllowedDirectories(safeInfo, currentDir);
            }

            // A node that cannot be uninstalled keeps its files and folder; its children were
            // already processed above.
            if (!nodeInfo.CanBeUninstalled)
            {
                return;
            }

            foreach (FileInfo file in currentDir.GetFiles().ToList())
            {
                file.Delete();
            }

            // Any remaining subfolder, such as one kept by a non-deletable child, keeps this
            // folder too.
            if (currentDir.GetDirectories().Length != 0)
            {
                return;
            }

            // The watcher is created before deleting so it can observe the deletion; if the folder
            // still exists afterwards, up to 500 ms are waited for a Deleted change.
            var parentWatcher = new FileSystemWatcher(currentDir.Parent.FullName);
            currentDir.Delete();
            if (Directory.Exists(currentDir.FullName))
            {
                parentWatcher.WaitForChanged(WatcherChangeTypes.Deleted, 500);
            }
        }
    }
}
