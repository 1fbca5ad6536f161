/*
 * Immutable event data naming one port, by system tag, name, slot and subslot, and saying whether
 * it was inserted or removed.
 */
using System;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class PortsChangedEventArgs : System.EventArgs
    {
        public PortsChangedEventArgs(string systemTag,
                                     string portName,
                                     ushort slotNumber,
                                     ushort subslotNumber,
                                     PortChange artOfChange)
        {
            SystemTag = systemTag;
            PortName = portName;
            SlotNumber = slotNumber;
            SubslotNumber = subslotNumber;
            ArtOfChange = artOfChange;
        }

        public PortChange ArtOfChange { get; }

        public string PortName { get; }

        public ushort SlotNumber { get; }

        public ushort SubslotNumber { get; }

        public string SystemTag { get; }

        /// <summary>
        /// Removed and Inserted are aliases with the same values as Remove (0) and Insert (1).
        /// Either spelling compares equal, and a switch cannot list both as separate cases.
        /// </summary>
        public enum PortChange
        {
            Remove,
            Insert,
            Removed = Remove,
            Inserted = Insert
        }
    }
}
