using System.Runtime.Serialization;

namespace BelneVel.Contracts.PortSniffer
{
    /// <summary>
    /// Sent by SetCaptureFilterRequest and returned by GetCaptureFilterResponse. The contract
    /// namespace is part of the wire name.
    /// </summary>
    [DataContract (Namespace = "BelneVel.Contracts.PortSniffer")]
    public class Filter
    {
        /// <summary>
        /// The ether type which is filtered for. In case of IP connection the value is 800.
        /// </summary>
        [DataMember]
        public int EtherTypeField { get; set; }
        /// <summary>
        /// The IP protocol type which is filtered for. Typically, KRC is supportring the 6 ter code for TCP. 
        /// </summary>
        [DataMember]
        public int IpProtoField { get; set; }
        /// <summary>
        /// If it is not needed to filter for a device, this value can left empty. Otherwise this value has the type
        /// 00:0:00:00:00:00
        /// 
        /// </summary>
        [DataMember]
        public string MacAddressField { get; set; }
    }
}
