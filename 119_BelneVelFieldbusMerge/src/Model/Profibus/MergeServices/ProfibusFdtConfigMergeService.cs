/*
 * Merges Profibus DTM nodes in two independent parts. The DTM configuration is handled by the DTM
 * itself when both source and target implement the mergeable DTM interface, and the signals by an
 * optional signal merger. Each public method applies both parts, skipping a part whose
 * participants are missing. Both nodes must also be tree node proxies, since every public method
 * casts them to that type.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Interop.LandaliaProfibusInterfaces;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using DiffType = Interop.LandaliaProfibusInterfaces.DiffType;
using IDifferenceInformation = BelneVel.Dtms.Common.Helpers.IDifferenceInformation;
using IMergeableDtm = Interop.LandaliaProfibusInterfaces.IMergeableDtm;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal class ProfibusFdtConfigMergeService : IConfigMergeService
    {
        private readonly IFieldBusSignalMerger signalMerger;

        internal ProfibusFdtConfigMergeService(IFieldBusSignalMerger signalMerger)
        {
            this.signalMerger = signalMerger;
        }

        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var mergeableDtmTarget = target.GetDtmInstance as IMergeableDtm;
            var mergeableDtmSource = source.GetDtmInstance as IMergeableDtm;
            bool success = true;

            // The transfer runs only when the DTMs report different configurations, so identical
            // ones are left untouched.
            if (mergeableDtmTarget != null && mergeableDtmSource != null &&
                !mergeableDtmTarget.HasSameConfig(mergeableDtmSource))
            {
                if (!mergeableDtmTarget.Transfer(mergeableDtmSource))
                {
                    success = false;
                }
            }

            var sourceProxy = (IDtmTreeNodeProxy)source;
            var targetProxy = (IDtmTreeNodeProxy)target;
            // The signal step runs even after a failed configuration transfer. Either failure
            // makes the result false, and a null signal merger skips this step.
            if (signalMerger != null && !signalMerger.HasSameSignal(sourceProxy, targetProxy))
            {
                if (!signalMerger.TransferSignal(sourceProxy, targetProxy))
                {
                    success = false;
                }
            }

            return success;
        }

        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(Predicate<DifferenceInformationType> filter,
            IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceProxy = (IDtmTreeNodeProxy)source;
            var targetProxy = (IDtmTreeNodeProxy)target;

            var mergeableDtmTarget = target.GetDtmInstance as IMergeableDtm;
            var mergeableDtmSource = source.GetDtmInstance as IMergeableDtm;
            if (mergeableDtmTarget != null && mergeableDtmSource != null)
            {
                // A result that is not an object array yields no DTM differences.
                var differences = mergeableDtmTarget.GetDifferences(mergeableDtmSource) as object[];
                if (differences != null)
                {
                    foreach (var difference in differences)
                    {
                        var child = difference as Interop.LandaliaProfibusInterfaces.IDifferenceInformation;
                        // An element that is not a Profibus difference, or one of an unknown
                        // difference type, is passed on as null.
                        yield return GetDiff(child);
                    }
                }
            }

            if (signalMerger != null && !signalMerger.HasSameSignal(sourceProxy, targetProxy))
            {
                // All signal differences are grouped under one Changed entry. The caller's filter
                // goes to the signal merger along with two predicates that accept everything.
                yield return new DifferenceInformation(Resources.DiffResultSignals,
                    signalMerger.GetSignalDifferences(filter, sourceProxy, targetProxy, i => true, i => true), DifferenceInformationType.Changed);
            }
        }

        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceProxy = (IDtmTreeNodeProxy)source;
            var targetProxy = (IDtmTreeNodeProxy)target;

            var mergeableDtmTarget = target.GetDtmInstance as IMergeableDtm;
            var mergeableDtmSource = source.GetDtmInstance as IMergeableDtm;
            // Returns at the first part that differs, so the signals are not checked when the
            // configurations differ.
            if (mergeableDtmTarget != null && mergeableDtmSource != null && !mergeableDtmTarget.HasSameConfig(mergeableDtmSource))
            {
                return false;
            }
            if (signalMerger != null && !signalMerger.HasSameSignal(sourceProxy, targetProxy))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts a Profibus difference tree recursively: Changed keeps the old and new values,
        /// Deleted becomes Removed with the old value, and Inserted becomes Added with the new
        /// value.
        /// </summary>
        private IDifferenceInformation GetDiff(Interop.LandaliaProfibusInterfaces.IDifferenceInformation diff)
        {
            if (diff == null)
            {
                return null;
            }

            DifferenceInformation result = null;

            switch (diff.DiffType())
            {
                case DiffType.Changed:
                    string newValue = diff.NewValue();
                    result = new DifferenceInformation(diff.OldValue(), newValue);
                    break;

                case DiffType.Deleted:
                    result = new DifferenceInformation(diff.OldValue(), DifferenceInformationType.Removed);
                    break;

                case DiffType.Inserted:
                    result = new DifferenceInformation(diff.NewValue(), DifferenceInformationType.Added);
                    break;
            }

            // Any other difference type returns null and its children are not visited; a child
            // that converts to null is still passed to AddChild.
            if (result != null)
            {
                var children = diff.Children();
                if (children != null)
                {
                    foreach (var child in children)
                    {
                        result.AddChild(GetDiff(child));
                    }
                }
            }

            return result;
        }
    }
}
