namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Descriptor
    /// </summary>
    public class IdentificationAndMaintenance3 : PnioBlock
    {
        internal IdentificationAndMaintenance3(byte[] data) : base(data)
        {
            // Fixed field after the block header: 54 bytes at 6, read in full.
            IM_Descriptor = Bytes.ReadString(6, 54, stopAtStringTermination: false);
        }

        /// <summary>
        /// Descriptor, a free text the user writes to the device.
        /// </summary>
        public string IM_Descriptor { get; }
    }
}
