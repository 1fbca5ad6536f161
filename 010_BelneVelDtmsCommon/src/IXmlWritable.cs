using System.Xml;

namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// An object that writes itself as one element.
    /// </summary>
    public interface IXmlWritable
    {
        void WriteXml(XmlWriter writer);
    }
}
