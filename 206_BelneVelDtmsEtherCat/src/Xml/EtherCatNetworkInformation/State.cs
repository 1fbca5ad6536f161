/*
 * State values with Unknown first, so an unset field reads as Unknown.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal enum State
    {
        Unknown,
        SafeOperational,
        Preoperational,
        Operational
    }
}
