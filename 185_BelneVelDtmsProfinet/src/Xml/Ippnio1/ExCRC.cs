/*
 * CRC inclusion flag backed by a ushort, with Include at 0 and the other member at 1.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum ExCRC : ushort
    {
        Include = 0,
        Excclude = 1
    }
}
