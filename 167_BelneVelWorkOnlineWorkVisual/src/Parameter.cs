/*
 * Name/value pair serialized as XML attributes; RepositoryFilter holds an array of these.
 */
using System.Xml.Serialization;

namespace BelneVel.WorkOnlineWorkVisual
{
    [XmlRoot("Parameter")]
    public class Parameter
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }
    }
}
