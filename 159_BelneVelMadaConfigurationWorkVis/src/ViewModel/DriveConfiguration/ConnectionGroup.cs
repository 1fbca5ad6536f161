/*
 * Groups one or more Connection objects handled as a unit, with the first one as the primary
 * connection that supplies the group's Source, Sink and connection type. The constructor rejects a
 * null or empty list, so PrimaryConnection can always take the first element. Two groups are equal
 * when they hold the same number of connections and every connection of one is contained in the
 * other, in any order, and the hash code is also independent of order.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Connections;

#endregion Using

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    [DebuggerDisplay("Source={Source}, Sink={Sink}")]
    internal class ConnectionGroup : IEquatable<ConnectionGroup>
    {
        /// <summary>
        /// Null and empty lists are rejected because PrimaryConnection, Source, Sink and
        /// ConnectionType all read the first element and would otherwise fail.
        /// </summary>
        public ConnectionGroup([NotNull] IList<Connection> connections)
        {
            if (connections == null)
            {
                throw new ArgumentNullException("connections");
            }
            if (connections.Count <= 0)
            {
                throw new ArgumentOutOfRangeException("connections", "Connections may not be empty");
            }
            Connections = connections;
        }

        public ConnectionTypes ConnectionType
        {
            get
            {
                // Only the primary connection decides the type: an id of FastMeasuring gives
                // FastMeasuring and every other id falls back to DriveConfig, so FieldBus is never
                // returned here.
                if (PrimaryConnection.ConnectionObject.ConnectionId == "FastMeasuring")
                {
                    return ConnectionTypes.FastMeasuring;
                }
                return ConnectionTypes.DriveConfig;
            }
        }

        public IList<Connection> Connections { get; private set; }

        public Connection PrimaryConnection
        {
            get
            {
                // The first element is cached after the first read, so replacing it in the list
                // later does not change the primary connection.
                return primaryConnection ?? (primaryConnection = Connections.First());
            }
        }

        #region Public members

        public object Sink
        {
            get
            {
                return PrimaryConnection.Sink;
            }
        }


        public object Source
        {
            get
            {
                return PrimaryConnection.Source;
            }
        }

        #endregion Public members


        private Connection primaryConnection;

        #region Public members

        public bool Equals(ConnectionGroup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return ConnectionsEqual(Connections, other.Connections);
        }

        #endregion Public members

        #region Override Object

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ConnectionGroup) obj);
        }

        public override int GetHashCode()
        {
            var hashCode = 0;
            // XOR is order-independent, so groups holding the same connections in a different
            // order get the same hash, which matches the order-independent comparison in
            // ConnectionsEqual.
            foreach (var connection in Connections)
            {
                hashCode = hashCode ^ connection.GetHashCode();
            }
            return hashCode;
        }

        #endregion Override Object

        #region Private members

        private bool ConnectionsEqual(
                IList<Connection> connections,
                IList<Connection> otherConnections)
        {
            // The count is compared first so that a containment check in one direction is enough;
            // for example, lists {A,B} and {B,A} pass both checks and are equal.
            if(connections.Count != otherConnections.Count)
            {
                return false;
            }
            foreach(var c in connections)
            {
                if (!otherConnections.Contains(c))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion Private members
    }
}
