/*
 * Reads the 54-byte signature field from offset 6 as one string, passing false so the read is not
 * cut at a terminator.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Signature
    /// </summary>
    public class IdentificationAndMaintenance4 : PnioBlock
    {
        const int SignatureLength = 54;

        internal IdentificationAndMaintenance4(byte[] data) : base(data)
        {
            Signature = Bytes.ReadString(6, SignatureLength, false);
        }

        public string Signature { get; }
    }
}
