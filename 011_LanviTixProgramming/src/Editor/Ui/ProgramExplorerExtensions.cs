using TelveVo.UX.Shared;
using LanviTix.Programming.Editor.Ui.Nodes.Explorer;
using LanviTix.ProgrammingCore.Programs;
using System.Collections.Generic;
using TelveVo.Create3D;
using System.Linq;


namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// Provides extensions for the <see cref="ProgramExplorerView"/>
    /// </summary>
    internal static class ProgramExplorerExtensions
    {
        /// <summary>
        /// Returns the directory node for a given directory
        /// </summary>
        /// <param name="tree">The tree from which the node is to be obtain</param>
        /// <param name="directory">The directory</param>
        /// <returns>The directory node or null if it could not be found</returns>
        public static DirectoryNode GetDirectoryNode(this TreeViewEx tree, IManagedDirectory directory)
        {
            // An empty tree has no root; null here means "not found" rather than an exception.
            if (tree.Root == null)
                return null;

            // This is a linear walk over the whole tree on every call, and the first match in
            // traversal order wins.
            return tree.Root.DescendantsAndSelf().OfType<DirectoryNode>().FirstOrDefault(d => d.Directory == directory);
        }

        /// <summary>
        /// Returns the directory node for a given directory path
        /// </summary>
        /// <param name="tree">The tree from which the node is to be obtain</param>
        /// <param name="fullPath">The directory full path</param>
        /// <returns>The directory node or null if it could not be found</returns>
        public static DirectoryNode GetDirectoryNode(this TreeViewEx tree, string fullPath)
        {
            if (tree.Root == null)
                return null;

            // A directory node with a null Directory would throw here, because FullPath is read
            // without a check.
            return tree.Root.DescendantsAndSelf().OfType<DirectoryNode>().FirstOrDefault(d => d.Directory.FullPath == fullPath);
        }

        /// <summary>
        /// Returns the program node for a given program
        /// </summary>
        /// <param name="tree">The tree from which the node is to be obtain</param>
        /// <param name="program">The program </param>
        /// <returns>The program node or null if it could not be found</returns>
        public static ProgramNode GetProgramNode(this TreeViewEx tree, IManagedProgram program)
        {
            if (tree.Root == null)
                return null;

            return tree.Root.DescendantsAndSelf().OfType<ProgramNode>().FirstOrDefault(d => d.Program == program);
        }

        /// <summary>
        /// Maps directories and programs to <see cref="DirectoryNode"/> and <see cref="ProgramNode"/> respectively
        /// </summary>
        /// <param name="tree">The tree from which the nodes are obtained</param>
        /// <param name="objects">The objects to map</param>
        /// <returns>A collection of nodes</returns>
        public static IEnumerable<TreeNodeEx> GetDirectoryAndProgramNodes(this TreeViewEx tree, IEnumerable<object> objects)
        {
            // Each object costs one full tree search, so mapping n objects over m nodes is about n
            // times m steps.
            foreach (var obj in objects)
            {
                if (obj is IManagedDirectory directory)
                {
                    var node = tree.GetDirectoryNode(directory);
                    // Items without a node in the tree are skipped silently, so the result can be
                    // shorter than the input.
                    if (node == null)
                        continue;

                    yield return node;
                }
                else if (obj is IManagedProgram program)
                {
                    var node = tree.GetProgramNode(program);
                    if (node == null)
                        continue;

                    // Other object types are dropped, and the output keeps the input order.
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Returns all the selected directories and programs in the sim scene
        /// </summary>
        /// <param name="selectionManager">The selection manager of the simulation scene</param>
        /// <returns>A collection of directories and programs</returns>
        public static IList<object> GetSelectedDirectoriesAndPrograms(this ISelectionManager selectionManager)
        {
            // A missing selection manager yields an empty list instead of throwing.
            if (selectionManager == null)
            {
                return System.Array.Empty<object>();
            }

            var dirs = selectionManager.GetSelection<IManagedDirectory>();
            var progs = selectionManager.GetSelection<IManagedProgram>();

            // The result lists all directories first, then all programs, whatever order they were
            // selected in.
            var items = new List<object>(dirs.Length + progs.Length);
            items.AddRange(dirs);
            items.AddRange(progs);

            return items;
        }

        /// <summary>
        /// Returns all the selected directories and programs in the explorer view
        /// </summary>
        /// <param name="tree">The tree from which to get the nodes</param>
        /// <returns>A collection of directories and programs</returns>
        public static IList<object> GetSelectedDirectoriesAndPrograms(this TreeViewEx tree)
        {
            var items = new List<object>(tree.SelectedItems.Count);
            // Selected nodes that are neither program nor directory nodes are left out.
            foreach (var item in tree.SelectedItems)
            {
                if (item is ProgramNode programNode)
                {
                    items.Add(programNode.Program);
                }
                else if (item is DirectoryNode directoryNode)
                {
                    items.Add(directoryNode.Directory);
                }
            }

            return items;
        }
    }
}
