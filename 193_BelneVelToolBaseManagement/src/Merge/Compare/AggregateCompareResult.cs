/*
 * Carries the result of comparing two items: a modification state, plus an optional word-level
 * diff. When only a diff is given, the state comes from the diff's new pieces, and any change
 * marks both sides as modified.
 */
using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;
using System;
using System.Linq;

namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    public class AggregateCompareResult
    {
        /// <summary>
        /// Diff stays null on this path.
        /// </summary>
        public AggregateCompareResult(AggregateCompareModificationResult modificationResult)
            :this(modificationResult,null)
        {
        }

        public AggregateCompareResult(AggregateCompareModificationResult modificationResult, DifferenceResult diff)
        {
            ModificationResult = modificationResult;
            Diff = diff;
        }

        /// <summary>
        /// diff must not be null. For example, one new piece with a type other than None gives
        /// BothModified, while all None or no pieces gives Equal.
        /// </summary>
        public AggregateCompareResult(DifferenceResult  diff)
        {
            Diff = diff;
            ModificationResult = diff.NewPieces.Any(x => x.Type != DifferenceChangeType.None)
                ? AggregateCompareModificationResult.BothModified
                : AggregateCompareModificationResult.Equal;
        }

        public DifferenceResult Diff { get; private set; }

        public AggregateCompareModificationResult ModificationResult { get; private set; }

        /// <summary>
        /// Only Equal counts, so FirstModified, SecondModified and BothModified all return false.
        /// </summary>
        public bool IsEqual()
        {
            return ModificationResult == AggregateCompareModificationResult.Equal;
        }

        public enum AggregateCompareModificationResult
        {
            Equal,
            FirstModified,
            SecondModified,
            BothModified
        }
    }
}
