/*
 * XML shape of a trigger element with a name, an ID and four parameters. The constructor fills all
 * four Param slots with empty-named instances, so a freshly built trigger writes four Param
 * elements and can be read without null checks.
 */
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("Trigger")]
    public class FeatureTrigger
    {
        public FeatureTrigger ()
        {
            Param1 = new Param ();
            Param2 = new Param ();
            Param3 = new Param ();
            Param4 = new Param ();
        }

        [XmlElement ("Name")]
        public string Name { get; set; }

        [XmlElement ("ID")]
        public int ID { get; set; }

        [XmlElement ("Param1")]
        public Param Param1 { get; set; }

        [XmlElement ("Param2")]
        public Param Param2 { get; set; }

        [XmlElement ("Param3")]
        public Param Param3 { get; set; }

        [XmlElement ("Param4")]
        public Param Param4 { get; set; }
    }
}
