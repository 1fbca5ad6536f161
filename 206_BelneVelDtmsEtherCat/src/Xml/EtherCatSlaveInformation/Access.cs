/*
 * Access kinds; Unknown is 0, so unset values read as Unknown.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum Access
    {
        Unknown,
        Read,
        ReadWrite,
        ReadOnly,
        WriteOnly
    }
}
