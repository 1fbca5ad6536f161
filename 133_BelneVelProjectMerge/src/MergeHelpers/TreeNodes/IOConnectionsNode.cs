/*
 * Extends the controller external-tool merge node for I/O connections. After the base merge,
 * choosing the online side also brings over the online "@FDT" signal group and per-item resource
 * settings. MergeOnlineValue replaces the offline group with the online one. It then walks the IN
 * and OUT resource lists, pairing items by TargetIndex and copying DataType and CalibrationFactor
 * through CopyProperty.
 */
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.ProjectMerge.Properties;

namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    internal class IOConnectionsNode : ControllerExternalToolMergeNode
    {
        private static readonly string[] BusConnectionToolNames = {"VC","XmlGeneration"};
        private const string editedSignalsGroupName = "@FDT";

        public IOConnectionsNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager) : base(parentNode, mergeManager, Resources.MergeNodeIOConnections,
                                                                                                        Resources.MergeNodeIOConfigIcon, BusConnectionToolNames)
        {
        }

        public override void MergeOnlineValue()
        {
            base.MergeOnlineValue();

            // A null selection counts as not selected, so in that case nothing beyond the base
            // merge happens.
            if (!OnlineValueSelected.GetValueOrDefault()) 
                return;

            // If the online controller has no such group, the offline group and the resource lists
            // are left unchanged.
            if (!MergeManager.OnlineController.SignalGroups.Contains(editedSignalsGroupName))
                return;

            // Any existing offline group is removed first, so the online group is added in its
            // place rather than beside it.
            if (MergeManager.OfflineController.SignalGroups.Contains(editedSignalsGroupName))
                MergeManager.OfflineController.SignalGroups[editedSignalsGroupName].Remove();

            MergeManager.OfflineController.SignalGroups.Add(MergeManager.OnlineController.SignalGroups[editedSignalsGroupName]);

            UpdateResourceList(PredefinedResourceList.IN);
            UpdateResourceList(PredefinedResourceList.OUT);

        }

        private void UpdateResourceList(PredefinedResourceList resourceList)
        {
            // Only online items that have an offline item with the same TargetIndex are updated,
            // and unmatched items on either side are left alone. If several offline items share an
            // index, only the first one found is changed.
            var listingOffline = MergeManager.OfflineController.Resources[resourceList.ToString()].Items;
            foreach (var onlineItem in MergeManager.OnlineController.Resources[resourceList.ToString()].Items)
            {
                var offlineItem = listingOffline.FirstOrDefault(item => item.TargetIndex == onlineItem.TargetIndex);
                if (offlineItem  == null)
                    continue;

                CopyProperty(onlineItem, offlineItem, "DataType");
                CopyProperty(onlineItem, offlineItem, "CalibrationFactor");
            }
        }

        private void CopyProperty(IDomainObject sourceObject, IDomainObject destObject, string propertyName)
        {
            // Properties the source lacks are skipped, which leaves the destination's value
            // unchanged.
            if (!sourceObject.ContainsProperty(propertyName))
                return;

            destObject.SetProperty(propertyName, sourceObject.GetPropertyValue<object>(propertyName));
        }
    }
        
}
