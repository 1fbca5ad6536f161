/*
 * Extends IPortNameTransformer with two methods that build port name strings from subslot numbers;
 * the multiple-interface variant also takes a slot number.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    interface IProfinetPortNameTransformer : IPortNameTransformer
    {
        string ToPortName(ushort subslotNumber, ushort interfaceSubslotNumber);
        string ToPortNameMultipleInterface(ushort slotNumber, ushort subslotNumber, ushort interfaceSubslotNumber);
    }
}
