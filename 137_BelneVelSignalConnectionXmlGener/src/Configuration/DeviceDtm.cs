/*
 * Device DTM entry that adds a role attribute to the class id and fieldbus inherited from
 * SubscriberDtm.
 */
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common.XmlGeneration;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class DeviceDtm : SubscriberDtm
    {
        [XmlAttribute("role")]
        public DeviceDtmRole Role { get; set; }
    }
}
