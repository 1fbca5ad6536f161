using System;
using System.Net;

namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Provides comparing functions for comparing IP addresses.
    /// </summary>
    public class ComparableIP : IComparable<ComparableIP>, IComparable
    {
        /// <summary>
        /// The address
        /// </summary>
        private readonly uint address;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparableIP"/> class.
        /// </summary>
        /// <param name="ip">The ip.</param>
        /// <exception cref="System.ArgumentNullException">ip</exception>
        /// <exception cref="System.ArgumentException">ComparableIP works only with IPv4;ip</exception>
        public ComparableIP(IPAddress ip)
        {
            // Null is rejected before the address bytes are read.
            if (ip == null)
            {
                throw new ArgumentNullException("ip");
            }

            var bytes = ip.GetAddressBytes();

            // Only 4-byte IPv4 addresses fit in the uint; 16-byte IPv6 addresses are rejected.
            if (bytes.Length != 4)
            {
                throw new ArgumentException("ComparableIP works only with IPv4", "ip");
            }

            address = ((uint)bytes[3])
                | ((uint)bytes[2] << 8)
                | ((uint)bytes[1] << 16)
                | ((uint)bytes[0] << 24);
        }

        /// <summary>
        /// Null or any other type becomes null, which the typed overload ranks below this instance.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as ComparableIP);
        }

        public int CompareTo(ComparableIP other)
        {
            // A null comparand always compares as smaller (result 1).
            return other != null ? address.CompareTo(other.address) : 1;
        }
    }
}
