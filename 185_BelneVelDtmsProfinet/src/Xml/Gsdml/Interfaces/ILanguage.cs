/*
 * The texts for one language, tagged by its XmlLanguage value.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface ILanguage : IXmlReadable
    {
        IText[] Texts { get; }
        string XmlLanguage { get; set; }
    }
}
