/*
 * Compares and merges property descriptions through the domain-object comparer, but chooses which
 * side is preselected. When there are changes and the property was neither added nor deleted, it
 * does two things. Changed sub-results named with the MetaData prefix get all their children's
 * selection set from the project-merge flag. The Value sub-result's selection is then derived from
 * whether each side's value differs from its own default value. The base class makes the final
 * overall choice after these updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    public class PropertyDescriptionTypedComparer : ComparerBase, ITypedComparer
    {
        private readonly DomainObjectTypedComparer domainObjectTypedComparer;
        private readonly ICompareServiceLogic compareServiceLogic;

        /// <summary>
        /// Prefix matched against the actual object's domain name to find metadata sub-results.
        /// </summary>
        private const string MetaDataName = "MetaData";
        /// <summary>
        /// Matched exactly against the domain name of either side of a sub-result to find the
        /// default-value entry.
        /// </summary>
        private const string MetaDataDefaultValuePath = "MetaData#DefaultValue";
        /// <summary>
        /// Matched against the sub-result's Name, not the domain object name.
        /// </summary>
        private const string ValuePath = "Value";

        public PropertyDescriptionTypedComparer(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
            domainObjectTypedComparer = new DomainObjectTypedComparer(compareServiceLogic);
        }

        public Type Type => typeof (IPropertyDescription);

        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            var result = domainObjectTypedComparer.Compare(actual, compare, parentResult, displayName, compareOptions);
            return result;
        }

        protected override bool? IsActualObjectSelected(IComparisonResult result, CompareOptions compareOptions)
        {
            // With no changes, the actual side is chosen and no sub-result is touched.
            if (!result.HasAnyChanges())
            {
                return true;
            }

            UpdateIsActualObjectSelectedForMetaData(result);

            UpdateIsActualObjectSelectedForValue(result);

            // Runs after the sub-result updates, so the base decision sees the adjusted children.
            var selected = base.IsActualObjectSelected(result, compareOptions);
            return selected;
        }

        protected override MergeResult MergeObjects(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        private static bool SelectResult(IComparisonResult subResult, string metaDataDefaultValue)
        {
            // && binds tighter than ||, so the actual and compare sides are tested separately, and
            // a match on either side selects the sub-result.
            var isSelected = subResult.ActualObject is IDomainObject &&
                             ((IDomainObject) subResult.ActualObject).Name == metaDataDefaultValue ||
                             subResult.CompareObject is IDomainObject &&
                             ((IDomainObject) subResult.CompareObject).Name == metaDataDefaultValue;

            return isSelected;
        }

        private static void UpdateIsActualObjectSelectedForMetaData(IComparisonResult result)
        {
            if (result.ChangeType == ChangeType.Deleted || result.ChangeType == ChangeType.Added)
            {
                return;
            }

            var isProjectMerge = result.IsProjectMerge();

            // StartsWith also matches the "MetaData#DefaultValue" entry. Only sub-results with
            // changes are updated, and the always-true predicate applies the project-merge flag to
            // every child.
            result.SubResults.Where(subResult => subResult.ActualObject is IDomainObject &&
                                                 ((IDomainObject) subResult.ActualObject).Name.StartsWith(MetaDataName) &&
                                                 subResult.HasAnyChanges())
                .ToList()
                .ForEach(subResult => subResult.ApplyIsActualObjectSelectedOnChildren(isProjectMerge,  comparisonResult => true));
        }

        private void UpdateIsActualObjectSelectedForValue(IComparisonResult result)
        {
            if (result.ChangeType == ChangeType.Deleted || result.ChangeType == ChangeType.Added)
            {
                return;
            }

            // Only the first default-value sub-result is used. Without one, the Value sub-result
            // keeps its selection.
            var defaultValueResult = result.SubResults.FirstOrDefault(subResult => SelectResult(subResult, MetaDataDefaultValuePath));

            if (defaultValueResult != null)
            {
                UpdateIsActualObjectSelectedForValue(result, defaultValueResult);
            }
        }

        private void UpdateIsActualObjectSelectedForValue(IComparisonResult result, IComparisonResult defaultValueResult)
        {
            var valueIsActualObjectSelected = IsActualObjectSelectedForValue(result, defaultValueResult);

            // If no Value sub-result exists, the selection computed above is discarded.
            var valueResult = result.SubResults.FirstOrDefault(subResult => subResult.Name == ValuePath);

            if (valueResult != null)
            {
                valueResult.IsActualObjectSelected = valueIsActualObjectSelected;
            }
        }

        private bool? IsActualObjectSelectedForValue(IComparisonResult result, IComparisonResult defaultValueResult)
        {
            var actualValueIsChanged = ActualValueIsChangedByUser(result, defaultValueResult);
            var compareValueIsChanged = CompareValueIsChangedByUser(result, defaultValueResult);

            // The two "changed by user" flags go to the base class overload, which turns them into
            // the nullable selection.
            var isActualObjectSelected = IsActualObjectSelected(result, actualValueIsChanged, compareValueIsChanged);
            return isActualObjectSelected;
        }

        private bool CompareValueIsChangedByUser(IComparisonResult result, IComparisonResult defaultValueResult)
        {
            var compareValue = result.CompareObject;
            var compareDefaultValue = defaultValueResult.CompareObject;

            return ValueIsChangedByUser(compareValue, compareDefaultValue);
        }

        private bool ActualValueIsChangedByUser(IComparisonResult result, IComparisonResult defaultValueResult)
        {
            var actualValue = result.ActualObject;
            var actualDefaultValue = defaultValueResult.ActualObject;

            return ValueIsChangedByUser(actualValue, actualDefaultValue);
        }

        /// <summary>
        /// Returns false when either object is missing or both values are null. Otherwise the value
        /// and its default are compared through the compare service, with no parent, and any own or
        /// child change counts. For example, a value of 7 against a default of 5 counts as changed.
        /// </summary>
        private bool ValueIsChangedByUser(object valueObject, object defaultValueObject)
        {
            if (valueObject == null || defaultValueObject == null)
            {
                return false;
            }

            var actualValue = ((IPropertyDescription) valueObject).Value;
            var actualDefaultValue = ((IPropertyDescription) defaultValueObject).Value;

            if ((actualValue == null && actualDefaultValue == null))
            {
                return false;
            }

            var compareResult = compareServiceLogic.Compare(actualValue, actualDefaultValue, null, string.Empty);
            return compareResult.HasChanges || compareResult.ChildrenHaveChanges;
        }
    }
}
