/*
 * Port view model contract that gives ushort slot and subslot numbers and an int port number.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    public interface IProfinetPortViewModel
    {
        ushort SlotNumber { get; }
        ushort SubslotNumber { get; }
        int Number { get; }
    }
}
