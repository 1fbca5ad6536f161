/*
 * Describes one connection point on a domain object: the object, an identifier, the allowed number
 * of connections from minimum to maximum, its role and, optionally, its channel and field-bus
 * description. The short constructor sets the core values and enables the point by default. The
 * long one chains to it and adds the channel and field-bus data, which stay null otherwise.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Database;

namespace BelneVel.MadaConfiguration.Connections
{
    public class ConnectionDescriptor
    {
        public ConnectionDescriptor(INamedDomainObject baseObject, string connectionId, int minConnections, int maxConnections, ConnectionRole connectionRole, IChannel channel, IFieldBusDescription fieldBusDescription)
            : this(baseObject, connectionId, minConnections, maxConnections, connectionRole)
        {
            Channel = channel;
            FieldBusDescription = fieldBusDescription;
        }

        public ConnectionDescriptor(INamedDomainObject baseObject, string connectionId, int minConnections, int maxConnections, ConnectionRole connectionRole)
        {
            IsEnabledByDefault = true;
            BaseObject = baseObject;
            ConnectionId = connectionId;
            MinConnections = minConnections;
            MaxConnections = maxConnections;
            ConnectionRole = connectionRole;
        }

        public INamedDomainObject BaseObject { get; private set; }


        public IChannel Channel { get; private set; }
        public string ConnectionId { get; private set; }

        public ConnectionRole ConnectionRole { get; private set; }

        public IFieldBusDescription FieldBusDescription { get; private set; }

        /// <summary>
        /// This is the only property with a public setter, so callers may switch a point off after
        /// construction while every other value stays fixed.
        /// </summary>
        public bool IsEnabledByDefault { get; set; }

        public int MaxConnections { get; private set; }

        public int MinConnections { get; private set; }

        /// <summary>
        /// string.Format renders a null Channel as empty text; ConnectionRole and
        /// FieldBusDescription are not included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ConnectionId: {0}, BaseObject: {1}, IsEnabledByDefault: {2}, MinConnections: {3}, MaxConnections: {4}, Channel: {5}",
                ConnectionId, BaseObject, IsEnabledByDefault, MinConnections, MaxConnections, Channel);
        }
    }
}
