/*
 * Data holder for one bus address: owning instance, bus and memory offsets, bit length and
 * direction. Only Owner and MemoryOffset can be set outside this assembly.
 */
using System.Diagnostics;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration
{
    [DebuggerDisplay("Direction={Direction}, MemoryOffset={MemoryOffset}, BitLength={BitLength}")]
    internal class BusAddress : IBusAddress
    {
        #region Implementation of IBusAddress

        public IBusInstance Owner { get; set; }

        public ulong BusOffset { get; internal set; }
        
        public ulong MemoryOffset { get; set; }

        public ushort BitLength { get; internal set; }

        public IOType Direction { get; internal set; }

        #endregion
    }
}
