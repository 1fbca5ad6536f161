/*
 * A category with an id and info text, and itself a text reference.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface ICategory : ITextReference, IXmlReadable
    {
        string        Id       { get; set; }
        ITextReference InfoText { get; set; }
    }
}
