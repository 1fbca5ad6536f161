/*
 * Mutable pairing of a module number with a slot number.
 */
using BelneVel.Dtms.Common.Interfaces.EtherCat.Modules;

namespace BelneVel.Dtms.EtherCat
{
    public class SlotModulePair : ISlotModulePair
    {
        public uint Module { get; set; }
        public uint Slot { get; set; }
    }
}
