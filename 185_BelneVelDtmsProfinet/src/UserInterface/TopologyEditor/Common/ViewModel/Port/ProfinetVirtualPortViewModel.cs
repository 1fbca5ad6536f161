/*
 * A virtual Profinet port that exposes slot, subslot and number through its
 * ProfinetPortIdentification. Each of these falls back to 0 when the identification is not
 * Profinet. It orders itself against other ports by station name, then by subslot number.
 */
using System;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    public class ProfinetVirtualPortViewModel : VirtualPortViewModel, IProfinetPortViewModel
    {
        /// <summary>
        /// Creates its own ProfinetTopologyServices and passes explicit slot and subslot numbers
        /// into the identification.
        /// </summary>
        protected ProfinetVirtualPortViewModel( IDeviceViewModelBase ownerDevice, string name, UInt16 slotNumber, UInt16 subslotNumber ) : base( new ProfinetTopologyServices(), ownerDevice, new ProfinetPortIdentification( ownerDevice, name, slotNumber, subslotNumber ) )
        {
        }
        
        /// <summary>
        /// Takes the caller's topology services and builds the identification from the name alone.
        /// </summary>
        public ProfinetVirtualPortViewModel( ITopologyServices topologyServices, IDeviceViewModelBase ownerDevice, string name ) : base( topologyServices, ownerDevice, new ProfinetPortIdentification( ownerDevice, name ) )
        {
        }
   
        /// <inheritdoc />
        public UInt16 SlotNumber => PortIdentification is IProfinetPortIdentification profinetPort ? profinetPort.SlotNumber : (UInt16) 0;

        /// <inheritdoc />
        public UInt16 SubslotNumber => PortIdentification is IProfinetPortIdentification profinetPort ? profinetPort.SubslotNumber : (UInt16) 0;

        /// <inheritdoc />
        public int Number => PortIdentification is IProfinetPortIdentification profinetPort ? profinetPort.Number : 0;

        /// <inheritdoc />
        public override int CompareTo( IDevicePortViewModel other )
        {
            // The doubled name result outweighs the subslot sign, which is at most 1. For example,
            // equal names with a smaller subslot give 0 + -1 = -1.
            var nameCompare = OwnerDevice.StationName.CompareWithEncoding( other.OwnerDevice.StationName ) * 2;
            // Both identifications must implement IProfinetPortIdentification, as these casts
            // require.
            var other_profinetPortIdentification = (IProfinetPortIdentification)(object)other.PortIdentification;
            var subslotCompare = Math.Sign( ((IProfinetPortIdentification)(object)base.PortIdentification).SubslotNumber.CompareTo( other_profinetPortIdentification.SubslotNumber ) );
            return nameCompare + Math.Sign( subslotCompare );
        }
    }
}
