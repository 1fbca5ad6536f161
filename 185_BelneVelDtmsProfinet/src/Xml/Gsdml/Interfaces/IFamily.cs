/*
 * Main and product family names, both settable and read from XML.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IFamily : IXmlReadable
    {
        string MainFamily { get; set; }
        string ProductFamily { get; set; }
    }
}
