/*
 * Texts of the primary language, settable as a whole array.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IPrimaryLanguage : IXmlReadable
    {
        IText[] Texts { get; set; }
    }
}
