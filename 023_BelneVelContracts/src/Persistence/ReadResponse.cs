/*
 * WCF reply that carries the data read as a raw byte array.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.Persistence
{
    [MessageContract]
    public class ReadResponse
    {
        [MessageBodyMember]
        public byte[] Data { get; set; }
    }
}
