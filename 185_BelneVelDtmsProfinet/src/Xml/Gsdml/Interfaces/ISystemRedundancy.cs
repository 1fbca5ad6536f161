using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    /// <summary>
    /// The system redundancy (redundant device type, switch-over times, AR sets) a device description declares; read from its GSDML element.
    /// </summary>
    public interface ISystemRedundancy : IXmlReadable
    {
    }
}
