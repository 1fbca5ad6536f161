/*
 * External texts: the primary language's texts plus further languages.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IExternalTextList : IXmlReadable
    {
        IPrimaryLanguage PrimaryLanguage { get; }
        ILanguage[] Languages { get; }
    }
}
