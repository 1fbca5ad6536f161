/*
 * XmlSerializer maps the text Send and Recv to these values; XmlIgnore excludes Unknown from the
 * mapping.
 */
using System.Xml.Serialization;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal enum PdoElementChoice
    {
        [XmlIgnore]
        Unknown,
        [XmlEnum("Send")]
        Send,
        [XmlEnum("Recv")]
        Receive
    }
}
