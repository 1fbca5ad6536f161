/*
 * Builds merge results and works out whether all sub-results of a result succeeded.
 */
namespace BelneVel.Diff.Extensions {
    using System.Linq;

    using BelneVel.Diff.DataContracts;
    public static class MergeResultExtensions {
        public static MergeResult CreateMergeResult(this IComparisonResult comparisonResult, MergeResult parentResult) {
            return new MergeResult(comparisonResult, parentResult);
        }

        public static void SetChildrenSucceeded(this MergeResult result) {
            // All is true for no sub-results, so a leaf counts as succeeded. Sub-results need
            // their own flag set first, so results must be filled in bottom-up.
            result.ChildrenSucceeded = result.SubResults.All(r => r.Succeeded && r.ChildrenSucceeded);
        }
    }
}
