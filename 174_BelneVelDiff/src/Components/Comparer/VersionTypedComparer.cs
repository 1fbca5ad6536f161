/*
 * Compares System.Version values. A missing actual value means Added, a missing compare value
 * means Deleted, and otherwise value equality decides between None and Changed.
 */
using System;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    internal sealed class VersionTypedComparer : ComparerBase, ITypedComparer
    {
        public VersionTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
        }

        public Type Type
        {
            get { return typeof (Version); }
        }

        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            // The result starts as None with both values attached, and the branches below replace
            // that change type.
            var result = actual.CreateComparisonResult(compare, parentResult, displayName, ChangeType.None);

            // The actual value is checked first, so when both are null the result is Added.
            if (actual == null)
            {
                result.ChangeType = ChangeType.Added;
            }
            else if (compare == null)
            {
                result.ChangeType = ChangeType.Deleted;
            }
            else
            {
                // Version equality compares every component, so 1.2 and 1.2.0 count as Changed,
                // because their Build parts are -1 and 0.
                result.ChangeType = Equals(actual, compare) ? ChangeType.None : ChangeType.Changed;
            }

            return result;
        }
    }
}
