/*
 * Null-checked helpers that read change and selection state from a comparison adapter. Selection
 * is a three-state flag where true means the actual side, false means the compare side, and null
 * means neither.
 */
namespace BelneVel.Diff.Extensions {
    using System;

    using JetBrains.Annotations;

    using BelneVel.Diff.ViewModels.Adapter;


    public static class ComparisonResultAdapterExtensions {

        /// <summary>
        /// This method returns if this or one of the children has a change.
        /// </summary>
       public static bool HasAnyChanges([NotNull]this ComparisonResultAdapterBase comparisonResult) {

            if (comparisonResult == null) {
                throw new ArgumentNullException("comparisonResult");
            }

            // True if either this node or any of its children reports a change.
            return comparisonResult.HasChanges || comparisonResult.ChildrenHaveChanges;
        }

        public static bool IsActualSelected([NotNull]this ComparisonResultAdapterBase comparisonResult) {

            if (comparisonResult == null) {
                throw new ArgumentNullException("comparisonResult");
            }

            // A null flag means nothing is chosen, so the result is false.
            if (comparisonResult.IsActualObjectSelected.HasValue) {
                return comparisonResult.IsActualObjectSelected.Value;
            }

            return false;
        }

        public static bool IsCompareSelected([NotNull]this ComparisonResultAdapterBase comparisonResult) {

            if (comparisonResult == null) {
                throw new ArgumentNullException("comparisonResult");
            }

            // Inverts the flag only when it is set, so null gives false here as well rather than
            // true. Both selection helpers can therefore be false, but never both true.
            if (comparisonResult.IsActualObjectSelected.HasValue) {
                return !comparisonResult.IsActualObjectSelected.Value;
            }

            return false;
        }
    }
}
