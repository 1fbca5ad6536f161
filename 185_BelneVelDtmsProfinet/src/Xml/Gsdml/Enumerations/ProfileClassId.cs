/*
 * Profile class identifiers; Unknown is the zero default, and Device is the only other member.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum ProfileClassId
    {
        Unknown,

        Device
    }
}
