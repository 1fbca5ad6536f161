/*
 * XML-serialized target entry that holds a single IP address attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.RobotExchange
{
    public class Target
    {
        #region Public

        [XmlAttribute("IpAddress")]
        public string IpAddress { get; set; }

        #endregion
    }
}
