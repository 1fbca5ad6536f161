/*
 * WCF message that carries the bytes to store under Name in the given persistence place.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.Persistence
{
    [MessageContract]
    public class WriteRequest
    {
        [MessageBodyMember]
        public byte[] Data;
        [MessageBodyMember]
        public string Name;
        [MessageBodyMember]
        public PersistencePlaces Place;
    }
}
