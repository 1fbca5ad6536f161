/*
 * XML container that holds one Trigger0 element and any number of Trigger elements, each read as a
 * FeatureTrigger into a list.
 */
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("Triggers")]
        public class Triggers
        {
            [XmlElement("Trigger0")]
            public Trigger0 Trigger0 { get; set; }

            [XmlElement("Trigger", typeof(FeatureTrigger))]
            public System.Collections.Generic.List<FeatureTrigger> Trigger { get; set; }
        }
}
