/*
 * SdoAccess modes; Unknown is 0, then CompleteAccess is 1 and SubIndexAccess is 2.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum SdoAccess
    {
        Unknown,
        CompleteAccess,
        SubIndexAccess
    }
}
