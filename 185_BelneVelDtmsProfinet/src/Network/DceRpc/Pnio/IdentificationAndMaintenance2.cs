namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Installation date
    /// </summary>
    public class IdentificationAndMaintenance2 : PnioBlock
    {
        internal IdentificationAndMaintenance2(byte[] data) : base(data)
        {
            // Fixed field after the block header: 16 bytes at 6, read in full.
            IM_Date = Bytes.ReadString(6, 16, stopAtStringTermination: false);
        }

        /// <summary>
        /// Installation date of the device, a plain text date.
        /// </summary>
        public string IM_Date { get; }
    }
}
