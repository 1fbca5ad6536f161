/*
 * Adapts a KRL syntax node to the merge view's IMergeNode; its position comes from the node, and
 * ToKrl renders it for display and debugging.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using BelneVel.Editors.Merge;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Merge
{
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + "}")]
    internal class KrlMergeNode : IMergeNode
    {
        [NotNull] private readonly IKrlNode node;

        public bool RenderSelection { get; internal set; } = true;
        public KrlMergeNode([NotNull] IKrlNode node)
        {
            if (node == null) throw new ArgumentNullException(nameof(node));

            this.node = node;
        }

        public int Column => node.Column;

        /// <summary>
        /// Set by KrlMergeManager once the owning element exists.
        /// </summary>
        public IMergeElement Element { get; internal set; }

        /// <summary>
        /// Treats the node as single-line: the length is the column span, so columns 3 to 9 give 6.
        /// </summary>
        public int Length => node.EndColumn - node.Column;

        public int Line => node.Line;

        [NotNull]
        public IKrlNode Node => node;

        [UsedImplicitly] private string DebuggerDisplay => node.ToKrl();

        public override string ToString()
        {
            return node.ToKrl();
        }
    }
}
