/*
 * Base for typed comparers whose merge depends only on the change type of the comparison result.
 * MergeObjects is sealed and routes each result to one of four virtual handlers. Each handler
 * falls back to a DefaultComparer merge, so a subclass overrides only the cases it treats
 * differently. Type names the type the comparer handles.
 */
using System;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Components.Comparer
{
    public abstract class SimpleTypedComparerBase : ComparerBase, ITypedComparer
    {
        public abstract Type Type { get; }

        /// <summary>
        /// Created with the same compare service logic as the base class and used by all four
        /// default handlers.
        /// </summary>
        private readonly DefaultComparer defaultComparer;

        protected SimpleTypedComparerBase(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            defaultComparer = new DefaultComparer(compareServiceLogic);
        }

        protected virtual MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return defaultComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        protected virtual MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return defaultComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        protected virtual MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return defaultComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        protected virtual MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return defaultComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        protected sealed override MergeResult MergeObjects(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // Added, Deleted and Changed are tested in turn, and each returns at once.
            if (comparisonResult.ChangeType == ChangeType.Added)
            {
                return HandleAdded(comparisonResult, parentResult, mergeOptions);
            }

            if (comparisonResult.ChangeType == ChangeType.Deleted)
            {
                return HandleDeleted(comparisonResult, parentResult, mergeOptions);
            }

            if (comparisonResult.ChangeType == ChangeType.Changed)
            {
                return HandleChanged(comparisonResult, parentResult, mergeOptions);
            }
            
            // Any other change type, None included, is treated as unchanged.
            return HandleNone(comparisonResult, parentResult, mergeOptions);
        }
    }
}
