/*
 * A graphic entry with an id, a graphic file and content, read from XML.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IGraphic : IXmlReadable
    {
        string Content { get; set; }
        string GraphicFile { get; set; }
        string Id { get; set; }
    }
}
