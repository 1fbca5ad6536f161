/*
 * Device function element holding a family, read through IXmlReadable.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IDeviceFunction : IXmlReadable
    {
        IFamily Family { get; set; }
    }
}
