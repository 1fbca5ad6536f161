/*
 * Helpers over the IComparisonResult tree that a diff builds: counting visible changes, keeping
 * derived flags consistent, spreading the actual-or-compare selection, and searching. Selection is
 * a three-state value per node: true picks the actual object, false picks the compare object, and
 * null means mixed or undecided. Parent flags such as ChildrenHaveChanges and
 * IsActualObjectSelected are derived from the direct children, so they must be recomputed
 * bottom-up after children change. Nodes are sorted by ObjectPath and AccessRightGranted into
 * system machine data and hidden results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.DataContracts;
using ArgumentException = System.ArgumentException;

namespace BelneVel.Diff.Extensions
{
    public static class ComparisonResultExtensions
    {
        /// <summary>
        /// Adds one to the visible count if a changed system-data node exists anywhere in the tree,
        /// however many there are; null input gives 0.
        /// </summary>
        public static int GetNumberOfChangesOnVisibleResultsWithSystemData(this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                return 0;
            }

            var numberOfChanges = GetNumberOfChangesOnVisibleResults(comparisonResult);
            if (comparisonResult.FirstSystemDataThatHasChanges() != null)
            {
                numberOfChanges++;
            }

            return numberOfChanges;
        }

        public static ComparisonResult CreateComparisonResult(this object actual, object compare, IComparisonResult parentResult, string displayName, ChangeType changeType)
        {
            return new ComparisonResult(actual, compare, parentResult) { DisplayName = displayName, ChangeType = changeType };
        }

        /// <summary>
        /// Wraps a root result in a new parent that has no change of its own and whose
        /// ChildrenHaveChanges copies the child's state. A result that already has a parent is
        /// rejected, so a node is never listed under two parents.
        /// </summary>
        public static ComparisonResult AddParent(this IComparisonResult comparisonResult, object actual, object compare, string displayName)
        {
            if (comparisonResult.ParentResult != null)
            {
                throw new ArgumentException("result has already a parent");
            }

            var newParent = new ComparisonResult(actual, compare)
            {
                DisplayName = displayName
            };
            comparisonResult.ParentResult = newParent;
            newParent.SubResults.Add(comparisonResult);
            newParent.ChangeType = ChangeType.None;
            newParent.ChildrenHaveChanges = comparisonResult.HasChanges || comparisonResult.ChildrenHaveChanges;

            return newParent;
        }

        public static bool? CalculateIsActualObjectSelected([NotNull] this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                throw new ArgumentNullException(nameof(comparisonResult));
            }

            // A leaf has nothing to aggregate, so its own stored selection is the answer.
            if (!comparisonResult.SubResults.Any())
            {
                return comparisonResult.IsActualObjectSelected;
            }

            return CalculateIsActualObjectSelected(comparisonResult.SubResults.Select(subResult => subResult.IsActualObjectSelected));
        }

        /// <summary>
        /// Folds child selections into one value: [true, true] gives true, [false, false] gives
        /// false, and [true, false] or any null gives null. An empty sequence gives false because
        /// All is true on an empty list, which is why the tree overload handles leaves before
        /// calling this.
        /// </summary>
        public static bool? CalculateIsActualObjectSelected([NotNull] IEnumerable<bool?> subResultsIsActualSelected)
        {
            if (subResultsIsActualSelected == null)
            {
                throw new ArgumentNullException(nameof(subResultsIsActualSelected));
            }

            // Built once because the sequence is enumerated up to three times below.
            var subResults = subResultsIsActualSelected.ToList();
            if (subResults.Any(subResult => subResult == null))
            {
                // null -> mixed
                // mixed -> mixed
                return null;
            }

            if (subResults.All(subResult => subResult == false))
            {
                return false;
            }

            if (subResults.All(subResult => subResult == true))
            {
                return true;
            }

            // mixed with have true and false
            return null;
        }

        public static string GetPropertyName([NotNull] this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                throw new ArgumentNullException(nameof(comparisonResult));
            }

            if (string.IsNullOrEmpty(comparisonResult.ObjectPath))
            {
                return null;
            }

            // Returns the last non-empty segment, e.g. "Root/Axes/A1" and "Root/Axes/A1/" both
            // give "A1".
            return comparisonResult.ObjectPath.Split("/".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Last();
        }

        public static bool IsActualSelected([NotNull] this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                throw new ArgumentNullException(nameof(comparisonResult));
            }

            // Only an explicit true counts; null (mixed) is neither actual-selected nor
            // compare-selected.
            return comparisonResult.IsActualObjectSelected != null && comparisonResult.IsActualObjectSelected.Value;
        }

        public static bool IsCompareSelected([NotNull] this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                throw new ArgumentNullException(nameof(comparisonResult));
            }

            return comparisonResult.IsActualObjectSelected != null && comparisonResult.IsActualObjectSelected.Value == false;
        }

        public static void SetChildrenHaveVisibleChanges(this ComparisonResult comparisonResult)
        {
            // Looks only one level down, so it relies on each child's flag already being set; call
            // it on children before parents.
            comparisonResult.ChildrenHaveVisibleChanges = comparisonResult.SubResults.Any(subResult => subResult.HasVisibleChanges || subResult.ChildrenHaveVisibleChanges);
        }

        public static void SetChildrenHaveChanges(this ComparisonResult comparisonResult)
        {
            // Same one-level rule as the visible variant: set the children first.
            comparisonResult.ChildrenHaveChanges = comparisonResult.SubResults.Any(subResult => subResult.HasChanges || subResult.ChildrenHaveChanges);
        }

        /// <summary>
        /// Sets the selection top-down on each node the filter accepts (every node when applyResult
        /// is null), then recomputes each node from its children on the way back up. A parent
        /// therefore ends with its children's aggregate, e.g. null when true was applied but a
        /// filtered-out child kept false, while a leaf keeps either the new value or its old one.
        /// </summary>
        public static void ApplyIsActualObjectSelectedOnChildren(this IComparisonResult result, bool? isActualObjectSelected, Func<IComparisonResult, bool> applyResult)
        {
            if (applyResult == null || applyResult(result))
            {
                result.IsActualObjectSelected = isActualObjectSelected;
            }

            // Children are finished before this node is recalculated, so the aggregation sees
            // their final values.
            result.SubResults.ToList().ForEach(subResult => subResult.ApplyIsActualObjectSelectedOnChildren(isActualObjectSelected, applyResult));
            result.IsActualObjectSelected = result.CalculateIsActualObjectSelected();
        }

        public static void ApplyIsActualObjectSelectedOnChildren(this IComparisonResult result, bool? isActualObjectSelected)
        {
            ApplyIsActualObjectSelectedOnChildren(result, isActualObjectSelected, null);
        }

        /// <summary>
        /// Depth-first, pre-order search. The starting node is tested by isMatch without any
        /// canSearchResult check, while canSearchResult prunes whole subtrees below it. Returns the
        /// first match in child order, or null.
        /// </summary>
        public static IComparisonResult FirstOrDefault(this IComparisonResult result, Func<IComparisonResult, bool> isMatch, Func<IComparisonResult, bool> canSearchResult)
        {
            if (isMatch(result))
            {
                return result;
            }

            foreach (var subResult in result.SubResults)
            {
                if (!canSearchResult(subResult))
                {
                    continue;
                }

                var match = FirstOrDefault(subResult, isMatch, canSearchResult);
                if (match != null)
                {
                    return match;
                }
            }

            return null;
        }

        /// <summary>
        /// Skips branches with neither their own changes nor changed children, so unchanged
        /// subtrees are never walked.
        /// </summary>
        public static IComparisonResult FirstSystemDataThatHasChanges(this IComparisonResult comparisonResult)
        {
            // System data lies under "Mada"
            return comparisonResult.FirstOrDefault(isMatch => isMatch.HasChanges && isMatch.IsSystemMachineData(),
                canSearchResult => canSearchResult.HasChanges || canSearchResult.ChildrenHaveChanges);
        }

        public static bool HasAnyChanges([NotNull] this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                throw new ArgumentNullException(nameof(comparisonResult));
            }

            return comparisonResult.HasChanges || comparisonResult.ChildrenHaveChanges;
        }

        /// <summary>
        /// Walks up through the ancestors until a compare object is a domain object, then reports
        /// whether that object is a project object. A compare object of any other type also defers
        /// to the parent, and going past the root gives false.
        /// </summary>
        public static bool IsProjectMerge(this IComparisonResult result)
        {
            if (result == null)
            {
                return false;
            }
            if (result.CompareObject == null)
            {
                return result.ParentResult.IsProjectMerge();
            }

            if (result.CompareObject is Syritia.ObjectStore.DomainObjects.IDomainObject dObject)
            {
                return dObject.IsProjectObject();
            }
            return result.ParentResult.IsProjectMerge();
        }

        /// <summary>
        /// An MergeFolder TrafoName could be different from the parent MergeFolders name.
        /// In this case we have to display the trafoname and <see cref="IKinematicMachine.DisplayName"/> to make the name clearly
        /// </summary>
        /// <param name="comparisonResult"></param>
        /// <returns></returns>
        public static bool IsRobotMergeWithDifferentTrafoName(this IComparisonResult comparisonResult)
        {
            if (!(comparisonResult.ActualObject is IKinematicMachine actualObject))
            {
                return false;
            }
            if (!(comparisonResult.CompareObject is IKinematicMachine compareObject))
            {
                return false;
            }

            // Both machines need a trafo name; if either has none, the result is false. The
            // strings are compared ordinally and with case.
            if (actualObject.HasTrafoName() && compareObject.HasTrafoName() && actualObject.GetTrafoName(false) != compareObject.GetTrafoName(false))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A result counts as system machine data when its path contains "Mada" and access is not
        /// granted. IsHidden covers the same no-access case for every other path, so with a
        /// non-null path no result is both, and a null path is neither.
        /// </summary>
        public static bool IsSystemMachineData(this IComparisonResult comparisonResult)
        {
            return comparisonResult.ObjectPath != null && comparisonResult.ObjectPath.Contains("Mada") && comparisonResult.AccessRightGranted == false;
        }

        public static bool IsHidden(this IComparisonResult comparisonResult)
        {
            if (comparisonResult.ObjectPath == null)
            {
                return false;
            }

            return comparisonResult.ObjectPath.Contains("Mada") == false && comparisonResult.AccessRightGranted == false;
        }

        /// <summary>
        /// Counts this node if it has visible changes. For each visible child it then either
        /// recurses, when the child's descendants have visible changes (the recursion also counts
        /// the child itself), or adds one for the child alone. Example: an unchanged root with
        /// changed child A, whose own children have no visible changes, and changed child B with
        /// one changed grandchild gives 1 + 2 = 3.
        /// </summary>
        private static int GetNumberOfChangesOnVisibleResults(this IComparisonResult comparisonResult)
        {
            if (comparisonResult == null)
            {
                return 0;
            }

            var numberOfChanges = 0;
            if (comparisonResult.HasVisibleChanges)
            {
                numberOfChanges++;
            }

            foreach (var subResult in comparisonResult.VisibleSubResults)
            {
                if (subResult.ChildrenHaveVisibleChanges)
                {
                    numberOfChanges += subResult.GetNumberOfChangesOnVisibleResults();
                }
                else if (subResult.HasVisibleChanges)
                {
                    numberOfChanges++;
                }
            }

            return numberOfChanges;
        }
    }
}
