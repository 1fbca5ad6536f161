/*
 * PdoMapping values; Unknown is 0 and the four others follow as 1 to 4.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum PdoMapping
    {
        Unknown,
        UnknownRT,
        UnknownTR,
        UnknownT,
        UnknownR
    }
}
