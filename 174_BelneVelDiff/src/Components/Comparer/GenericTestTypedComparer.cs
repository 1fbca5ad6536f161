/*
 * Comparer for the type argument T that keeps the base class's compare and merge behaviour and
 * adds a "TestRun" result and message beside them. All four merge handlers route into HandleMerge,
 * each passing its own change type.
 */
using System;

using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Components.Comparer
{
    /// <summary>
    /// Provides a typed comparer for the test case collection.
    /// </summary>
    internal class GenericTestTypedComparer<T> : SimpleTypedComparerBase
    {
        public GenericTestTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
        }

        /// <summary>
        /// Reports T as the handled type, so each closed generic form covers exactly one type.
        /// </summary>
        public override Type Type
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// The base comparison produces the result that is returned; a second result named
        /// "TestRun" with change type None is constructed from it.
        /// </summary>
        protected override ComparisonResult CompareObjects(
            object actual,
            object compare,
            IComparisonResult parentResult,
            string displayName,
            CompareOptions compareOptions)
        {
            var comparisonResult = base.CompareObjects(actual, compare, parentResult, displayName, compareOptions);

            ComparisonResult comparisonResult1 = new ComparisonResult(actual, compare, comparisonResult);
            comparisonResult1.ChangeType = ChangeType.None;
            comparisonResult1.DisplayName = "TestRun";

            return comparisonResult;
        }

        protected override MergeResult HandleAdded(
            IComparisonResult comparisonResult,
            MergeResult parentResult,
            MergeOptions mergeOptions)
        {
            return this.HandleMerge(comparisonResult, parentResult, mergeOptions, ChangeType.Added);
        }

        protected override MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return this.HandleMerge(comparisonResult, parentResult, mergeOptions, ChangeType.Changed);
        }

        protected override MergeResult HandleDeleted(
            IComparisonResult comparisonResult,
            MergeResult parentResult,
            MergeOptions mergeOptions)
        {
            return this.HandleMerge(comparisonResult, parentResult, mergeOptions, ChangeType.Deleted);
        }

        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return this.HandleMerge(comparisonResult, parentResult, mergeOptions, ChangeType.None);
        }

        /// <summary>
        /// Every change type ends up here, and the change type only affects the message text.
        /// </summary>
        private MergeResult HandleMerge(
            IComparisonResult comparisonResult,
            MergeResult parentResult,
            MergeOptions mergeOptions,
            ChangeType changeType)
        {
            // The merge itself runs through the base class's added-handling, and that result is
            // what the caller gets back.
            var result = base.HandleAdded(comparisonResult, parentResult, mergeOptions);
            MergeResult resultMessage = new MergeResult(comparisonResult, result);
            // For example, ChangeType.Deleted gives the message "TestRun:Deleted".
            resultMessage.Message = string.Format("TestRun:{0}", changeType);

            return result;
        }
    }
}
