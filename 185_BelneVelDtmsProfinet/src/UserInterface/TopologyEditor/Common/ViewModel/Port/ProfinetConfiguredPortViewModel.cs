/*
 * Represents a configured Profinet port that reads and writes its saved partner connection through
 * a port-submodule wrapper. The constructor builds a ProfinetPortIdentification from the wrapper's
 * slot and subslot numbers, copies the subslot name and seeds the offline partner name from the
 * saved connections. UpdatePartnerConnectionOfTheSubmodule writes zero or one connection back to
 * the same wrapper. CompareTo orders ports by owner station name first, then by subslot number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    /// <inheritdoc cref="ConfiguredPortViewModel" />
    /// <inheritdoc cref="IProfinetPortViewModel" />
    
    /// <summary>
    ///     Port of a Profinet device. A Profinet device has multiple submodules with port submodules. Therefore this class
    ///     uses submodule informations of the port submodule.
    /// </summary>
    public class ProfinetConfiguredPortViewModel : ConfiguredPortViewModel, IProfinetPortViewModel
    {
        /// <summary>
        /// Source of the slot, subslot, subslot name and persisted partner connections. It is read
        /// during construction and written by UpdatePartnerConnectionOfTheSubmodule.
        /// </summary>
        private readonly IPortSubmoduleWrapper partnerPortIdentification;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="topologyServices">Super constructor parameter.</param>
        /// <param name="ownerDevice">Super constructor parameter.</param>
        /// <param name="partnerPortIdentification">See related property documentaton.</param>
        public ProfinetConfiguredPortViewModel( ITopologyServices topologyServices, IDeviceViewModelBase ownerDevice, string portName, IPortSubmoduleWrapper partnerPortIdentification ) : base( topologyServices, ownerDevice, new ProfinetPortIdentification( ownerDevice, portName, partnerPortIdentification.SlotNumber, partnerPortIdentification.SubslotNumber ) )
        {
            this.partnerPortIdentification = partnerPortIdentification;
            SubslotName = partnerPortIdentification.SubslotName;
            // Must follow the field assignment, because GetSavedPartnerPortFullName reads that
            // field.
            PartnerPortOfflineFullName = GetSavedPartnerPortFullName();
            // Subscribed last, so the initial assignments above do not reach OnPropertyChanged.
            PropertyChanged += OnPropertyChanged;
        }
        
        /// <inheritdoc />
        public UInt16 SlotNumber => PortIdentification is IProfinetPortIdentification profinetPort ? profinetPort.SlotNumber : (UInt16) 0;

        /// <inheritdoc />
        public UInt16 SubslotNumber => PortIdentification is IProfinetPortIdentification profinetPort ? profinetPort.SubslotNumber : (UInt16) 0;

        /// <inheritdoc />
        public int Number => PortIdentification is IProfinetPortIdentification profinetPort ? profinetPort.Number : 0;

        /// <summary>
        ///     Gets the subslot name.
        /// </summary>
        public string SubslotName { get; }

        public override int CompareTo( IDevicePortViewModel other )
        {
            // Any nonzero name result becomes at least 2 in magnitude, so the station name decides
            // before the subslot. For example, -1 * 2 + 1 = -1 is still negative.
            var nameCompare = OwnerDevice.StationName.CompareWithEncoding( other.OwnerDevice.StationName ) * 2;
            // The other port must be a ProfinetConfiguredPortViewModel, as the cast requires.
            int subslotCompare = Math.Sign( SubslotNumber.CompareTo( ( (ProfinetConfiguredPortViewModel)(object)other ).SubslotNumber ) );
            return nameCompare + Math.Sign( subslotCompare );
        }

        /// <inheritdoc />
        protected sealed override string GetSavedPartnerPortFullName()
        {
            var savedPartnerConnections = partnerPortIdentification.PartnerConnections;
            // A null or empty list means there is no saved partner.
            if ( savedPartnerConnections == null || !savedPartnerConnections.Any() )
            {
                return null;
            }

            // Only the first saved connection is used, even if more are stored.
            return TopologyServices.PortNameTransformer.ToPortFullName( savedPartnerConnections[ 0 ].PartnerStationName, savedPartnerConnections[ 0 ].PartnerPortName );
        }

        /// <inheritdoc />
        protected override void UpdatePartnerConnectionOfTheSubmodule()
        {
            // A new list replaces the stored one, so earlier connections are dropped.
            List<PartnerConnection> partnerConnections = new List<PartnerConnection>();
            var savedPartnerPort = PartnerPortOffline;

            // If the offline partner is not a DevicePortViewModel, or is null, the list stays
            // empty and the saved partner is cleared.
            if ( savedPartnerPort is DevicePortViewModel profinetPortViewModel )
            {
                PartnerConnection partnerConnection = GetPartnerConnection( profinetPortViewModel );
                partnerConnections.Add( partnerConnection );
            }

            partnerPortIdentification.PartnerConnections = partnerConnections;
        }
    }
}
