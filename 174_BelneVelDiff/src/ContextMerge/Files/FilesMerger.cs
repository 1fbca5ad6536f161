/*
 * Builds a tree of merge nodes from a target and a source directory, then turns that tree into
 * ordered merge actions. ComputeChanges pairs the entries of both sides by name and recurses into
 * subdirectories. It then runs Update, which has each file node and then each directory node work
 * out its merge action with the given comparer. ExecuteMergeOperations later walks the same tree
 * and turns each visible node's action and chosen side into IMergeAction objects in execution
 * order. It runs them one by one while reporting progress, and the only state the class keeps is
 * the dispatcher it hands to delete actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Diff.ContextMerge.Files.IO;
using BelneVel.Diff.ContextMerge.Files.MergeActions;
using BelneVel.Diff.ContextMerge.Files.Nodes;
using BelneVel.Diff.Properties;
using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.Diff.ContextMerge.Files
{
    /// <summary>
    ///     Provides file merge and copy operations.
    /// </summary>
    public class FilesMerger
    {
        /// <summary>
        /// Passed only to the file and directory delete actions; nothing else in this class uses
        /// it.
        /// </summary>
        private readonly IDispatcher dispatcher;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FilesMerger" /> class.
        /// </summary>
        /// <param name="dispatcher">A dispatcher for thread invoke.</param>
        public FilesMerger(IDispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        /// <summary>
        ///     Compares the changes between two directories and provides the results in a <see cref="DirectoryMergeNode" />.
        /// </summary>
        /// <param name="targetRoot">The directory of the target.</param>
        /// <param name="sourceRoot">The directory of the source.</param>
        /// <param name="comparer">The used file comparer implementation.</param>
        /// <returns>The directory merge node.</returns>
        public DirectoryMergeNode ComputeChanges(
            [NotNull] IDirectory targetRoot,
            [NotNull] IDirectory sourceRoot,
            [NotNull] IFileComparer comparer)
        {
            if (targetRoot == null)
            {
                throw new ArgumentNullException("targetRoot");
            }

            if (sourceRoot == null)
            {
                throw new ArgumentNullException("sourceRoot");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // The root node has no parent and takes its icon from the target root; it gets its
            // children before any merge action is computed.
            var merge = new DirectoryMergeNode(null, targetRoot, sourceRoot, targetRoot.Icon);

            // Update must follow AddChildren because it walks the children lists that AddChildren
            // fills.
            AddChildren(targetRoot, sourceRoot, merge);
            Update(merge, comparer);

            return merge;
        }

        /// <summary>
        ///     Executes the merge and copy operations of a <see cref="DirectoryMergeNode" /> graph.
        /// </summary>
        /// <param name="merge">The directory merge node.</param>
        /// <param name="comparer">The file comparar implementation.</param>
        /// <param name="progress">The merge progress UI (optional).</param>
        public void ExecuteMergeOperations(
            DirectoryMergeNode merge, 
            IFileComparer comparer,
            IMergeProgress progress)
        {
            // Actions are collected in the order the tree walk queues them and are executed in
            // that same order.
            var mergeActions = new List<IMergeAction>();

            BuildMergeExecuteActions(merge, comparer, mergeActions);

            // Only actions flagged IsActiveChange count towards progress; the others still run but
            // don't move the counter. For example, five queued actions of which three are active
            // give a total of 3.
            var mergeActivityCount = mergeActions.Count(c => c.IsActiveChange);
            var executedCount = 0;

            // Progress is reported only when there are at least two active changes and a progress
            // UI was given. The first report shows 0 done before any action runs, so with 3 active
            // changes the reports go 0, 1, 2, 3 of 3.
            if (mergeActivityCount > 1 && progress != null)
            {
                progress.Update(string.Format(Resources.ChangesDone, executedCount, mergeActivityCount));
            }

            foreach (var action in mergeActions)
            {
                // An exception from an action ends the loop, so the actions after it are not run.
                action.Execute();

                if (action.IsActiveChange)
                {
                    executedCount++;

                    if (mergeActivityCount > 1 && progress != null)
                    {
                        progress.Update(string.Format(Resources.ChangesDone, executedCount, mergeActivityCount));
                    }
                }
            }
        }

        /// <summary>
        ///     Updates the merge actions of a previously computed merge node.
        /// </summary>
        /// <param name="mergeNode">The merge node.</param>
        /// <param name="comparer">The file comparer implementation.</param>
        public void Update(DirectoryMergeNode mergeNode, IFileComparer comparer)
        {
            // CancellationToken.None can never be cancelled, so this overload always updates the
            // whole tree.
            Update(mergeNode, comparer, CancellationToken.None);
        }

        /// <summary>
        ///     Updates the merge actions of a previously computed merge node.
        /// </summary>
        /// <param name="mergeNode">The merge node.</param>
        /// <param name="comparer">The file comparer implementation.</param>
        /// <param name="cancellationToken">Optional cancellationToken to cancel this operation.</param>
        public void Update(
            DirectoryMergeNode mergeNode,
            IFileComparer comparer,
            CancellationToken cancellationToken)
        {
            UpdateMergeActions(mergeNode, comparer, cancellationToken);

            // UpdateMergeActions stops early without throwing when it sees cancellation; this
            // check turns a cancellation requested during or after the walk into an
            // OperationCanceledException for the caller.
            cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Pairs the entries of two directories by name, ignoring case, and adds one child node per
        /// name to parent, recursing into subdirectories. Either side may be null, as for a
        /// directory that exists on one side only, and it is then treated as empty. Two entries on
        /// one side whose names differ only by case make ToDictionary throw an ArgumentException.
        /// </summary>
        private static void AddChildren(IDirectory target, IDirectory source, DirectoryMergeNode parent)
        {
            var targetDirectories = target == null
                ? new Dictionary<string, IDirectory>(0)
                : target.GetDirectories().ToDictionary(f => f.Name, StringComparer.OrdinalIgnoreCase);
            var targetFiles = target == null
                ? new Dictionary<string, IFile>(0)
                : target.GetFiles().ToDictionary(f => f.Name, StringComparer.OrdinalIgnoreCase);

            var sourceDirectories = source == null
                ? new Dictionary<string, IDirectory>(0)
                : source.GetDirectories().ToDictionary(f => f.Name, StringComparer.OrdinalIgnoreCase);
            var sourceFiles = source == null
                ? new Dictionary<string, IFile>()
                : source.GetFiles().ToDictionary(f => f.Name, StringComparer.OrdinalIgnoreCase);

            // Directories are added before files, and each group is sorted by name, so a node's
            // children list holds its subdirectories first. For example, target {a, B} and source
            // {b, c} give the nodes a, B and c. Here B pairs with b, while a and c have null on
            // the missing side.
            foreach (var directory in targetDirectories.Keys.Union(sourceDirectories.Keys, StringComparer.OrdinalIgnoreCase)
                .OrderBy(f => f))
            {
                IDirectory targetDir;
                targetDirectories.TryGetValue(directory, out targetDir);

                IDirectory sourceDir;
                sourceDirectories.TryGetValue(directory, out sourceDir);

                // The icon comes from the target side when it exists, otherwise from the source.
                var node = new DirectoryMergeNode(
                    parent, 
                    targetDir, 
                    sourceDir, 
                    targetDir?.Icon ?? sourceDir?.Icon);

                parent.ChildrenList.Add(node);

                // Recurses with the pair, so for a directory missing on one side, every entry
                // inside it pairs with null.
                AddChildren(targetDir, sourceDir, node);
            }

            foreach (var file in targetFiles.Keys.Union(sourceFiles.Keys, StringComparer.OrdinalIgnoreCase)
                .OrderBy(f => f))
            {
                IFile targetFile;
                targetFiles.TryGetValue(file, out targetFile);

                IFile sourceFile;
                sourceFiles.TryGetValue(file, out sourceFile);

                var node = new FileMergeNode(
                    parent, 
                    targetFile, 
                    sourceFile, 
                    targetFile?.Icon ?? sourceFile?.Icon);

                parent.ChildrenList.Add(node);
            }
        }

        /// <summary>
        /// Walks the tree depth first. File nodes compute their action with the comparer, and
        /// directory nodes recurse; a directory's own UpdateMergeAction runs only after all its
        /// children. A child that is neither a file node nor a directory node throws. On
        /// cancellation the remaining children are skipped, but the current directory's update
        /// still runs.
        /// </summary>
        private static void UpdateMergeActions(
            DirectoryMergeNode mergeNode, 
            IFileComparer comparer,
            CancellationToken cancellationToken)
        {
            foreach (var node in mergeNode.Children)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                var fileNode = node as FileMergeNode;
                if (fileNode != null)
                {
                    fileNode.UpdateMergeAction(comparer);
                }
                else
                {
                    var directoryNode = node as DirectoryMergeNode;
                    if (!(node is DirectoryMergeNode))
                    {
                        throw new InvalidOperationException(
                            string.Format("Unexpected node type \"{0}\".", node?.GetType()));
                    }

                    UpdateMergeActions(directoryNode, comparer, cancellationToken);
                }
            }

            mergeNode.UpdateMergeAction();
        }

        /// <summary>
        /// Appends the actions for one node and its subtree. An invisible node, or one whose action
        /// is None, is skipped together with its whole subtree.
        /// </summary>
        private void BuildMergeExecuteActions(
            IMergeNode node,
            IFileComparer fileComparer,
            ICollection<IMergeAction> mergeActions)
        {
            if (!node.IsVisible)
            {
                return;
            }

            if (node.MergeAction == MergeAction.None)
            {
                return;
            }

            var directoryNode = node as DirectoryMergeNode;
            FileMergeNode fileNode = null;

            if (directoryNode == null)
            {
                fileNode = node as FileMergeNode;
            }

            if (directoryNode == null && fileNode == null)
            {
                throw new InvalidOperationException(string.Format("Unexpected node type \"{0}\".", node.GetType()));
            }

            if (fileNode != null)
            {
                // SourceSelected is a three-state choice: null means neither side, true means the
                // source side and false means the target side.
                if (fileNode.SourceSelected == null)
                {
                    // Skip "Nothing" selected.
                    return;
                }

                switch (fileNode.MergeAction)
                {
                    case MergeAction.Change:
                        // Taking the source side uses the source temp copy when it differs from
                        // the original file, and the plain change action otherwise.
                        if (fileNode.SourceSelected.Value)
                        {
                            if (fileNode.SourceTempDiffersToOriginal)
                            {
                                mergeActions.Add(
                                    new ChangeTempFileAction(fileNode, fileComparer, fileNode.GetSourceTempFile()));
                            }
                            else
                            {
                                mergeActions.Add(new ChangeFileAction(fileNode, fileComparer));
                            }
                        }
                        else
                        {
                            // Keeping the target side queues an action only when the target temp
                            // copy differs from the original and selection is enabled; otherwise
                            // the target is left as it is.
                            if (fileNode.TargetTempDiffersToOriginal && fileNode.IsSelectionEnabled)
                            {
                                mergeActions.Add(
                                    new ChangeTempFileAction(fileNode, fileComparer, fileNode.GetTargetTempFile()));
                            }
                        }

                        break;
                    case MergeAction.Add:
                        // For an added file only the source side queues an action; false leaves
                        // the file out.
                        if (fileNode.SourceSelected.Value)
                        {
                            if (fileNode.SourceTempDiffersToOriginal)
                            {
                                mergeActions.Add(
                                    new AddTempFileAction(fileNode, fileComparer, fileNode.GetSourceTempFile()));
                            }
                            else
                            {
                                mergeActions.Add(new AddFileAction(fileNode, fileComparer));
                            }
                        }

                        break;
                    case MergeAction.Delete:
                        // A file delete is queued only when the source side is chosen.
                        if (fileNode.SourceSelected.Value)
                        {
                            mergeActions.Add(new DeleteFileAction(fileNode, dispatcher));
                        }

                        break;
                }

                return;
            }

            switch (directoryNode.MergeAction)
            {
                case MergeAction.Change:
                    // The children are queued before the directory's own change action, so that
                    // action runs after everything inside it.
                    foreach (var clidrenNode in directoryNode.Children)
                    {
                        this.BuildMergeExecuteActions(clidrenNode, fileComparer, mergeActions);
                    }

                    mergeActions.Add(new ChangeDirectoryAction(directoryNode));
                    break;
                case MergeAction.Add:
                    // A null choice doesn't block the add; only an explicit false does. The
                    // directory action is queued before its children, so it runs before any action
                    // inside it.
                    if (directoryNode.SourceSelected != null && !directoryNode.SourceSelected.Value)
                    {
                        break;
                    }

                    mergeActions.Add(new AddDirectoryAction(directoryNode));

                    foreach (var clidrenNode in directoryNode.Children)
                    {
                        this.BuildMergeExecuteActions(clidrenNode, fileComparer, mergeActions);
                    }

                    break;
                case MergeAction.Delete:
                    if (directoryNode.SourceSelected != null && !directoryNode.SourceSelected.Value)
                    {
                        break;
                    }

                    // The children are queued even when SourceSelected is null. The directory
                    // delete itself needs an explicit true and comes after its children, so their
                    // actions run first.
                    foreach (var clidrenNode in directoryNode.Children)
                    {
                        this.BuildMergeExecuteActions(clidrenNode, fileComparer, mergeActions);
                    }

                    if (directoryNode.SourceSelected != null && directoryNode.SourceSelected.Value)
                    {
                        mergeActions.Add(new DeleteDirectoryAction(directoryNode, dispatcher));
                    }

                    break;
            }
        }
    }
}
