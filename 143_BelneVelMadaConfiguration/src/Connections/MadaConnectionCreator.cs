/*
 * Creates interface connections through the object store's domain object manager rather than a
 * constructor, then links each one's source and sink and sets its identifier.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
    public class MadaConnectionCreator : IConnectionCreator<IInterfaceConnection>
    {
        private readonly IObjectStore objectStore;

        public MadaConnectionCreator(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        public IInterfaceConnection CreateConnection(INamedDomainObject source, INamedDomainObject sink, string id = null)
        {
            // The new object is cast to IInterfaceConnection; when no id is passed, null is
            // written to ConnectionId.
            var connection = (IInterfaceConnection)objectStore.DomainObjectManager.CreateDomainObject(typeof(IInterfaceConnection));
            connection.Source = source;
            connection.Sink = sink;
            connection.ConnectionId = id;
            return connection;
        }
    }
}
