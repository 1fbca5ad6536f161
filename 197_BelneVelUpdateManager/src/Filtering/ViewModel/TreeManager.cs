/*
 * Static helpers that keep Parent links, sibling collections and Checked/Enabled flags consistent
 * when condition nodes are added, replaced or removed. TreeWalker checks a predicate over the
 * checked part of a tree. A new node inherits its state from its parent; a replacement node takes
 * over the old node's slot, children and flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    [ExcludeFromCodeCoverage]
    public static class TreeManager
    {
        public static void AddNode([NotNull] IConditionViewModel node,
            [CanBeNull] IConditionViewModel parent,
            [NotNull] ICollection<IConditionViewModel> siblings)
        {
            node.Parent = parent;
            // A root starts checked and enabled. A child copies its parent's checked state and is
            // enabled only if the parent is checked and enabled.
            node.IsChecked = node.Parent == null || node.Parent.IsChecked;
            node.IsEnabled = node.Parent == null ||
                             node.Parent.IsChecked && node.Parent.IsEnabled;
            siblings.Add(node);
        }

        public static void ChangeNode([NotNull] IConditionViewModel newNode,
            [NotNull] IConditionViewModel oldNode,
            [NotNull] IList<IConditionViewModel> siblings)
        {
            newNode.Parent = oldNode.Parent;

            // The old node's children are appended after any children newNode already has and are
            // re-parented to it, then the old node is emptied.
            MoveChildrenToParent(oldNode.ChildrenNodeViewModels, newNode,
                newNode.ChildrenNodeViewModels);
            oldNode.ChildrenNodeViewModels.Clear();

            // With non-empty siblings, oldNode is expected to be in the list; newNode takes the
            // same index.
            if (siblings.Any())
            {
                var index = siblings.IndexOf(oldNode);
                siblings.RemoveAt(index);
                siblings.Insert(index, newNode);
            }

            newNode.IsChecked = oldNode.IsChecked;
            newNode.IsEnabled = oldNode.IsEnabled;
            oldNode.Parent = null;
        }

        public static void RemoveNode([NotNull] IConditionViewModel toBeRemoved,
            [NotNull] ICollection<IConditionViewModel> siblingViewModels)
        {
            toBeRemoved.Parent = null;
            siblingViewModels.Remove(toBeRemoved);
        }

        public static bool TreeWalker(
            [NotNull] IEnumerable<IConditionViewModel> tree,
            [NotNull] Predicate<IConditionViewModel> predicate)
        {
            if (tree == null)
            {
                throw new ArgumentNullException(nameof(tree));
            }

            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            var allChecked = true;
            // Unchecked nodes and their whole subtrees are skipped. Example: a checked valid root
            // with an unchecked invalid child returns true.
            foreach (var item in tree.Where(x => x.IsChecked))
            {
                // Children are walked before the predicate runs, so a failure does not stop the
                // walk of later nodes.
                var childCheck = TreeWalker(item.ChildrenNodeViewModels, predicate);
                allChecked = allChecked && predicate(item) && childCheck;
            }

            return allChecked;
        }

        private static void MoveChildrenToParent([NotNull] IEnumerable<IConditionViewModel> children,
            [CanBeNull] IConditionViewModel parent, [NotNull] ICollection<IConditionViewModel> siblings)
        {
            foreach (var child in children)
            {
                siblings.Add(child);
                child.Parent = parent;
            }
        }
    }
}
