/*
 * Adapts a configured topology port to EtherCAT by reading its offline partner from the first
 * saved partner connection and writing the chosen partner back as a list of at most one
 * connection. It also decides whether the port now differs from what was saved. The constructor
 * seeds PartnerPortOfflineFullName from the saved connection before it subscribes to
 * PropertyChanged, and Dispose removes that handler again before handing off to the base. Ports
 * sort by owner station first and by full port name second.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
    using Common.Xml.FDTProfinetIOParameterSchema;
    using Interfaces;

    public class EtherCatConfiguredPortViewModel : ConfiguredPortViewModel, IEtherCatConfiguredPortViewModel
    {
        public EtherCatConfiguredPortViewModel(ITopologyServices topologyServices, IDeviceViewModelBase ownerDevice, IEtherCatPortIdentification portIdentification)
            : base(topologyServices, ownerDevice, portIdentification)
        {
            // This runs before the subscription below, so this first assignment never reaches
            // OnPropertyChanged.
            PartnerPortOfflineFullName = GetSavedPartnerPortFullName();

            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Only the first saved connection counts, and a null or empty list gives null, meaning no
        /// saved partner. The name comes from the topology's port-name transformer; with
        /// EtherCatPortNameTransformer, station "S1" and port "B" give "[S1]:B".
        /// </summary>
        protected sealed override string GetSavedPartnerPortFullName()
        {
            var partnerConnections = PortIdentification.PartnerConnections;
            if (partnerConnections == null || !partnerConnections.Any())
            {
                return null;
            }

            return TopologyServices.PortNameTransformer.ToPortFullName(
                partnerConnections[0].PartnerStationName,
                partnerConnections[0].PartnerPortName);
        }

        /// <summary>
        /// The whole list is replaced rather than edited. With no partner, or a partner that is not
        /// an IDevicePortViewModel, an empty list is stored (not null); otherwise exactly one
        /// connection built by GetPartnerConnection is stored.
        /// </summary>
        protected override void UpdatePartnerConnectionOfTheSubmodule()
        {
            var partnerConnections = new List<PartnerConnection>();
            if (PartnerPortOffline is IDevicePortViewModel partnerPort)
            {
                var partnerConnection = GetPartnerConnection(partnerPort);
                partnerConnections.Add(partnerConnection);
            }

            PortIdentification.PartnerConnections = partnerConnections;
        }

        /// <summary>
        /// Modified is false when neither the current state nor the saved connections name a
        /// partner. It is true when only one of them does. When both do, it is false only if the
        /// current name matches the saved connection in one of its two forms.
        /// </summary>
        protected override void CheckModified()
        {
            var portIdentification = this.PortIdentification.PartnerConnections != null &&
                                     this.PortIdentification.PartnerConnections.Any();
            var portPartnerIsFull = this.PartnerPortOfflineFullName != null;

            if (!portPartnerIsFull && !portIdentification)
            {
                this.Modified = false;
                return;
            }

            if ((portPartnerIsFull && !portIdentification)
                || (!portPartnerIsFull && portIdentification))
            {
                this.Modified = true;
                return;
            }

            if (portPartnerIsFull && portIdentification)
            {
                var partnerConnection = this.PortIdentification.PartnerConnections[0];
                // The full name is "station:port" when taken from a partner port and
                // "[station]:port" when built from the saved connection, so both forms are
                // compared, station included.
                var portNamePartner = partnerConnection.PartnerStationName + ":" + partnerConnection.PartnerPortName;
                // Example: saved station "S1" and port "A". A current name of "S1:A" or "[S1]:A"
                // gives false, while "S2:A" gives true.
                this.Modified = this.PartnerPortOfflineFullName != portNamePartner
                                && this.PartnerPortOfflineFullName != GetSavedPartnerPortFullName();
            }
        }

        public IPortData PortData
        {
            // The constructor only accepts an IEtherCatPortIdentification, and this cast relies on
            // the base still holding that object.
            get { return ((IEtherCatPortIdentification)PortIdentification).PortData; }
        }

        protected override void Dispose(bool disposing)
        {
            PropertyChanged -= OnPropertyChanged;

            base.Dispose(disposing);
        }

        public override int CompareTo(IDevicePortViewModel other)
        {
            var thisOwner = OwnerDevice.StationName;
            var otherOwner = other.OwnerDevice.StationName;
            // The station result is doubled while the port name adds only its sign, so when
            // CompareWithEncoding returns -1, 0 or 1 the station decides the order and the name
            // breaks ties. For example, equal stations with names "S1:A" and "S1:B" give 0 + (-1)
            // = -1.
            var comparingMasterAndSlave = thisOwner.CompareWithEncoding(otherOwner) * 2;
            var comparingPortName = String.CompareOrdinal(this.PortIdentification.FullName, other.PortIdentification.FullName);
            return comparingMasterAndSlave + Math.Sign(comparingPortName);
        }
    }
}
