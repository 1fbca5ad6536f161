/*
 * ISO 15745 edition, part and profile technology, all settable and read from XML.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IIso15745Reference : IXmlReadable
    {
        ushort ISO15745Edition { get; set; }
        ushort ISO15745Part { get; set; }
        string ProfileTechnology { get; set; }
    }
}
