/*
 * Empty XML base type under which channel variants are gathered in one list.
 */
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("ChannelType")]
    public class ChannelType
    {
    }
}
