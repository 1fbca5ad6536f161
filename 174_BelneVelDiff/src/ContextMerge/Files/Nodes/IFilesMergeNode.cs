/*
 * Defines a file merge tree node that joins the merge node contract with property-change
 * notification and disposal, and links to its directory nodes.
 */
using System;
using System.ComponentModel;
using BelneVel.Merge.UI;

namespace BelneVel.Diff.ContextMerge.Files.Nodes
{
    public interface IFilesMergeNode : IMergeNode, INotifyPropertyChanged, IDisposable
    {
        DirectoryMergeNode RootDirectoryNode { get; }
        DirectoryMergeNode ParentDirectoryNode { get; }
        bool IsSelectionEnabled { get; }
        string MergeDescription { get; }
    }
}
