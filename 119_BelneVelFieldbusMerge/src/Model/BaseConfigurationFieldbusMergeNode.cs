/*
 * Builds, for a node of the fieldbus merge tree, a nested list of difference entries drawn only
 * from children whose configurations differ. Added or removed children become flat entries, while
 * any other child is asked in turn for its own entries, so the result follows the shape of the
 * merge tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Merge;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model
{
    internal abstract class BaseConfigurationFieldbusMergeNode : BaseFieldbusMergeNode, IDifferenceDetailsProvider
    {
        protected BaseConfigurationFieldbusMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source) : base(parent, target, source)
        {
        }

        /// <summary>
        /// Yields results lazily, one entry per qualifying child. The filter is not applied at this
        /// level and is only handed down to each nested call.
        /// </summary>
        public virtual IEnumerable<IDifferenceInformation> GetDifferenceInformation(
            Predicate<DifferenceInformationType> filter)
        {
            foreach (var node in Children.Where(x => x.AreConfigurationsDifferent))
            {
                // A child that cannot report details is skipped entirely, even when its
                // configuration differs.
                var child = node as IDifferenceDetailsProvider;
                if (child == null)
                {
                    continue;
                }

                switch (node.GetMergeAction())
                {
                    // Add and Remove produce only the child's name and status, with no nested
                    // entries.
                    case MergeAction.Add:
                        yield return new DifferenceInformation(node.Name, DifferenceHelpers.ConvertDiffStatus(node.GetMergeAction()));
                        break;
                    case MergeAction.Remove:
                        yield return new DifferenceInformation(node.Name, DifferenceHelpers.ConvertDiffStatus(node.GetMergeAction()));
                        break;
                    default:
                        // Any other action recurses, so the child's own differences become this
                        // entry's children.
                        yield return new DifferenceInformation(node.Name,
                            child.GetDifferenceInformation(filter), DifferenceHelpers.ConvertDiffStatus(node.GetMergeAction()));
                        break;
                }
            }
        }
    }
}
