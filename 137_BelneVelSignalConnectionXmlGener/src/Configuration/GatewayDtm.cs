/*
 * Gateway DTM entry that adds nothing to the class id and fieldbus from SubscriberDtm.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class GatewayDtm : SubscriberDtm
    {
    }
}
