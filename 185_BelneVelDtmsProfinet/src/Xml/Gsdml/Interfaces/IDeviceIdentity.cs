/*
 * Device identity: vendor and device ids, each with a Specified flag, plus vendor name and info
 * text, all settable and read from XML.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IDeviceIdentity : IXmlReadable
    {
        ushort           DeviceId { get; set; }
        bool           DeviceIdSpecified { get; set; }
        ITextReference InfoText { get; set; }
        ushort           VendorId { get; set; }
        bool           VendorIdSpecified { get; set; }
        IStringValue   VendorName { get; set; }
    }
}
