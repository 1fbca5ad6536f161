/*
 * Root profile holding a header and a body, both settable and read from XML.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IISO15745Profile : IXmlReadable
    {
        IProfileBody ProfileBody { get; set; }
        IProfileHeader ProfileHeader { get; set; }
    }
}
