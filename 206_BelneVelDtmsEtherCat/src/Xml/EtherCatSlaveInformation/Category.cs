/*
 * Category values; Unknown at 0 is the default, the others follow as 1 to 3.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum Category
    {
        Unknown,
        UnknownO,
        UnknownM,
        UnknownC
    }
}
