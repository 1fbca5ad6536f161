using System.Xml;

namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// An object that reads itself from the element the reader is positioned on.
    /// </summary>
    public interface IXmlReadable
    {
        void ReadXml(XmlReader reader);
    }
}
