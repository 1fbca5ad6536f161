/*
 * Describes a frame that has a parsed Ethernet header, a length, and a way to copy itself into a
 * byte buffer.
 */
namespace BelneVel.Dtms.Base.Ethernet
{
    [System.CLSCompliant(false)]
    public interface IEthernetPacket
    {
        EthernetHeader EthernetHeader { get; }
        int Length { get; }

        void CopyTo(byte[] data);
    }
}
