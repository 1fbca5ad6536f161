namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// One IO data object (or IO consumer status) of a communication reference: slot, subslot and its offset in the frame.
    /// </summary>
    public class IoDataObject
    {
        public IoDataObject(ushort slot, ushort subslot, ushort frameOffset)
        {
            Slot = slot;
            Subslot = subslot;
            FrameOffset = frameOffset;
        }

        public ushort Slot { get; }

        public ushort Subslot { get; }

        public ushort FrameOffset { get; }
    }
}
