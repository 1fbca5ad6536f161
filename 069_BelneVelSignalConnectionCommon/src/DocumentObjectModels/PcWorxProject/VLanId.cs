/*
 * Only NO_VLANID maps, to None with value 1; Unknown keeps zero as the unset value.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum VLanId
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("NO_VLANID")]
        None = 1,
    }
}
