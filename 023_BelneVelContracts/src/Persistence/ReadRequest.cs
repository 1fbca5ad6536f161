/*
 * WCF message that asks to read the entry Name from persistence place Place, with a MaxSize value
 * in the body.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.Persistence
{
    [MessageContract]
    public class ReadRequest
    {
        [MessageBodyMember]
        public int MaxSize { get; set; }
        
        [MessageBodyMember]
        public string Name { get; set; }

        [MessageBodyMember]
        public PersistencePlaces Place { get; set; }
    }
}
