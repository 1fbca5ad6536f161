/*
 * Pairs a destination node with a source node under a merge manager and tags the pair with an
 * element type and an optional list of child pairs.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace BelneVel.Editors.Merge
{
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + "}")]
    internal class MergeElement : IMergeElement
    {
        /// <summary>
        /// Debugger display shows the pair as destination, type and source, using Null for a
        /// missing side, e.g. "Null - &lt;type&gt; - &lt;source&gt;".
        /// </summary>
        private string DebuggerDisplay => $"{Destination?.ToString() ?? "Null"} - {Type} - {Source?.ToString() ?? "Null"}";

        public MergeElement(IMergeNode left, IMergeNode right, IMergeManager manager)
        {
            // The left node becomes the destination and the right node the source.
            this.Destination = left;
            this.Source = right;
            this.Manager = manager;
        }

        #region Public Properties
        public IMergeNode Destination { get; }

        public IMergeManager Manager { get; }

        public IMergeNode Source { get; }

        public ElementType Type { get; set; }

        /// <summary>
        /// Settable and never initialised here, so it stays null until set.
        /// </summary>
        public IList<IMergeElement> InnerElements { get; set; }
        #endregion
    }
}
