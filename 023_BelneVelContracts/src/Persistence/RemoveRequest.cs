/*
 * WCF message that names an entry and its persistence place for removal, using public fields.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.Persistence
{
    [MessageContract]
    public class RemoveRequest
    {
        [MessageBodyMember]
        public string Name;

        [MessageBodyMember]
        public PersistencePlaces Place;
    }
}
