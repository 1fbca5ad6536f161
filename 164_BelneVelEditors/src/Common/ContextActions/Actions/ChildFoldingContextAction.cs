/*
 * Context action that gives one fold state to a group of nested folding sections at once.
 * Executing it collapses all given sections when expand is false and expands them all when it is
 * true. FoldingContextAction creates these as child entries, each holding the section it toggles
 * together with a growing number of the sections before it in the list. The title counts every
 * section but one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Common.ContextActions.Actions
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Klappt oder expandiert mehrere Faltungen der aktiven Zeile und ihrer Unterordnung.
    /// </summary>
    public class ChildFoldingContextAction
        : IContextAction
    {
        private readonly bool expand;

        [NotNull]
        private readonly IReadOnlyCollection<LandaliaFoldingSection> foldingSections;

        public string Id { get; }
            = "FoldingContextAction";

        public int Priority { get; }
            = -10;

        public ChildFoldingContextAction(
            [NotNull] IReadOnlyCollection<LandaliaFoldingSection> foldingSections,
            bool expand)
        {
            if (foldingSections == null)
            {
                throw new ArgumentNullException("foldingSections");
            }

            this.expand = expand;
            // ToArray takes a snapshot, so later changes to the caller's collection do not change
            // which sections Execute touches.
            this.foldingSections = foldingSections.ToArray();
        }

        public string Title
        {
            get
            {
                // One section is left out of the count. Two sections give the singular title, and
                // four give the plural format filled with 3.
                var count = this.foldingSections.Count - 1;
                if (count == 1)
                {
                    return Resources.SingleSuperiorFolding;
                }
                return string.Format(Resources.MultipleSuperiorFoldings, count);
            }
        }

        public object Image { get; }

        public bool IsExecutable
        {
            get { return true; }
        }

        public void Execute(EditorContext context)
        {
            foreach (var section in this.foldingSections)
            {
                // The folded state is the inverse of expand, applied to every section in the
                // group.
                section.IsFolded = !this.expand;
            }
        }

        public void Reset()
        {
        }

        public IEnumerable<IContextAction> GetChildActions(EditorContext context)
        {
            // Group actions have no further sub-entries.
            yield break;
        }
    }
}
