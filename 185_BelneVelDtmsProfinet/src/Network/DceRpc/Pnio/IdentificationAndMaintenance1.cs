/*
 * Reads two fixed-width text fields in the constructor: 32 bytes from offset 6 and the next 22
 * bytes from offset 38. Neither read stops at a string terminator.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Tag
    /// </summary>
    public class IdentificationAndMaintenance1 : PnioBlock
    {
        internal IdentificationAndMaintenance1(byte[] data) : base(data)
        {
            IM_Tag_Function = Bytes.ReadString(6, 32, stopAtStringTermination: false);
            IM_Tag_Location = Bytes.ReadString(38, 22, stopAtStringTermination: false);
        }

        public string IM_Tag_Function { get; }

        public string IM_Tag_Location { get; }
    }
}
