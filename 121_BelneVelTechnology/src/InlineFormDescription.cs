/*
 * Node of the inline form tree that InlineFormManager builds from configuration. Children are
 * sorted with InlineFormDescriptionComparer when the node is created and kept in InternalChildren,
 * a mutable list the manager prunes on clones. Children returns a new array on every read. Clone
 * copies a node and, recursively, only those children that pass the filter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BelneVel.Technology
{
    [DebuggerDisplay("{DisplayName} Provider:{Provider}; Option:{Option}; Command:{Command}")]
    internal class InlineFormDescription : IInlineFormDescription
    {
        public InlineFormDescription(IEnumerable<InlineFormDescription> children)
        {
            // Null children give an empty list, so InternalChildren is never null.
            InternalChildren = children?.OrderBy(x=>x, new InlineFormDescriptionComparer()).ToList() ?? new List<InlineFormDescription>(0);
        }

        public string Option { get; set; }

        public string Provider { get; set; }

        public string Command { get; set; }

        public string Variant { get; set; }

        public int MergeOrder { get; set; }

        public IReadOnlyList<IInlineFormDescription> Children => InternalChildren.Cast<IInlineFormDescription>().ToArray();

        public InlineFormActions Actions { get; set; }

        public string DisplayName { get; set; }

        internal IList<InlineFormDescription> InternalChildren { get; }

        /// <summary>
        /// The filter is applied only to descendants, never to the node being cloned.
        /// </summary>
        public InlineFormDescription Clone(Predicate<InlineFormDescription> filter) =>
            new InlineFormDescription(FilterAndCloneChildren(filter))
            {
                DisplayName = DisplayName, Provider = Provider, Actions = Actions, Command = Command, Option = Option, Variant = Variant, MergeOrder = MergeOrder
            };

        private IEnumerable<InlineFormDescription> FilterAndCloneChildren(Predicate<InlineFormDescription> filter)
        {
            foreach (InlineFormDescription descriptionChildren in InternalChildren.Where(x => filter(x)))
            {
                yield return descriptionChildren.Clone(filter);
            }
        }
    }
}
