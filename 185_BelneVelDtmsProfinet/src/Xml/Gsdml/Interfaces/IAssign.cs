/*
 * XML-readable pair of content and a text id.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IAssign : IXmlReadable
    {
        string Content { get; set; }
        string TextId  { get; set; }
    }
}
