/*
 * Profile body tying together the application process, device function and device identity, each
 * settable and read from XML.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IProfileBody : IXmlReadable
    {
        IApplicationProcess ApplicationProcess { get; set; }
        IDeviceFunction DeviceFunction { get; set; }
        IDeviceIdentity DeviceIdentity { get; set; }
    }
}
