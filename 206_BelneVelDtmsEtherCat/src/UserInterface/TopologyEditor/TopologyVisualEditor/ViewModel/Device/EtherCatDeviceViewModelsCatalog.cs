/*
 * Builds the list of devices shown in the EtherCAT topology editor by walking the children of a
 * communication channel. Each named device DTM with a system tag and EtherCAT parameters is handed
 * to the base class's child-added handler. Its channels are then searched for gateway channels on
 * an EBus physical layer, and their children are walked the same way. Only after the whole tree
 * has been walked are the ports of configured devices initialized, each against the complete
 * device list. Both virtual-device factory methods return null here.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Command;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public class EtherCatDeviceViewModelsCatalog : DeviceViewModelsCatalog, IEtherCatDeviceViewModelsCatalog
    {
        /// <summary>
        /// GUIDs taken from enum values, used by UseChannel to match the bus protocol and the
        /// physical layer.
        /// </summary>
        private static readonly Guid EBusBackplaneGuid = PhysicalLayers.EBusBackplane.ToGuid();
        private static readonly Guid EbusCableGuid = PhysicalLayers.EbusCable.ToGuid();
        private static readonly Guid EtherCatGuid = BusProtocols.EtherCat.ToGuid();

        public EtherCatDeviceViewModelsCatalog([NotNull] ITopologyServices topologyServices, [NotNull] ICommunicationDtmBase communicationDtm, [NotNull] ITopologyEditorViewModel topologyEditorViewModel)
            : base(topologyServices, communicationDtm, topologyEditorViewModel)
        {
            SaveDevicesCommand = new SaveDevicesCommand(this);
        }

        public SaveDevicesCommand SaveDevicesCommand { get; }

        public override VirtualDeviceViewModel CreateNewVirtualPortViewModel([NotNull] ITopologyServices topologyServices, [NotNull] ITopologyNameOfStation stationName, [NotNull] ITopologyEditorViewModel topologyEditorViewModel)
        {
            return null;
        }

        public override VirtualDeviceViewModel CreateVirtualDevice()
        {
            return null;
        }

        public override IDeviceViewModel<IDevicePortViewModel> GetDevice(ITopologyNameOfStation stationName)
        {
            // Matches on the exact, case-sensitive display station name. The first match wins, and
            // null is returned when none matches.
            return AllAvailableDevices.FirstOrDefault(d => d.DisplayStationName.Equals(stationName.DisplayName));
        }

        protected override void AddChildrenToDevice([NotNull] ICommunicationChannelBase commChannel)
        {
            // Ports are set up only after every device, including those in nested channels, has
            // been added, so each configured device is given the full list.
            AddAvailableDevices(commChannel);
            InitializeAvailablePorts();
        }

        private void AddAvailableDevices([NotNull] ICommunicationChannelBase commChannel)
        {
            var children = commChannel.Children;
            if (children == null)
            {
                return;
            }

            children
                .OfType<INamedDeviceDtm>()
                .Where(deviceDtm => !string.IsNullOrEmpty(deviceDtm.SystemTag) && deviceDtm.Parameters.GetEtherCatParameters() != null)
                .ForEach(deviceDtm =>
                {
                    // A device is handed to the handler before its sub-channels are walked, so it
                    // is handled before any device found below it.
                    OnCommunicationChannelChildAdded(commChannel, new DtmEventArgs(deviceDtm.SystemTag, deviceDtm));

                    // Null when the device has no qualifying channel references. IsReferenced then
                    // rejects every channel, and no recursion happens.
                    var subChannels = GetSubChannelsToConsider(deviceDtm);
                    var channels = ((Jigfdt.Fdt100.IDtmChannel)deviceDtm)?.GetChannels();

                    foreach (Jigfdt.Fdt100.IFdtChannel channel in channels)
                    {
                        if (IsReferenced(channel, subChannels))
                        {
                            // A channel that is not a communication channel is skipped.
                            var subChannel = channel as ICommunicationChannelBase;
                            if (subChannel != null)
                            {
                                // Recursion goes depth-first through nested gateway channels, with
                                // the same filters at each level.
                                AddAvailableDevices(subChannel);
                            }
                        }
                    }
                });
        }

        private void InitializeAvailablePorts()
        {
            // Each device implementing the configured-device interface receives the complete
            // AllAvailableDevices list.
            AllAvailableDevices
                .Where(device => device is IEtherCatConfiguredDeviceViewModel)
                .ForEach(device => ((IEtherCatConfiguredDeviceViewModel)device).InitializeAvailablePorts(AllAvailableDevices));
        }

        [CanBeNull]
        private static List<ChannelReference> GetSubChannelsToConsider([CanBeNull] Jigfdt.Fdt100.IDtm deviceDtm)
        {
            if (deviceDtm == null)
            {
                return null;
            }

            // Reads the device parameters synchronously. A device with no channel references
            // yields null.
            var channelReferences = GenericEtherCatDeviceDtm.GetParametersSync(deviceDtm).DtmDevice.fdt_ChannelReferences;
            if (channelReferences == null)
            {
                return null;
            }

            // The list is created only on the first match, so a device with no qualifying
            // reference also gets null rather than an empty list.
            List<ChannelReference> result = null;
            foreach (var channelReference in channelReferences.ChannelReference)
            {
                if (UseChannel(channelReference))
                {
                    if (result == null)
                    {
                        result = new List<ChannelReference>();
                    }

                    result.Add(channelReference);
                }
            }

            return result;
        }

        /// <summary>
        /// A reference qualifies only when it has channel information, lists gateway among its
        /// modes, and has an EtherCAT bus category whose physical layers include the EBus backplane
        /// or the EBus cable. For example, a gateway channel with EtherCAT on EBus cable passes.
        /// The same channel offered only in a non-gateway mode fails at the second check.
        /// </summary>
        [Pure]
        private static bool UseChannel([NotNull] ChannelReference channelReference)
        {
            if (channelReference.ChannelInformation == null)
            {
                return false;
            }

            if (!channelReference.ChannelInformation.ChannelModes.ChannelMode.Any(currentMode => currentMode.channelMode == channelMode.gateway))
            {
                return false;
            }

            foreach (var category in channelReference.ChannelInformation.BusCategories.BusCategory)
            {
                // A category with no physical layers is skipped even when it is EtherCAT.
                if (category.busCategory.Equals(EtherCatGuid) && category.PhysicalLayer != null && category.PhysicalLayer.Any())
                {
                    if (category.PhysicalLayer.Any(layer => layer.physicalLayer == EBusBackplaneGuid || layer.physicalLayer == EbusCableGuid))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool IsReferenced([NotNull] Jigfdt.Fdt100.IFdtChannel channel, [CanBeNull, ItemNotNull] IEnumerable<ChannelReference> references)
        {
            if (references == null)
            {
                return false;
            }

            // Everything after the first slash is taken as the channel id. For the path "dev/ch1"
            // the id is "ch1", and for "a/b/c" it is "b/c".
            string channelPath = channel.GetChannelPath();
            int separatorIndex = channelPath.IndexOf('/');
            // A path with no slash never matches.
            if (separatorIndex < 0)
            {
                return false;
            }

            string id = channelPath.Substring(separatorIndex + 1);
            // Ids are compared exactly and case-sensitively.
            return references.Any(reference => id == reference.idref);
        }
    }
}
