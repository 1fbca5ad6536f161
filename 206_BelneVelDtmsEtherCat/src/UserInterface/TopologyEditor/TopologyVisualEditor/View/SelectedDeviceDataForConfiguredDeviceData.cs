/*
 * Property-grid data for a selected configured EtherCAT device. Alias and station address read and
 * write straight through to the view model. Display name, distributed-clock support and
 * reference-clock flag are captured at construction. The safety id is computed on every read:
 * topologies for the controller, system and extension buses are built, the node whose device
 * system tag matches this view model is located, and its fieldbus description is passed to a
 * SafetyIdProvider.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.DeviceModel;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.PropertyGridWrappers.Common.SafetyId;
using BelneVel.SignalConnection.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
    [Category("On-line I&M Daten und Offline Network Einstellungen")]
    public class SelectedDeviceDataForConfiguredDeviceData : ISelectedDeviceData
    {
        [NotNull] private readonly IEtherCatConfiguredDeviceViewModel etherCatDeviceViewModel;

        // Constructor used for ConfiguredDevices.
        public SelectedDeviceDataForConfiguredDeviceData(
            [NotNull] IEtherCatConfiguredDeviceViewModel etherCatDeviceViewModel)
        {
            this.etherCatDeviceViewModel = etherCatDeviceViewModel;
            DisplayName = etherCatDeviceViewModel.DeviceDtm.DisplayStationName;
            SupportsDistributedClock = etherCatDeviceViewModel.SupportsDistributedClock;
            IsReferenceClock = etherCatDeviceViewModel.IsReferenceClock;
            Alias = etherCatDeviceViewModel.Alias;
        }

        public SelectedDeviceDataForConfiguredDeviceData([NotNull] IDeviceResponseData etherCatDeviceDtm)
        {
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_Alias", typeof(EtherCatDtmResources))]
        public ushort Alias
        {
            get { return etherCatDeviceViewModel.Alias; }
            set
            {
                // Writes to the view model only when the value actually differs.
                if (etherCatDeviceViewModel.Alias == value)
                {
                    return;
                }
                etherCatDeviceViewModel.Alias = value;
            }
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_DisplayName", typeof(EtherCatDtmResources))]
        public string DisplayName { get; }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_Address", typeof(EtherCatDtmResources))]
        public ushort DisplayStationNameAsAddress
        {
            get
            {
                ushort result;
                // The station name is exposed as a number. "1001" shows as 1001, while a
                // non-numeric name such as "abc" or an out-of-range one such as "70000" shows as
                // 0.
                if (!ushort.TryParse(etherCatDeviceViewModel.DisplayStationName, out result))
                {
                    return 0;
                }
                return result;
            }
            set
            {
                // The comparison is on the decimal string. A stored name "0042" set to 42 differs
                // from "42" and is rewritten as "42".
                if (etherCatDeviceViewModel.DisplayStationName == value.ToString())
                {
                    return;
                }
                etherCatDeviceViewModel.DisplayStationName = value.ToString();
            }
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_IsReferenceClock", typeof(EtherCatDtmResources))]
        public bool IsReferenceClock { get; }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_SafetyId", typeof(EtherCatDtmResources))]
        public string SafetyId
        {
            get
            {
                IDeviceController deviceController =
                    EnvironmentProvider.GetDeviceController(etherCatDeviceViewModel.DeviceDtm.DtmProxy.SyritiaFdtContainer.
                        Site);

                // Takes the first node with a matching system tag, searching controller-bus nodes
                // first, then system-bus, then extension-bus.
                var thisTopologyNode =
                    GetMergedEtherCatTopologyNodes(deviceController).FirstOrDefault(
                        x => x.Device.SystemTag == etherCatDeviceViewModel.SystemTag);
                if (thisTopologyNode == null)
                {
                    // A device not found on any of the three buses reports an empty safety id
                    // instead of failing.
                    return string.Empty;
                }
                var safetyIdProvider = new SafetyIdProvider(deviceController);
                return safetyIdProvider.GetSafetyId(thisTopologyNode.Device.FieldBusDescription);
            }
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_SupportsDistributedClock", typeof(EtherCatDtmResources))]
        public bool SupportsDistributedClock { get; }

        /// <summary>
        /// Rebuilt from the device controller on each call, so every SafetyId read recreates all
        /// three topologies. Each topology's AllNodes is read only after CreateTopology has run on
        /// it.
        /// </summary>
        private static IEnumerable<IEtherCatTopologyNode> GetMergedEtherCatTopologyNodes(
            IDeviceController deviceController)
        {
            var mergedNodes = new List<IEtherCatTopologyNode>();

            var controllerBusTopology = new EtherCatTopology(deviceController.FieldBusNodes.GetControllerBus());
            controllerBusTopology.CreateTopology();
            mergedNodes.AddRange(controllerBusTopology.AllNodes);

            var systemBusTopology = new EtherCatTopology(deviceController.FieldBusNodes.GetSystemBus());
            systemBusTopology.CreateTopology();
            mergedNodes.AddRange(systemBusTopology.AllNodes);

            var extensionBusTopology = new EtherCatTopology(deviceController.FieldBusNodes.GetExtensionBus());
            extensionBusTopology.CreateTopology();
            mergedNodes.AddRange(extensionBusTopology.AllNodes);

            return mergedNodes;
        }
    }
}
