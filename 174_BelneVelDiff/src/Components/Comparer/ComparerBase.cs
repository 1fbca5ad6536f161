/*
 * Base for comparers and mergers that wraps a comparison with the bookkeeping for its result tree
 * and carries out the merge walk. Compare hands the actual comparison to CompareObjects, which by
 * default uses the service's default comparer. It then adjusts change types from the parent, sets
 * the children-change flags, decides whether the actual or the compare side is selected, and
 * gathers access-right flags. Merge skips unchanged nodes and goes into sub results through the
 * service when the actual side is selected; otherwise MergeObjects applies the compare side.
 * Subclasses override CompareObjects, IsActualObjectSelected and MergeObjects to change a step.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    public abstract class ComparerBase : IComparer, IMerger
    {
        /// <summary>
        /// Supplies the default comparer and merger, and is used to merge sub results.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        protected ComparerBase(ICompareServiceLogic compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
        }

        /// <summary>
        /// Decides which side wins and never returns null. In a project merge, system machine data
        /// keeps the actual side, and otherwise the actual side is kept unless only the compare
        /// side was changed by the user. Outside a project merge, system machine data takes the
        /// compare side, and the actual side is kept only when the user changed it and did not
        /// change the compare side. Example: outside a project merge, with actual changed and
        /// compare unchanged, the result is true; with both changed, it is false.
        /// </summary>
        protected static bool? IsActualObjectSelected(IComparisonResult result, bool actualValueIsChangedByUser, bool compareValueIsChangedByUser)
        {
            if (result.IsProjectMerge())
            {
                if (result.IsSystemMachineData())
                {
                    return true;
                }

                if (!actualValueIsChangedByUser && compareValueIsChangedByUser)
                {
                    return false;
                }

                return true;
            }

            if (result.IsSystemMachineData())
            {
                return false;
            }

            if (actualValueIsChangedByUser && !compareValueIsChangedByUser)
            {
                return true;
            }

            return false;
        }

        public ComparisonResult Compare(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            var comparisonResult = CompareObjects(actual, compare, parentResult, displayName, compareOptions);

            // A hidden result under a parent is treated as unchanged.
            if (comparisonResult.IsHidden() && parentResult != null)
            {
                comparisonResult.ChangeType = ChangeType.None;
            }
            else if (parentResult != null && ResultIsAddOrDeleted(parentResult))
            {
                // Under an added or deleted parent, the whole subtree takes the parent's change
                // type; for example, every descendant of an Added parent becomes Added.
                InheritChangeTypeRecursive(comparisonResult, parentResult.ChangeType);
            }

            // These flags are set after the change types are final.
            comparisonResult.SetChildrenHaveVisibleChanges();
            comparisonResult.SetChildrenHaveChanges();

            // Selection depends on the final change types and flags set above.
            SetIsActualObjectSelected(comparisonResult, compareOptions);

            // True when any direct sub result has access granted or already reports a granted
            // descendant, so the flag moves up one level with each result.
            comparisonResult.AnyChildHasAccessRightGranted = comparisonResult.SubResults.Any(subResult => subResult.AccessRightGranted || subResult.AnyChildHasAccessRightGranted);

            return comparisonResult;
        }

        [NotNull]
        public MergeResult Merge([NotNull] IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            MergeResult mergeResult;

            try
            {
                // Nothing to merge at this node or below it: the parent's merge result is reused,
                // or a new one is created at the root.
                if (!comparisonResult.HasChanges && !comparisonResult.ChildrenHaveChanges)
                {
                    mergeResult = CreateParentMergeResult(comparisonResult, parentResult);
                    mergeResult.Succeeded = true;
                    // This early return skips the SetChildrenSucceeded call at the end.
                    return mergeResult;
                }

                // Keeping the actual value still merges each sub result, so changes selected
                // deeper in the tree are applied.
                if (comparisonResult.IsActualSelected())
                {
                    mergeResult = MergeResultsWhereActualObjectIsSelected(comparisonResult, parentResult);
                }
                else
                {
                    // At the root, with no actual object, or with an actual object but no compare
                    // object, the merge fails with a MergeException.
                    if (comparisonResult.ParentResult == null && comparisonResult.ActualObject == null)
                    {
                        throw new MergeException("could not handle the current result, because the parent object is null.", comparisonResult.CreateMergeResult(parentResult));
                    }

                    if (comparisonResult.ParentResult == null && comparisonResult.ActualObject != null && comparisonResult.CompareObject == null)
                    {
                        throw new MergeException("could not handle the current result, because the parent object is null.", comparisonResult.CreateMergeResult(parentResult));
                    }

                    mergeResult = MergeObjects(comparisonResult, parentResult, mergeOptions);
                }

                mergeResult.Succeeded = true;
                if (string.IsNullOrEmpty(mergeResult.Message))
                {
                    // A message set by the merger is kept; otherwise one is built from the change
                    // state.
                    mergeResult.Message = GetMergeResultMessage(comparisonResult);
                }
            }
            catch (MergeException mergeException)
            {
                // Only MergeException is handled: its partial result is marked failed and given
                // the message and stack trace. Other exceptions propagate to the caller.
                mergeResult = mergeException.Result;
                mergeResult.Succeeded = false;
                mergeResult.Message = string.Format(CultureInfo.InvariantCulture, "Failed to merge {0} {1} {2} {1} {3}", comparisonResult.DisplayName, Environment.NewLine, mergeException.Message, mergeException.StackTrace);
            }

            mergeResult.SetChildrenSucceeded();

            return mergeResult;
        }

        protected virtual ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            return compareServiceLogic.DefaultComparer.Compare(actual, compare, parentResult, displayName, compareOptions);
        }

        [ExcludeFromCodeCoverage]
        protected virtual bool? IsActualObjectSelected(IComparisonResult result, CompareOptions compareOptions)
        {
            // An unchanged result keeps the actual side.
            if (!result.HasAnyChanges())
            {
                return true;
            }

            if (result.ParentResult == null && result.ActualObject == null)
            {
                //this is the root result
                return true;
            }

            // The compare side counts as unchanged here. So a project merge always keeps the
            // actual side. Otherwise, system machine data takes the compare side, and any other
            // result keeps the actual side only when it has its own changes.
            var actualValueIsChangedByUser = result.HasChanges;
            return IsActualObjectSelected(result, actualValueIsChangedByUser, compareValueIsChangedByUser: false);
        }

        [ExcludeFromCodeCoverage]
        protected virtual MergeResult MergeObjects(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return compareServiceLogic.DefaultMerger.Merge(comparisonResult, parentResult, mergeOptions);
        }

        private static bool ResultIsAddOrDeleted(IComparisonResult result)
        {
            return result.ChangeType == ChangeType.Added || result.ChangeType == ChangeType.Deleted;
        }

        private static MergeResult CreateParentMergeResult(IComparisonResult comparisonResult, MergeResult parentResult)
        {
            if (parentResult == null)
            {
                var mergeResult = comparisonResult.CreateMergeResult(null);
                mergeResult.Message = string.Format(CultureInfo.InvariantCulture, "Object {0} is not changed", comparisonResult.DisplayName);
                return mergeResult;
            }

            return parentResult;
        }

        private static void InheritChangeTypeRecursive(ComparisonResult result, ChangeType changeType)
        {
            // Sets the given type on this result and then, depth-first, on every descendant.
            result.ChangeType = changeType;
            foreach (var subResult in result.SubResults)
            {
                InheritChangeTypeRecursive(subResult as ComparisonResult, changeType);
            }
        }

        private static string GetMergeResultMessage(IComparisonResult comparisonResult)
        {
            // Checked in this order: actual selected, added, deleted, changed, then unchanged with
            // changed children. Any other state throws NotSupportedException, which Merge does not
            // catch.
            if (comparisonResult.IsActualSelected())
            {
                return string.Format(CultureInfo.InvariantCulture, "Value of object {0} remains {1}", comparisonResult.DisplayName, comparisonResult.ActualObject);
            }

            if (comparisonResult.ChangeType == ChangeType.Added)
            {
                return string.Format(CultureInfo.InvariantCulture, "Object {0} is added", comparisonResult.DisplayName);
            }

            if (comparisonResult.ChangeType == ChangeType.Deleted)
            {
                return string.Format(CultureInfo.InvariantCulture, "Object {0} is deleted", comparisonResult.DisplayName);
            }

            if (comparisonResult.HasChanges && comparisonResult.ChangeType == ChangeType.Changed)
            {
                // Changed with the compare side selected means the value is replaced by the
                // compare value.
                if (comparisonResult.IsCompareSelected())
                {
                    return string.Format(CultureInfo.InvariantCulture, "Object {0} is changed from {1} to {2}", comparisonResult.DisplayName, comparisonResult.ActualObject, comparisonResult.CompareObject);
                }

                return string.Format(CultureInfo.InvariantCulture, "Object {0} is not changed, but has child changes", comparisonResult.DisplayName);
            }

            if (comparisonResult.ChangeType == ChangeType.None && comparisonResult.ChildrenHaveChanges)
            {
                return string.Format(CultureInfo.InvariantCulture, "Object {0} is not changed, but has child changes", comparisonResult.DisplayName);
            }

            throw new NotSupportedException("unknown changeType state.");
        }

        /// <summary>
        /// if the actualObject of an exchange property row is selected, we call the merge method and display all changes, even if the compare value is selected, otherwise we won't see any changes of the actualObject.
        /// </summary>
        private MergeResult MergeResultsWhereActualObjectIsSelected(IComparisonResult comparisonResult, MergeResult parentResult)
        {
            // This node's new result becomes the parent for each sub result, and each sub result
            // is merged through the service.
            var mergeResult = comparisonResult.CreateMergeResult(parentResult);
            foreach (var subResult in comparisonResult.SubResults)
            {
                compareServiceLogic.Merge(subResult, mergeResult);
            }

            return mergeResult;
        }

        private void SetIsActualObjectSelected(IComparisonResult result, CompareOptions compareOptions)
        {
            result.IsActualObjectSelected = IsActualObjectSelected(result, compareOptions);

            // For an added or deleted node, its selection is pushed down to the children so the
            // subtree is taken or left as a whole.
            if (result.ChangeType == ChangeType.Added || result.ChangeType == ChangeType.Deleted)
            {
                result.ApplyIsActualObjectSelectedOnChildren(result.IsActualObjectSelected);
            }

            // The root keeps the value set above and is not recalculated from its children.
            if (result.ParentResult == null && result.ActualObject == null)
            {
                //this is be the root object
                return;
            }

            // For any other node with children, the value derived from the children replaces the
            // one computed above.
            if (result.SubResults.Any())
            {
                result.IsActualObjectSelected = result.CalculateIsActualObjectSelected();
            }
        }
    }
}
