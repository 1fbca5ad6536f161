/*
 * Builds PROFINET port names and full port names from subslot numbers and station names.
 */
using System;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    public class ProfinetPortNameTransformer : IProfinetPortNameTransformer
    {
        public string ToPortFullName(string stationName, string portName)
        {
            return $"[{stationName}]:{portName}";
        }

        public string ToPortName(ushort subslotNumber, ushort interfaceSubslotNumber)
        {
            // The offset is taken from the interface subslot, never below 0x8000: subslot 0x8002
            // with interface 0x8000 gives "port-002", and the multiple-interface form with slot 3
            // gives "port-002-00003".
            var portNumberOfSlot = subslotNumber - Math.Max(interfaceSubslotNumber, (ushort)0x8000);
            var portName = $"port-{portNumberOfSlot:000}";
            return portName;
        }

        public string ToPortNameMultipleInterface(ushort slotNumber, ushort subslotNumber, ushort interfaceSubslotNumber)
        {
            var portName = ToPortName(subslotNumber, interfaceSubslotNumber);
            return $"{portName}-{slotNumber:00000}";
        }
    }
}
