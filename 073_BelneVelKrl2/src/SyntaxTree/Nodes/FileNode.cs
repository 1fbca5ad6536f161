/*
 * Root of a file's tree that raises its Changed event when a change notification reaches it, and
 * shows the file name, or "File" when unset, as display name.
 */
using System;
using System.Diagnostics;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Defines the root node of a KRL file.
    /// </summary>
    [DebuggerDisplay("Root")]
    internal class FileNode : VirtualSyntaxNode, IFileNode, ICompressibleNode
    {
        public override string DisplayName
        {
            get { return FileName ?? "File"; }
        }

        public event EventHandler Changed;

        public string FileName { get; set; }

        /// <summary>
        /// Text changes anywhere below bubble up through NotifyChanged to this override, so
        /// subscribers hear of edits in any descendant.
        /// </summary>
        protected override void OnChanged()
        {
            RaiseChanged();
        }

        public override int Length => 0;

        protected virtual void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
