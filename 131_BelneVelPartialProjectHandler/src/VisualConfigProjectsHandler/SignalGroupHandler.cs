/*
 * Merges a source tree of signal groups into a target tree, guided by DTM tree nodes that map a
 * device's system tag to a possible clone. At each level it can first replace the target's signals
 * with the source's. Then, for each source subgroup, it finds or adds a target group and recurses
 * into it with the matching node's children. For cloned devices it also renames the group and
 * rewrites the proxy tag in every signal's OriginalSignal and FullName.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    public static class SignalGroupHandler
    {
        internal static void AddEditedSignals(this ISignalsGroup targetSignalGroup, ISignalsGroup sourceSignalGroup,
            IList<IDtmTreeNode> cloneInfoList, bool rootNodeMergeSignals)
        {
            // The flag decides signal replacement for this level only. Deeper levels get their own
            // flag from the PROFINET check.
            if (rootNodeMergeSignals)
            {
                MergeSignals(targetSignalGroup, sourceSignalGroup);
            }

            foreach (var sourceGroup in sourceSignalGroup.SignalGroups)
            {
                var deviceId = sourceGroup.GetPropertyValue<string>(@"SystemTag");
                var cloneInfo = cloneInfoList.FirstOrDefault(n => n.DtmProxy.SystemTag.Equals(deviceId));
                var targetGroup = GetTargetGroup(targetSignalGroup, cloneInfo, deviceId, sourceGroup);

                // Subgroups without a matching node are still found or added in the target, but
                // are not descended into.
                if (cloneInfo != null)
                {
                    // Below a PROFINET communication DTM, signals are merged only when its
                    // parameters show the device stack as active. Other DTMs always merge.
                    var addSignals = !IsProfinetCommunicationDtm(cloneInfo) ||
                        ProfinetDeviceDescription.IsProfinetDeviceStackActive(cloneInfo.DtmProxyParametersAsString);
                    AddEditedSignals(targetGroup, sourceGroup, cloneInfo.Nodes, addSignals);
                }

                if (cloneInfo != null && cloneInfo.DtmClone != null)
                {
                    targetGroup.SetProperty("DisplayName", cloneInfo.DtmClone.Name);
                    targetGroup.SetProperty(@"SystemTag", cloneInfo.DtmClone.SystemTag);
                    foreach (var signal in targetGroup.Signals)
                    {
                        var propertyValue = signal.GetPropertyValue<string>(@"OriginalSignal");
                        // Replace swaps every occurrence of the proxy tag in the string, not only
                        // the first.
                        signal.SetProperty(@"OriginalSignal", propertyValue.Replace(cloneInfo.DtmProxy.SystemTag, cloneInfo.DtmClone.SystemTag));
                        propertyValue = signal.GetPropertyValue<string>(@"FullName");
                        signal.SetProperty(@"FullName", propertyValue.Replace(cloneInfo.DtmProxy.SystemTag, cloneInfo.DtmClone.SystemTag));
                    }
                }
            }
        }

        private static ISignalsGroup GetTargetGroup(ISignalsGroup targetSignalGroup,
            IDtmTreeNode cloneInfo, string deviceId, ISignalsGroup catalogGroup)
        {
            ISignalsGroup targetGroup = null;
            // A group already carrying the clone's tag is preferred. After that comes one with the
            // source tag, and last a newly added copy of the source group.
            if (cloneInfo != null && cloneInfo.DtmClone != null)
            {
                targetGroup = targetSignalGroup.SignalGroups.FirstOrDefault(
                    x => x.GetPropertyValue<string>(@"SystemTag") == cloneInfo.DtmClone.SystemTag);
            }

            if (targetGroup == null)
            {
                targetGroup = targetSignalGroup.SignalGroups.FirstOrDefault(
                    x => x.GetPropertyValue<string>(@"SystemTag") == deviceId);
            }

            if (targetGroup == null)
            {
                // When neither tag matches, the source group is added and the group returned by
                // Add is used from here on.
                targetGroup = targetSignalGroup.SignalGroups.Add(catalogGroup);
            }

            return targetGroup;
        }

        private static bool IsProfinetCommunicationDtm(IDtmTreeNode treeNode)
        {
            return treeNode.DtmProxy.OriginalName == @"PROFINET";
        }

        private static void MergeSignals(this ISignalsGroup targetSignalGroup, ISignalsGroup sourceSignalGroup)
        {
            var signals = targetSignalGroup.Signals;
            // Clearing first leaves the target holding exactly the source's signals, in source
            // order.
            signals.Clear();
            foreach (var signal in sourceSignalGroup.Signals)
            {
                signals.Add(signal);
            }
        }
    }
}
