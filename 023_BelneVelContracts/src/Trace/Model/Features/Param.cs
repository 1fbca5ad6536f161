/*
 * XML parameter that holds only a Name attribute, which starts as an empty string rather than
 * null.
 */
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("Param")]
    public class Param
    {
        public Param ()
        {
            Name = string.Empty;
        }
        [XmlAttribute("Name")]
        public string Name { get; set; }
    }
}
