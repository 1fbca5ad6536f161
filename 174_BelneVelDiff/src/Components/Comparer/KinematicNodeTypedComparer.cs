/*
 * Compares kinematic nodes by handing both compare and merge work to a DomainObjectTypedComparer,
 * and adds one step to merges: re-pointing frame links in the actual model. For every change type
 * the merge first collects the selected geometric states and frame references, then runs the
 * generic merge, then writes the ParentFrame or GeometricFrame link on each matching actual
 * object. Links are carried over as paths relative to their owner rather than as object
 * references, since the compare-side target lives in the other model and must be found again under
 * the actual node. A ParentFrame change on an A6 geometric state from an A4 frame to an A5 frame
 * is not applied when the A5 node has frame or TCP references.
 */
using System.Collections.Generic;

using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore;

using System;
using System.Linq;
using System.Reflection;

using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    /// <summary>
    /// Provides a typed comparer for the <see cref="IKinematicNode"/> type.
    /// </summary>
    public class KinematicNodeTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// A private  instance of the <see cref="DomainObjectTypedComparer" />
        /// which compares the properties of an object.
        /// </summary>
        private readonly DomainObjectTypedComparer domainObjectTypedComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicNodeTypedComparer"/> class.
        /// </summary>
        /// <param name="compareServiceLogic">The instance of the compare service.</param>
        public KinematicNodeTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
            // Built on the same service and used directly for comparing and for the generic part
            // of every merge.
            this.domainObjectTypedComparer = new DomainObjectTypedComparer(compareServiceLogic);
        }

        /// <inheritdoc/>
        public override Type Type
        {
            get { return typeof(IKinematicNode); }
        }

        /// <inheritdoc/>
        protected override ComparisonResult CompareObjects(
            object actual,
            object compare,
            IComparisonResult parentResult,
            string displayName,
            CompareOptions compareOptions)
        {
            // The whole comparison is delegated; nodes get no node-specific compare logic.
            return this.domainObjectTypedComparer.Compare(actual, compare, parentResult, displayName, compareOptions);
        }

        /// <inheritdoc/>
        protected override MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // Associations are collected before the generic merge and written after it, so the
            // path lookups in MergeAssociationProperty see the actual tree as the merge left it.
            // The other three handlers repeat this order.
            var associationsToMerge = GetResultsWithAssociationPropertiesToMerge(comparisonResult);
            var result = this.domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
            MergeAssociationProperties(comparisonResult, associationsToMerge, mergeOptions.ObjectStore);

            return result;
        }

        /// <inheritdoc/>
        protected override MergeResult HandleChanged(
            IComparisonResult comparisonResult,
            MergeResult parentResult,
            MergeOptions mergeOptions)
        {
            var associationsToMerge = GetResultsWithAssociationPropertiesToMerge(comparisonResult);
            var result = this.domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
            MergeAssociationProperties(comparisonResult, associationsToMerge, mergeOptions.ObjectStore);

            return result;
        }

        /// <inheritdoc/>
        protected override MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            var associationsToMerge = GetResultsWithAssociationPropertiesToMerge(comparisonResult);
            var result = this.domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
            MergeAssociationProperties(comparisonResult, associationsToMerge, mergeOptions.ObjectStore);

            return result;
        }

        /// <inheritdoc/>
        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            var associationsToMerge = GetResultsWithAssociationPropertiesToMerge(comparisonResult);
            var result = this.domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
            MergeAssociationProperties(comparisonResult, associationsToMerge, mergeOptions.ObjectStore);

            return result;
        }

        private static IList<AssociationMerge> GetResultsWithAssociationPropertiesToMerge(IComparisonResult nodeComparisonResult)
        {
            List<AssociationMerge> result = new List<AssociationMerge>(2);
            // ParentFrame is read and written on geometric states and GeometricFrame on frame
            // references; both PropertyInfo objects come from the interfaces, so they work on any
            // implementing object.
            PropertyInfo tcpReferenceGeometricFramePropertyInfo = typeof(IGeometricState).GetProperty(nameof(IGeometricState.ParentFrame));
            PropertyInfo frameReferenceGeometricFramePropertyInfo = typeof(IFrameReference).GetProperty(nameof(IFrameReference.GeometricFrame));

            // Only two levels are searched: geometric states directly under the node's result, and
            // frame references directly under those.
            foreach (var result1 in nodeComparisonResult
                         .SubResults
                         .Where(c => c.CompareObject is IGeometricState))
            {
                // Only entries whose compare side is selected are carried over; a geometric state
                // with the actual side selected adds nothing, but its selected frame references
                // are still added.
                if (result1.IsCompareSelected())
                {
                    result.Add(new AssociationMerge(result1, tcpReferenceGeometricFramePropertyInfo));
                }

                foreach (var subResult in result1
                             .SubResults
                             .Where(c => c.CompareObject is IFrameReference))
                {
                    if (subResult.IsCompareSelected())
                    {
                        result.Add(new AssociationMerge(subResult, frameReferenceGeometricFramePropertyInfo));
                    }
                }
            }

            return result;
        }

        private static void MergeAssociationProperties(
            IComparisonResult nodeComparisonResult,
            IEnumerable<AssociationMerge> associationMerges,
            IObjectStore objectStore)
        {
            foreach (AssociationMerge associationMerge in associationMerges)
            {
                MergeAssociationProperty(nodeComparisonResult, associationMerge, objectStore);
            }
        }

        private static void MergeAssociationProperty(
            IComparisonResult nodeComparisonResult,
            AssociationMerge associationMerge,
            IObjectStore objectStore)
        {
            // The compare-side object is where the link is copied from; without one there is
            // nothing to transfer.
            if (!(associationMerge.Result.CompareObject is IDomainObject newAssociationObject))
            {
                return;
            }

            // The compare object's path below the compare node is resolved under the actual node
            // to find its counterpart, and without a counterpart the link is skipped.
            string relativeAssociationObjectPath = ((IDomainObject)nodeComparisonResult.CompareObject).RelativePath(newAssociationObject);
            IDomainObject actualObject = objectStore.DomainObjectManager.GetDomainObject((IDomainObject)nodeComparisonResult.ActualObject, relativeAssociationObjectPath);

            if (actualObject == null)
            {
                return;
            }

            PropertyInfo propertyInfo = associationMerge.PropertyInfo;
            // Both targets become paths relative to their owning object, so the two sides can be
            // compared although they belong to different models.
            var actualAssociationObject = propertyInfo.GetValue(actualObject) as IDomainObject;
            string actualAssociationJumpMark = actualAssociationObject == null ? null : actualObject.RelativePath(actualAssociationObject);

            var assiciationObject = propertyInfo.GetValue(newAssociationObject) as IDomainObject;
            string assiciationJumpMark = assiciationObject == null ? null : newAssociationObject.RelativePath(assiciationObject);
            // Equal paths, including both null, mean no change; a null compare path clears the
            // actual link; otherwise the compare path is resolved from the actual object.
            if (actualAssociationJumpMark == assiciationJumpMark)
            {
                return;
            }
            else if (assiciationJumpMark == null)
            {
                propertyInfo.SetValue(actualObject, null);
                return;
            }

            // If the path resolves to nothing in the actual model, the existing link stays as it
            // is.
            var associationDomainObject = objectStore.DomainObjectManager.GetDomainObject(actualObject, assiciationJumpMark);
            if (associationDomainObject != null)
            {
                if (IsFixingA6ToA5RelationWithToolAndBasesOnA5(propertyInfo, actualObject, actualAssociationObject, associationDomainObject))
                {
                    return;
                }

                propertyInfo.SetValue(actualObject, associationDomainObject);
            }
        }

        /// <summary>
        /// Returns true only when every check passes: the property is ParentFrame, the actual
        /// object is a geometric state whose parent node is named "A6", its current target is a
        /// frame reference whose grandparent node is "A4", the new target is a frame reference
        /// whose grandparent is "A5", and that A5 node has frame or TCP references. The caller then
        /// keeps the A4 link.
        /// </summary>
        private static bool IsFixingA6ToA5RelationWithToolAndBasesOnA5(
            PropertyInfo propertyInfo,
            IDomainObject actualObject,
            IDomainObject actualAssociationObject,
            IDomainObject newAssociationObject)
        {
            if (propertyInfo.Name != nameof(IGeometricState.ParentFrame))
            {
                return false;
            }

            if (!(actualObject is IGeometricState))
            {
                return false;
            }

            if (!(actualObject.Parent is IKinematicNode actualNodeAxis6) ||
                actualNodeAxis6.DisplayName != "A6")
            {
                return false;
            }

            if (!(actualAssociationObject is IFrameReference) ||
                actualAssociationObject.Parent == null)
            {
                return false;
            }

            if (!(actualAssociationObject.Parent.Parent is IKinematicNode actualAssociationNodeAxis4) ||
                actualAssociationNodeAxis4.DisplayName != "A4")
            {
                return false;
            }

            if (!(newAssociationObject is IFrameReference) ||
                newAssociationObject.Parent == null)
            {
                return false;
            }

            if (!(newAssociationObject.Parent.Parent is IKinematicNode newAssociationNodeAxis5) ||
                newAssociationNodeAxis5.DisplayName != "A5")
            {
                return false;
            }

            if (!HasTcpOrFrameReferences(newAssociationNodeAxis5))
            {
                return false;
            }

            return true;
        }

        private static bool HasTcpOrFrameReferences(IKinematicNode node)
        {
            // Only the node's first geometric state is inspected, and null or empty lists count as
            // no references, so references on a later state give false.
            if (node.GeometricStates != null && node.GeometricStates.Count > 0)
            {
                var actualGeometricState = node.GeometricStates[0];
                if (actualGeometricState.FrameReferences != null && actualGeometricState.FrameReferences.Count > 0)
                {
                    return true;
                }

                if (actualGeometricState.TcpReferences != null && actualGeometricState.TcpReferences.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
