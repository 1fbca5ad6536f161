/*
 * SafetyMapping values; Unknown is 0 and the default, the others are 1 to 4.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum SafetyMapping
    {
        Unknown,
        UnknownSI,
        UnknownSO,
        UnknownSIO,
        UnknownSP
    }
}
