/*
 * Decides whether two port connectors may be linked. CanConnect first requires IsConnectable,
 * which compares the two connectors directly. It then walks the network from the from-port's
 * offline partner with IsChainConnection and refuses the link if the walk produces a key it has
 * already recorded. The key list is shared by every level of the recursion.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using System.Collections.Generic;
    using System.Linq;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
    using JetBrains.Annotations;
    using Interfaces;

    public class PortConnectorValidator
    {
        private readonly IPortConnector fromConnector;
        private readonly IPortConnector toConnector;

        public PortConnectorValidator(
            [NotNull] IPortConnector fromPortConnector,
            [NotNull] IPortConnector toPortConnector)
        {
            this.fromConnector = fromPortConnector;
            this.toConnector = toPortConnector;
        }

        public bool CanConnect()
        {
            // A fresh list per call keeps keys from an earlier check from looking like a loop.
            var connections = new List<string>();
            return this.IsConnectable()
                   && !this.IsChainConnection(this.fromConnector.PartnerPortOffline as IDevicePortViewModel, connections);
        }

        /// <summary>
        /// Walks from partner to partner across devices and records each visited device, port and
        /// partner as a key. Meeting a key a second time means a loop. Every onward port of each
        /// device is followed.
        /// </summary>
        public bool IsChainConnection(IDevicePortViewModel partnerPort, IList<string> connections)
        {
            // The walk stops on a null port or an owner that is not a ConfiguredDeviceViewModel.
            if (!(partnerPort?.OwnerDevice is ConfiguredDeviceViewModel ownerDevice))
            {
                return false;
            }

            foreach (var port in ownerDevice.AvailablePorts.Where(x => x.PartnerPortOffline != null))
            {
                // This cast assumes every partner in the network is an EtherCAT configured port.
                var partnerPortPartner = ((IEtherCatConfiguredPortViewModel)port.PartnerPortOffline)
                    .PartnerPortOffline;
                // A port whose partner's partner has the entry port's full name is skipped, so the
                // walk does not turn back along the link it came in on.
                if (partnerPortPartner.FullName == partnerPort.FullName)
                {
                    continue;
                }

                var toCompare = PortToCompare(partnerPort, ownerDevice, port);
                if (connections.Contains(toCompare))
                {
                    return true;
                }

                connections.Add(toCompare);
                if (this.IsChainConnection(port.PartnerPortOffline as IDevicePortViewModel, connections))
                {
                    return true;
                }
            }

            return false;
        }

        private static string PortToCompare(
            IDevicePortViewModel partnerPort,
            ConfiguredDeviceViewModel ownerDevice,
            IConfiguredPortViewModel port)
        {
            // The key joins device, port letter and the entry port's partner, so device "Dev1",
            // port "B" and partner "S0:A" give "Dev1:B:S0:A".
            return ownerDevice.DisplayName
                   + ":"
                   + ((IEtherCatPortIdentification)port.PortIdentification).PortData.Name
                   + ":"
                   + partnerPort.PartnerPortOffline.FullName;
        }

        public bool IsConnectable()
        {
            // Equal system tags, including both null, reject the link. Since PortConnector leaves
            // SystemTag null for non-configured devices, two such connectors never connect.
            if (string.Equals(
                    this.fromConnector.SystemTag,
                    this.toConnector.SystemTag))
            {
                return false;
            }

            var fromConnectorPortPhysic = this.fromConnector.Physic;
            var toConnectorPortPhysic = this.toConnector.Physic;
            // The physics characters must match, and two nulls count as a match.
            if (fromConnectorPortPhysic != toConnectorPortPhysic)
            {
                return false;
            }

            // Exactly one side must be the uplink "A". For example, A to B with equal physics and
            // different tags passes, while A to A or B to C fails.
            if (this.fromConnector.IsUpLink && this.toConnector.IsUpLink)
            {
                return false;
            }

            if (!this.fromConnector.IsUpLink && !this.toConnector.IsUpLink)
            {
                return false;
            }

            return true;
        }
    }
}
