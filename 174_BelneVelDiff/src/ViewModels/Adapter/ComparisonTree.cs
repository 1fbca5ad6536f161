/*
 * Flattens every descendant of a root IComparisonResult into a set, so a subtree can be searched
 * without recursion and parts of it can be detached as trees of their own. Enumerating the tree
 * yields those descendants but never Root. Remove takes a result and all of its descendants out of
 * the set and returns a new tree rooted at that result, which fills itself from the result's own
 * sub-results. HasChanges caches whether any descendant changed, and Remove clears that cache.
 * IsActualObjectSelected reads or writes the choice across Root and every descendant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
    [DebuggerDisplay("DisplayName = {DisplayName} ChangeType = {Root.ChangeType} IsActualObjectSelected = {IsActualObjectSelected}")]
    public class ComparisonTree : IEnumerable<IComparisonResult>
    {
        /// <summary>
        /// Keys are the descendants of Root, not Root itself; the values are never used and stay
        /// null.
        /// </summary>
        private readonly Dictionary<IComparisonResult, ComparisonTree> entries =
           new Dictionary<IComparisonResult, ComparisonTree>();
        /// <summary>
        /// Cache for ChildrenHaveChanges; null means it is recomputed on the next read.
        /// </summary>
        public bool? childrenHaveChanges;

        public ComparisonTree(IComparisonResult root)
           : this(root, true)
        {
        }

        private ComparisonTree(IComparisonResult root, bool fillChildren)
        {
            Root = root;

            if (fillChildren)
                FillStructure(root);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IComparisonResult> GetEnumerator()
        {
            return entries.Keys.GetEnumerator();
        }

        private bool ChildrenHaveChanges
        {
            get
            {
                // Entries already hold every descendant, so checking each one's own HasChanges
                // covers the whole subtree.
                if (!childrenHaveChanges.HasValue) 
                    childrenHaveChanges = this.Any(c => c.HasChanges);

                return childrenHaveChanges.Value;
            }
        }

        public int Count
        {
            get { return entries.Count; }
        }

        public string DisplayName
        {
            get { return Root.DisplayName; }
        }

        public bool HasChanges
        {
            get { return Root.HasChanges || ChildrenHaveChanges; }
        }

        public bool? IsActualObjectSelected
        {
            get {
                // A null root reports false, not null; otherwise the root's value is returned only
                // if every descendant agrees, so a true root with one false descendant gives null.
                var isActualObjectSelected = Root.IsActualObjectSelected;
                if (isActualObjectSelected == null)
                    return false;
                
                foreach (var item in entries.Keys)
                {
                    if (isActualObjectSelected != item.IsActualObjectSelected)
                        return null;
                }
                return isActualObjectSelected;
            }
            set {
                // Writes the same value to Root and to each descendant.
                Root.IsActualObjectSelected = value;
                foreach (var item in entries.Keys)
                    item.IsActualObjectSelected = value;
            }
        }

        public object Object
        { get; set; }

        public IComparisonResult Root
        { get; private set; }
        
        /// <summary>
        /// Breadth-first, lazy walk over all descendants of the given result; it reads neither
        /// entries nor Root.
        /// </summary>
        public IEnumerable<IComparisonResult> PeekChildren(IComparisonResult comparisonResult)
        {
            var childQueue = new Queue<IComparisonResult>(comparisonResult.SubResults);
            while (childQueue.Count > 0)
            {
                var child = childQueue.Dequeue();
                EnqueueChildren(childQueue, child);

                yield return child;
            }
        }

        public ComparisonTree Remove(IComparisonResult result, bool? setActualObject)
        {
            // Root and results already removed are not keys, so they give null and leave the tree
            // unchanged.
            if (entries.Remove(result)) 
            {
                childrenHaveChanges = null;
                if (result.SubResults.Count > 0)
                {
                    var children = new Queue<IComparisonResult>(result.SubResults);
                    while (children.Count > 0)
                    {
                        var child = children.Dequeue();
                        // Every descendant of the removed result takes setActualObject, while the
                        // result itself keeps its value.
                        child.IsActualObjectSelected = setActualObject;
                        EnqueueChildren(children, child);
                        entries.Remove(child);
                    }
                }
                // The new tree refills from result, so it holds the same descendants just taken
                // out of this one.
                return new ComparisonTree(result);
            }
            return null;
        }

        public ComparisonTree Remove(IComparisonResult result)
        {
            // Works like the overload above but leaves every selection as it is.
            if (entries.Remove(result))
            {
                childrenHaveChanges = null;
                if (result.SubResults.Count > 0)
                {
                    var children = new Queue<IComparisonResult>(result.SubResults);
                    while (children.Count > 0)
                    {
                        var child = children.Dequeue();
                        EnqueueChildren(children, child);

                        entries.Remove(child);
                    }
                }
                return new ComparisonTree(result);
            }
            return null;
        }

        private static void EnqueueChildren(Queue<IComparisonResult> children, IComparisonResult comparisonResult) {
            if (comparisonResult.SubResults.Count > 0) {
                foreach (var childResult in comparisonResult.SubResults) {
                    children.Enqueue(childResult);
                }
            }
        }

        private void FillStructure(IComparisonResult root)
        {
            // Breadth-first; Add throws if the same result is reached twice.
            var children = new Queue<IComparisonResult>(root.SubResults);
            while (children.Count > 0)
            {
                var child = children.Dequeue();
                EnqueueChildren(children, child);
                
                entries.Add(child, null);
            }
        }
    }
}
