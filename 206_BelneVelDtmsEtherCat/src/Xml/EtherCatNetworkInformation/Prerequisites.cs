/*
 * Byte-backed prerequisite kinds; Unknown is 0, the default, and Cycle is 1.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal enum Prerequisites : byte
    {
        Unknown,
        Cycle
    }
}
