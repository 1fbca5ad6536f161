using System;
using JetBrains.Annotations;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// Represents a connection endpoint within the definition of a device connection.
    /// </summary>
    public class Connector : IEquatable<Connector>
    {
        /// <summary>
        /// Initializes an instance of <see cref="Connector"/>.
        /// </summary>
        /// <param name="baseObject">The base object the connector belongs to. Must not be null.</param>
        /// <param name="connectionId">An ID pointing to the 'ConnectionId' attribute of the connection.xml it belongs to.</param>
        /// <param name="role">The role the endpoint has within the device connection.</param>
        /// <param name="channelIndex">The index of the channel within the endpoint.</param>
        public Connector([NotNull] INamedDomainObject baseObject, String connectionId, ConnectionRole role, Int32 channelIndex)
        {
            // BaseObject is dereferenced without a check in GetHashCode and ToString, so it is
            // rejected here rather than failing later.
            if (baseObject == null) throw new ArgumentNullException("baseObject");
            BaseObject = baseObject;
            // ConnectionId is not checked for null, yet GetHashCode calls
            // ConnectionId.GetHashCode(), so a connector built with a null ID throws when hashed.
            ConnectionId = connectionId;
            Role = role;
            ChannelIndex = channelIndex;
        }

        /// <summary>
        /// Gets the base object the connector belongs to.
        /// </summary>
        public INamedDomainObject BaseObject { get; private set; }

        /// <summary>
        /// Gets the index of the channel within the endpoint.
        /// </summary>
        public Int32 ChannelIndex { get; private set; }

        /// <summary>
        /// Gets the ID pointing to the 'ConnectionId' attribute of the connection.xml this endpoint belongs to.
        /// </summary>
        public String ConnectionId { get; private set; }

        /// <summary>
        /// Gets the role the endpoint has within the device connection.
        /// </summary>
        public ConnectionRole Role { get; private set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public Boolean Equals(Connector other)
        {
            // A null argument is never equal; this check must stay before other.BaseObject is
            // read.
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // All four members take part in equality, so two connectors on the same base object
            // differ if only the channel index or the role differs. Any member added here must
            // also be mixed into GetHashCode.
            return Equals(other.BaseObject, BaseObject)
                && other.ChannelIndex == ChannelIndex
                && Equals(other.ConnectionId, ConnectionId)
                && Equals(other.Role, Role);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// True if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        ///   
        /// <filterpriority>2</filterpriority>
        public override Boolean Equals(Object obj)
        {
            // Equality is symmetric only for exactly the Connector type; a derived instance never
            // equals a base instance.
            if (obj == null) return false;
            // The == used here is the overloaded operator, which calls the static Object.Equals;
            // that returns true for the same reference before ever calling back into this method,
            // so there is no recursion.
            if (this == obj) return true;
            if (obj.GetType() != typeof (Connector)) return false;
            return Equals((Connector) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        ///   
        /// <filterpriority>2</filterpriority>
        public override Int32 GetHashCode()
        {
            // The multiplications may overflow; unchecked keeps them wrapping instead of throwing
            // in a checked build.
            unchecked
            {
                var result = BaseObject.GetHashCode();
                // Each step multiplies the running value by 397 before XOR-ing the next member, so
                // the order of members affects the result; channels 1 and 2 on the same endpoint
                // therefore get different hashes.
                result = (result*397) ^ ChannelIndex;
                result = (result*397) ^ ConnectionId.GetHashCode();
                result = (result*397) ^ Role.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override String ToString()
        {
            return $"BaseObject: {BaseObject.DisplayName}, ConnectionId: {ConnectionId}, ChannelIndex: {ChannelIndex}, Role: {Role}";
        }

        /// <summary>
        /// Implements the operator ==. Indicates whether the current object equals the specified object.
        /// </summary>
        /// <returns>True if both parameters are equal; otherwise, false.</returns>
        /// <param name="left">The first object.</param>
        /// <param name="right">The second object.</param>
        ///   
        /// <filterpriority>1</filterpriority>
        public static Boolean operator ==(Connector left, Connector right)
        {
            // Static Object.Equals handles null on either side and only calls the virtual Equals
            // when both are non-null, so comparing with null never throws.
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=. Indicates whether the current object does not equal the specified object.
        /// </summary>
        /// <returns>True if both parameters are not equal; otherwise, false.</returns>
        /// <param name="left">The first object.</param>
        /// <param name="right">The second object.</param>
        ///   
        /// <filterpriority>1</filterpriority>
        public static Boolean operator !=(Connector left, Connector right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Gets a <see cref="String"/> representing the port within a connection.xml, specified by
        /// the current endpoint's <see cref="ConnectionId"/>, <see cref="Role"/> and <see cref="ChannelIndex"/>.
        /// </summary>
        public String ToPortString()
        {
            // The port path leaves out BaseObject, so connectors on different base objects with
            // the same ID, role and channel give the same string, e.g. "C1/Source/0".
            return $"{ConnectionId}/{Role}/{ChannelIndex}";
        }
    }
}
