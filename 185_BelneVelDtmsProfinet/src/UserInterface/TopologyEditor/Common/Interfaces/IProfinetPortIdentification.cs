/*
 * Port identification with change notification that adds an int number and ushort slot and subslot
 * numbers. UpdateWithPartner takes the partner's identification typed as the base
 * IPortIdentification.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using System.ComponentModel;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// A PortID in hexadecimal coding (e.g 0x8021)
    /// </summary>
    public interface IProfinetPortIdentification : IPortIdentification , INotifyPropertyChanged
    {
        int Number { get; }
        ushort SlotNumber { get; }
        ushort SubslotNumber { get; }

        void UpdateWithPartner(IPortIdentification partnerPortIdentification);
    }
}
