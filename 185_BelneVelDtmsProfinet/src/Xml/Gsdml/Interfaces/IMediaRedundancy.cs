using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    /// <summary>
    /// The media redundancy (MRP roles and ring ports) a device description declares; read from its GSDML element.
    /// </summary>
    public interface IMediaRedundancy : IXmlReadable
    {
    }
}
