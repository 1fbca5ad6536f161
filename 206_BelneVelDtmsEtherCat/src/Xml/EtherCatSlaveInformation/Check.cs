/*
 * Check kinds; Unknown is 0 and the five named rules follow as 1 to 5.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum Check
    {
        Unknown,
        None,
        Equals,
        EqualsOrGreater,
        MajorEquals,
        MajorEqualsMinorEqualsOrGreater
    }
}
