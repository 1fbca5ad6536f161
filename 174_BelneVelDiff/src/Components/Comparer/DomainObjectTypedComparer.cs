/*
 * Compares and merges objects of the domain object interface. Comparing a pair creates one result
 * carrying an access flag and a display name. It then hands each property of the object's
 * interface type, and each child matched by key, back to the compare service logic as sub-results.
 * Merging adds or removes whole objects in the parent automation composite for added and deleted
 * results. For unchanged or changed results it merges the sub-results recursively.
 */
namespace BelneVel.Diff.Components.Comparer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.Model;
    using Contracts;
    using CoreUtil.ExtensionMethods;
    using DataContracts;
    using Extensions;

    /// <summary>
    /// Typed comparer for handling objects implementing the <see cref="IDomainObject">domain object interface</see>.
    /// </summary>
    [SourceXref("C1B8DB529BC84F518BB683D8AFF16FD8")]
    public class DomainObjectTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Routes each property value, each child pair and, during merging, each sub-result back
        /// through the service so the matching comparer handles it.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObjectTypedComparer"/> class.
        /// </summary>
        public DomainObjectTypedComparer(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
        }

        /// <summary>
        /// Gets the <see cref="Type">type</see> to compare.
        /// </summary>
        /// <value>
        /// The <see cref="Type">type</see> of the comparable object. This is an interface type.
        /// </value>
        public override Type Type => typeof(IDomainObject);

        internal void CompareObjectProperties(ComparisonResult domainObjectResult)
        {
            var actualDomainObject = (IDomainObject)domainObjectResult.ActualObject;
            var compareDomainObject = (IDomainObject)domainObjectResult.CompareObject;

            // Properties come from the interface type of whichever object exists, preferring the
            // actual one. A missing side contributes null values, and each property becomes a
            // sub-result named after it.
            var interfaceType = actualDomainObject == null ? compareDomainObject.InterfaceType : actualDomainObject.InterfaceType;
            foreach (var property in interfaceType.Properties())
            {
                var actualPropertyValue = actualDomainObject == null ? null : property.GetValue(actualDomainObject, null);
                var comparePropertyValue = compareDomainObject == null ? null : property.GetValue(compareDomainObject, null);

                this.compareServiceLogic.Compare(
                    actualPropertyValue,
                    comparePropertyValue,
                    domainObjectResult,
                    property.Name);
            }
        }

        /// <summary>
        /// Handles the added operation.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns></returns>
        /// <exception cref="MergeException">Could not handle the current result, instance to domain object interface, because it's not part of the automation composite.</exception>
        protected override MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            MergeResult result = new MergeResult(comparisonResult, parentResult);
            IDomainObject compareDomainObject = (IDomainObject)result.ComparisonResult.CompareObject;
            // The parent comes from the actual side of the parent comparison, so the compared
            // object is added to the tree being merged into. Its sub-results are not merged
            // separately, since the whole object is added.
            object parentDomainObject = result.ComparisonResult.ParentResult.ActualObject;

            if (!TryDoActionOnAutomationComposite(compareDomainObject, parentDomainObject, (parent, child) => parent.Add(child)))
            {
                throw new MergeException("Add of domain object failed: could not handle the current result, because it no automation composite.", result);
            }

            return result;
        }

        /// <summary>
        /// Handles the changed operation.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns></returns>
        protected override MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // A changed object stays in place, and only its properties and children are merged.
            return this.HandleSubResults(comparisonResult, parentResult);
        }

        /// <summary>
        /// Handles the deleted operation.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns></returns>
        /// <exception cref="MergeException">Could not handle the current result, instance to domain object interface, because it's not part of the automation composite.</exception>
        protected override MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            MergeResult result = new MergeResult(comparisonResult, parentResult);
            IDomainObject actualDomainObject = (IDomainObject)result.ComparisonResult.ActualObject;
            // Removes the actual object from the same parent. A MergeException follows when the
            // parent is not an automation composite or the object is not an automation object.
            object parentDomainObject = result.ComparisonResult.ParentResult.ActualObject;

            if (!TryDoActionOnAutomationComposite(actualDomainObject, parentDomainObject, (parent, child) => parent.Remove(child)))
            {
                throw new MergeException("HandleDeleted of domain object failed: Could not handle the current result, because it no automation composite.", result);
            }

            // ignoring setting of properties
            return result;
        }

        /// <summary>
        /// Handles the non operation.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns></returns>
        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return this.HandleSubResults(comparisonResult, parentResult);
        }

        private static bool TryDoActionOnAutomationComposite(
            object mergeObject,
            object parentMergeObject,
            Action<AutomationComposite, AutomationObject> doAction)
        {
            // The hard cast to the domain object interface throws InvalidCastException for a
            // non-null parent of another type. A null parent, or one that is not an automation
            // composite, just yields false.
            AutomationComposite automationComposite = (IDomainObject)parentMergeObject as AutomationComposite;
            if (automationComposite == null)
            {
                return false;
            }

            AutomationObject automationObject = mergeObject as AutomationObject;
            if (automationObject == null)
            {
                return false;
            }

            // The action runs only when both casts succeed, and true tells the caller that it ran.
            doAction(automationComposite, automationObject);
            return true;
        }

        private MergeResult HandleSubResults(IComparisonResult comparisonResult, MergeResult parentResult)
        {
            // Each sub-result is merged with this new result as its parent.
            MergeResult result = new MergeResult(comparisonResult, parentResult);

            foreach (IComparisonResult subresult in comparisonResult.SubResults)
            {
                this.compareServiceLogic.Merge(subresult, result);
            }

            return result;
        }

        /// <summary>
        /// Gets the <see cref="CompareOptions">compare options</see> containing information on how to compare.
        /// </summary>
        /// <param name="actual">The actual.</param>
        /// <param name="compare">The compare.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="compareOptions">The compare options.</param>
        protected override ComparisonResult CompareObjects(
            object actual,
            object compare,
            IComparisonResult parentResult,
            string displayName,
            CompareOptions compareOptions)
        {
            if (compareOptions == null)
            {
                throw new ArgumentNullException(nameof(compareOptions));
            }

            // At least one side must be non-null, because it supplies the name, the display name
            // and the object for the access check.
            IDomainObject domainObject = (IDomainObject)(actual ?? compare);
            bool accessRightGranted = true;
            // The access flag is inherited from the parent when DependsAccessRightGrantedOnParent
            // says so. Otherwise it is evaluated for this object under GroupBy handling, and it is
            // true in every other case.
            if (parentResult != null && DependsAccessRightGrantedOnParent(parentResult, domainObject, compareOptions))
            {
                accessRightGranted = parentResult.AccessRightGranted;
            }
            else if (compareOptions.AccessRightsHandling == AccessRightsHandling.GroupBy)
            {
                accessRightGranted = AreAccessRightsGranted(actual, compare, compareOptions.AccessRightsManager);
            }

            var resolver = compareOptions.DomainObjectDisplayNameResolver;
            var result = new ComparisonResult(actual, compare, parentResult)
                {
                    DisplayName = !string.IsNullOrEmpty(displayName) ? displayName : resolver.Resolve(domainObject),
                    Name = domainObject.Name,
                    AccessRightGranted = accessRightGranted
                };

            // Only a missing side sets the change type here. For two present objects it is left as
            // constructed, and their differences appear in the sub-results.
            if (actual == null)
            {
                result.ChangeType = ChangeType.Added;
            }
            else if (compare == null)
            {
                result.ChangeType = ChangeType.Deleted;
            }

            // Properties are compared before children, so property sub-results are created first.
            CompareObjectProperties(result);
            CompareChildren(result, resolver);

            return result;
        }

        private static bool DependsAccessRightGrantedOnParent(
            IComparisonResult parentResult,
            IDomainObject domainObject,
            CompareOptions compareOptions)
        {
            if (parentResult == null)
            {
                return false;
            }

            // A parent that is not granted and was added or deleted passes its false flag down to
            // its whole subtree.
            if (!parentResult.AccessRightGranted)
            {
                if (parentResult.ChangeType == ChangeType.Added || parentResult.ChangeType == ChangeType.Deleted)
                {
                    return true;
                }
            }

            // Under GroupBy, an object the manager reports no rights for takes its parent's flag
            // instead of its own evaluation.
            if (compareOptions.AccessRightsHandling == AccessRightsHandling.GroupBy
                && !compareOptions.AccessRightsManager.HasAccessRights(domainObject))
            {
                return true;
            }

            return false;
        }

        private static bool AreAccessRightsGranted(
            object actual,
            object compare,
            BelneVel.AtomsServices.AccessRights.IAccessRightsManager accessRightsManager)
        {
            // Objects that are themselves access rights are never granted.
            if ((actual ?? compare) is BelneVel.Atoms.IAccessRight)
            {
                return false;
            }

            bool isGrantedInActual = false;
            if (actual != null)
            {
                isGrantedInActual = ((IDomainObject)actual).EvaluateAccessRightsForAllKnownTools(accessRightsManager);
            }

            bool isGrantedInCompare = false;
            if (compare != null)
            {
                isGrantedInCompare = ((IDomainObject)compare).EvaluateAccessRightsForAllKnownTools(accessRightsManager);
            }

            // Granted if either side grants it. For example, an object present only in compare
            // with granted rights counts as granted even though actual is null.
            return isGrantedInActual || isGrantedInCompare;
        }

        private static IDictionary<string, IDomainObject> GetChildren(IDomainObject parent)
        {
            if (parent == null)
            {
                // A null parent yields an empty map, so every child on the other side is paired
                // with null.
                return new Dictionary<string, IDomainObject>();
            }

            // Distinct removes duplicate children before keying. Two distinct children with the
            // same key make ToDictionary throw an ArgumentException.
            return parent.Children().Distinct().ToDictionary(obj => obj.GetKey());
        }

        private static IDomainObject GetDomainObjectOrDefault(
            string domainObjectName,
            IDictionary<string, IDomainObject> domainObjects)
        {
            IDomainObject domainObject;
            // TryGetValue leaves null for a missing key, and that null is passed on as the absent
            // side.
            domainObjects.TryGetValue(domainObjectName, out domainObject);
            return domainObject;
        }

        /// <summary>
        /// Compares the children.
        /// </summary>
        /// <param name="domainObjectResult">The domain object result.</param>
        /// <param name="domainObjectDisplayNameResolver">The assign display name service for domain objects.</param>
        private void CompareChildren(ComparisonResult domainObjectResult, DomainObjectDisplayNameResolver domainObjectDisplayNameResolver)
        {
            IDictionary<string, IDomainObject> actualChildren = GetChildren((IDomainObject)domainObjectResult.ActualObject);
            IDictionary<string, IDomainObject> compareChildren = GetChildren((IDomainObject)domainObjectResult.CompareObject);

            // The union visits each key present on either side once. A key found on only one side
            // is compared against null.
            foreach (var key in
                actualChildren.Keys
                    .Union(compareChildren.Keys))
            {
                var actualObject = GetDomainObjectOrDefault(key, actualChildren);
                var compareObject = GetDomainObjectOrDefault(key, compareChildren);

                IDomainObject domainObject = actualObject ?? compareObject;
                // The sub-result name comes from the resolver, not from the key.
                string name = domainObjectDisplayNameResolver.Resolve(domainObject);

                this.compareServiceLogic.Compare(
                    actualObject,
                    compareObject,
                    domainObjectResult,
                    name);
            }
        }
    }
}
