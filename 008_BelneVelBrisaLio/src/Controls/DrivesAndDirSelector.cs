/*
 * Shows drives and their folders in a tree that loads a folder's subfolders only when first
 * needed, and reports each selection through SelectedDirectoryChanged. Initialize adds one node
 * per logical drive. AddTreeItem creates each node with its full path as key, its DirectoryInfo as
 * tag, a shell icon and an empty placeholder child. Expanding a node, either by the user or when
 * SelectedPath is set and ExpandPath walks down to a folder, replaces the placeholder with sorted
 * subfolders. It also records the node in expandedNodes so it is loaded only once.
 */
using BelneVel.CoreUtil.IO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.Controls
{
    public partial class DrivesAndDirSelector : UserControl
    {
        /// <summary>
        /// Orders folders by Name using string.CompareTo, which compares by the current culture.
        /// </summary>
        private static readonly Comparison<FileSystemInfo> fileSystemInfoComparer = (a, b) => a.Name.CompareTo(b.Name);
        /// <summary>
        /// Nodes whose children are already loaded; membership decides whether an expansion reads
        /// the disk again.
        /// </summary>
        private readonly IList<TreeNode> expandedNodes = new List<TreeNode>(50);
        /// <summary>
        /// Maps a shell icon index to that icon's position in imageList so each distinct icon is
        /// added once; e.g. if index 4 is seen first it maps to 0, and later folders with index 4
        /// reuse 0.
        /// </summary>
        private readonly Dictionary<long, int> systemImageListIndexToOwnIndex = new Dictionary<long, int>(10);

        public DrivesAndDirSelector()
        {
            this.InitializeComponent();

            this.Initialize();

            // Every selection in the tree, including one made by ExpandPath, is reported as
            // SelectedDirectoryChanged.
            this.treeView.AfterSelect += (sender, e) => { this.FireSelectedDirectoryChanged(); };
        }

        public event System.EventHandler SelectedDirectoryChanged;

        public string SelectedPath
        {
            get
            {
                // Null when nothing is selected or when the selected node's tag is not a
                // DirectoryInfo.
                if (this.treeView.SelectedNode == null)
                {
                    return null;
                }

                var selDir = this.treeView.SelectedNode.Tag as DirectoryInfo;
                if (selDir != null)
                {
                    return selDir.FullName;
                }

                return null;
            }

            set
            {
                // Null or empty values are ignored and keep the current selection; ExpandPath also
                // ignores paths that do not exist.
                if (!string.IsNullOrEmpty(value))
                {
                    this.ExpandPath(value);
                }
            }
        }

        /// <summary>
        /// Refresh the tree including the available drives.
        /// </summary>
        public void RefreshDrives()
        {
            // Captured before Initialize discards all nodes, then reselected by path through the
            // setter; if the folder no longer exists, nothing ends up selected.
            var oldValue = this.SelectedPath;
            this.Initialize();
            this.SelectedPath = oldValue;
        }

        /// <summary>
        /// Refresh the current directory (fire event for refreshing the content).
        /// </summary>
        public void RefreshTree()
        {
            // Reloads no folders in the tree; it only raises SelectedDirectoryChanged for the
            // current selection.
            this.FireSelectedDirectoryChanged();
        }

        /// <summary>
        /// Loads all subdirectories of the parent if they are not loaded yet, marks the parent
        /// expanded and returns the node of the matching subdirectory. Any failure returns
        /// null.
        /// </summary>
        private TreeNode AddSubDirToNode(TreeNode parentNode, string subDirPath)
        {
            var parentDirectoryInfo = parentNode.Tag as DirectoryInfo;

            if (parentDirectoryInfo == null)
            {
                return null;
            }

            try
            {
                // An already loaded parent keeps its children; otherwise the placeholder is
                // removed and all subfolders are added in name order.
                if (!this.expandedNodes.Contains(parentNode))
                {
                    parentNode.Nodes.Clear();
                    FileSystemInfo[] dirs = parentDirectoryInfo.GetDirectories();
                    Array.Sort(dirs, fileSystemInfoComparer);
                    foreach (var dir in dirs)
                    {
                        this.AddTreeItem(dir, parentNode.Nodes);
                    }

                    this.expandedNodes.Add(parentNode);
                }

                // subDirPath is used as a search pattern; the match's FullName is the key
                // AddTreeItem gave the child, e.g. parent C:\Users and Public give key
                // C:\Users\Public.
                var subDirectoryInfo = parentDirectoryInfo.GetDirectories(subDirPath).FirstOrDefault();
                return subDirectoryInfo == null ? null : parentNode.Nodes[subDirectoryInfo.FullName];
            }
            catch (System.Exception)
            {
            }

            // Reached when any step throws, such as a folder that cannot be read; ExpandPath then
            // stops its walk.
            return null;
        }

        private TreeNode AddTreeItem(FileSystemInfo directoryInfo, TreeNodeCollection nodes)
        {
            if (directoryInfo == null)
            {
                return null;
            }

            try
            {
                // Roots are labelled with their full path, other folders with their own name.
                var name = this.IsRootDirectory(directoryInfo) ? directoryInfo.FullName : directoryInfo.Name;
                // The full path becomes the node key that AddSubDirToNode and ExpandPath look
                // nodes up by.
                var newNode = nodes.Add(directoryInfo.FullName, name);
                newNode.Tag = directoryInfo;

                var handle = IntPtr.Zero;
                // handle receives an icon handle that this method must release; the returned index
                // identifies the shell icon.
                var systemIndex = Win32.GetIconIndex(directoryInfo.FullName, ref handle, IconTypes.SmallIcon);
                // Only the first folder with a given system index adds an image; later ones reuse
                // its mapped position.
                if (!this.systemImageListIndexToOwnIndex.ContainsKey(systemIndex))
                {
                    var icon = Icon.FromHandle(handle);
                    this.imageList.Images.Add(icon);
                    this.systemImageListIndexToOwnIndex.Add(systemIndex, this.imageList.Images.Count - 1);
                }

                // Released whether or not a new image was added.
                if (handle != IntPtr.Zero)
                {
                    Win32.DestroyIcon(handle);
                }

                newNode.ImageIndex = newNode.SelectedImageIndex = this.systemImageListIndexToOwnIndex[systemIndex];
                // The placeholder gives the node a child so it can be expanded; the first load
                // replaces it with real subfolders.
                newNode.Nodes.Add(string.Empty);

                return newNode;
            }
            catch (System.Exception)
            {
            }

            // Any failure returns null; if it happens after nodes.Add, the node stays in the tree.
            return null;
        }

        private void ExpandPath(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    return;
                }

                // Skips the walk when the selected node already stands for path.
                if (this.IsNodeAlreadySelected(this.treeView.SelectedNode, path))
                {
                    return;
                }

                // Restored in the finally block on every exit, the early returns included.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Finds the drive node by its root key, creating it when Initialize did not list
                // that root.
                var parenetNode = this.treeView.Nodes[Path.GetPathRoot(path)] ??
                                  this.AddTreeItem(new DirectoryInfo(Path.GetPathRoot(path)), this.treeView.Nodes);

                if (parenetNode != null)
                {
                    // Strips the root and splits the rest into folder names; e.g. C:\Data\Logs
                    // gives root C:\ and the items Data then Logs, each resolved one level deeper.
                    foreach (var pathItem in path.Replace(Path.GetPathRoot(path), string.Empty)
                                                 .Split(new[] { Path.DirectorySeparatorChar },
                                                        StringSplitOptions.RemoveEmptyEntries))
                    {
                        parenetNode = this.AddSubDirToNode(parenetNode, pathItem);
                        if (parenetNode == null)
                        {
                            // A missing or unreadable level ends the walk and leaves the earlier
                            // selection.
                            return;
                        }
                    }

                    // Selecting raises AfterSelect and thus SelectedDirectoryChanged.
                    this.treeView.SelectedNode = parenetNode;
                    parenetNode.EnsureVisible();
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        private bool IsNodeAlreadySelected(TreeNode selectedNode, string path)
        {
            if (selectedNode == null)
            {
                return false;
            }

            var normlizedPath = PathExtended.NormalizePath(path);
            // Node names are full paths, so matching normalized forms without regard to case means
            // the target is already selected.
            if (string.Equals(PathExtended.NormalizePath(selectedNode.Name),
                              normlizedPath,
                              StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Also counts as selected when the selected node is a drive root and path is that same
            // root.
            if (string.Equals(PathExtended.NormalizePath(selectedNode.Name),
                              Path.GetPathRoot(normlizedPath),
                              StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(Path.GetPathRoot(normlizedPath), normlizedPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private void FireSelectedDirectoryChanged()
        {
            if (this.SelectedDirectoryChanged != null)
            {
                this.SelectedDirectoryChanged(this, EventArgs.Empty);
            }
        }

        private void Initialize()
        {
            // expandedNodes is cleared with the nodes so it holds no node of the old tree.
            this.treeView.Nodes.Clear();
            this.expandedNodes.Clear();

            foreach (var drive in Environment.GetLogicalDrives())
            {
                this.AddTreeItem(new DirectoryInfo(drive), this.treeView.Nodes);
            }
        }

        private bool IsRootDirectory(FileSystemInfo directoryInfo)
        {
            // E.g. C:\ equals its own root, while C:\Data does not.
            return directoryInfo.FullName == Path.GetPathRoot(directoryInfo.FullName);
        }

        private void OnTreeViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            var clickedNode = e.Node;

            if (clickedNode == null)
            {
                e.Cancel = true;
                return;
            }

            // Loaded nodes expand with their existing children, without reading the disk.
            if (this.expandedNodes.Contains(clickedNode))
            {
                return;
            }

            var directoryInfo = clickedNode.Tag as DirectoryInfo;
            if (directoryInfo == null)
            {
                // Nodes without a DirectoryInfo tag are not expanded.
                e.Cancel = true;
                return;
            }

            clickedNode.Nodes.Clear();
            try
            {
                var dirs = directoryInfo.GetDirectories();
                // Through array covariance dirsTmp is the same array as dirs, so sorting it also
                // orders the loop below.
                FileSystemInfo[] dirsTmp = dirs;
                Array.Sort(dirsTmp, fileSystemInfoComparer);

                foreach (var dir in dirs)
                {
                    this.AddTreeItem(dir, clickedNode.Nodes);
                }

                // Recorded only after all children are added; if GetDirectories throws, the node
                // stays unrecorded and AddSubDirToNode loads it again later.
                this.expandedNodes.Add(clickedNode);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
