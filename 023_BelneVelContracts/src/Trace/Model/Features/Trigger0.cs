/*
 * XML shape of the Trigger0 element, which holds only a name and an ID.
 */
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("Trigger0")]
    public class Trigger0
    {

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("ID")]
        public int ID { get; set; }
    }
}
