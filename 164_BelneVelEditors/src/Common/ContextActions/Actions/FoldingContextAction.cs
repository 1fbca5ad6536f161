/*
 * Context action that toggles the last folding section of the given list, which is the one
 * starting on the caret line. While that section is open, it offers child actions that fold it
 * together with one, two or more of the sections before it in the list. The title shows the
 * opposite of the section's current state.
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
    /// Klappt oder expandiert eine Faltung.
    /// </summary>
    public class FoldingContextAction
        : IContextAction
    {
        [NotNull]
        private readonly IReadOnlyCollection<LandaliaFoldingSection> foldingSections;

        private readonly LandaliaFoldingSection foldingSection;

        public string Id { get; }
            = "FoldingContextAction";

        public int Priority { get; }
            = -100;

        public FoldingContextAction([NotNull] IReadOnlyCollection<LandaliaFoldingSection> foldingSections)
        {
            if (foldingSections == null)
            {
                throw new ArgumentNullException("foldingSections");
            }

            this.foldingSections = foldingSections.ToArray();
            // An empty list leaves this null, and IsExecutable reports that case.
            this.foldingSection = foldingSections.LastOrDefault();
        }

        public string Title
        {
            get { return this.ComputeTitle(); }
        }

        private string ComputeTitle()
        {
            // A folded section offers to expand, and an open one offers to collapse.
            return this.foldingSection.IsFolded
                ? Resources.ExpandFold
                : Resources.CollapseFold;
        }

        public object Image { get; }

        public bool IsExecutable
        {
            get { return this.foldingSection != null; }
        }

        public void Execute(EditorContext context)
        {
            this.foldingSection.IsFolded = !this.foldingSection.IsFolded;
        }

        public void Reset()
        {
        }

        public IEnumerable<IContextAction> GetChildActions(EditorContext context)
        {
            // A folded section offers no group actions.
            if (this.foldingSection.IsFolded)
            {
                yield break;
            }

            // With three sections [a, b, c], i = 1 yields a child for [b, c], then i = 0 yields
            // one for [a, b, c]. With a single section the loop does not run.
            for (var i = this.foldingSections.Count - 2; i >= 0; i--)
            {
                var foldings = this.foldingSections.Skip(i).ToArray();
                // IsFolded is always false at this point, so every child action collapses its
                // group.
                yield return new ChildFoldingContextAction(foldings, this.foldingSection.IsFolded);
            }
        }
    }
}
