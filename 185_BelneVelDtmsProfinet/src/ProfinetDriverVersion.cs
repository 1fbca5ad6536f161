/*
 * Represents a driver version that is identified by its name and ranked by an integer priority.
 * Equality looks only at the name, using ordinal string comparison, while ordering and the
 * relational operators look only at the priority. The known versions are static instances gathered
 * in a lookup list. A version built from a name alone takes its priority from that list. Paired
 * KRC and VKRC entries share a priority, so they compare as 0 but are not equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet
{
    public class ProfinetDriverVersion : IEquatable<IProfinetDriverVersion>, IComparable<IProfinetDriverVersion>, IProfinetDriverVersion, IEquatable<ProfinetDriverVersion>
    {
        #region static member

        /// <summary>
        /// These instances use the two-argument constructor. The name-only constructor would read
        /// ExistingDriverVersions, which is still null at this point because static fields are
        /// initialized in textual order.
        /// </summary>
        internal static readonly IProfinetDriverVersion LandaliaKrcNexxtDeviceV81 = new ProfinetDriverVersion("LANDALIA KRC nexxt Device V8.1", 10);
        internal static readonly IProfinetDriverVersion LandaliaVKrcNexxtDeviceV81 = new ProfinetDriverVersion("LANDALIA VKRC nexxt Device V8.1", 10);
        internal static readonly IProfinetDriverVersion LandaliaKrcNexxtDeviceV82 = new ProfinetDriverVersion("LANDALIA KRC nexxt Device V8.2", 20);
        internal static readonly IProfinetDriverVersion LandaliaVKrcNexxtDeviceV82 = new ProfinetDriverVersion("LANDALIA VKRC nexxt Device V8.2", 20);
        internal static readonly IProfinetDriverVersion Krc4DeviceV83 = new ProfinetDriverVersion("KRC4 Device V8.3", 30);
        internal static readonly IProfinetDriverVersion VKrc4DeviceV83 = new ProfinetDriverVersion("VKRC4 Device V8.3", 30);
        internal static readonly IProfinetDriverVersion Krc4ProfiNet23 = new ProfinetDriverVersion("KRC4-ProfiNet 2.3", 35);
        internal static readonly IProfinetDriverVersion VKrc4ProfiNet23 = new ProfinetDriverVersion("VKRC4-ProfiNet 2.3", 35);
        internal static readonly IProfinetDriverVersion Krc4ProfiNet32 = new ProfinetDriverVersion("KRC4-ProfiNet 3.2", 40);
        internal static readonly IProfinetDriverVersion VKrc4ProfiNet32 = new ProfinetDriverVersion("VKRC4-ProfiNet 3.2", 40);
        internal static readonly IProfinetDriverVersion Krc4ProfiNet33 = new ProfinetDriverVersion("KRC4-ProfiNet 3.3", 50);
        internal static readonly IProfinetDriverVersion VKrc4ProfiNet33 = new ProfinetDriverVersion("VKRC4-ProfiNet 3.3", 50);
        internal static readonly IProfinetDriverVersion Krc4ProfiNet41 = new ProfinetDriverVersion("KRC4-ProfiNet 4.1", 60);
        internal static readonly IProfinetDriverVersion VKrc4ProfiNet41 = new ProfinetDriverVersion("VKRC4-ProfiNet 4.1", 60);
        internal static readonly IProfinetDriverVersion Krc4ProfiNet50 = new ProfinetDriverVersion("KRC4-ProfiNet 5.0", 70);
        internal static readonly IProfinetDriverVersion VKrc4ProfiNet50 = new ProfinetDriverVersion("VKRC4-ProfiNet 5.0", 70);

        /// <summary>
        /// The lookup is by name and every name here is distinct, so the order of this list does
        /// not affect any result.
        /// </summary>
        internal static readonly IList<IProfinetDriverVersion> ExistingDriverVersions = new List<IProfinetDriverVersion>
            {
                LandaliaKrcNexxtDeviceV81,
                LandaliaVKrcNexxtDeviceV81,
                LandaliaKrcNexxtDeviceV82,
                LandaliaVKrcNexxtDeviceV82,
                Krc4DeviceV83,
                VKrc4ProfiNet32,
                VKrc4DeviceV83,
                Krc4ProfiNet23,
                VKrc4ProfiNet23,
                Krc4ProfiNet32,
                Krc4ProfiNet33,
                VKrc4ProfiNet33,
                Krc4ProfiNet41,
                VKrc4ProfiNet41,
                Krc4ProfiNet50,
                VKrc4ProfiNet50
            };

        #endregion

        #region public members

        /// <summary>
        /// For example, "KRC4-ProfiNet 4.1" gets 60. A name that is not listed gets int.MaxValue,
        /// so it sorts after every known version.
        /// </summary>
        public ProfinetDriverVersion(string name) : this(name, GetPriorityFromName(name))
        {
        }

        public ProfinetDriverVersion(string name, int priority)
        {
            Name = name;
            Priority = priority;
        }

        #endregion

        #region IComparable

        /// <summary>
        /// A null other counts as lower, so a non-null version sorts after null. For example,
        /// KRC4-ProfiNet 3.3 (50) against KRC4 Device V8.3 (30) gives a positive result.
        /// </summary>
        public int CompareTo(IProfinetDriverVersion other)
        {
            if (other != null)
            {
                return Priority.CompareTo(other.Priority);
            }

            return 1;
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Priority is ignored here, so "X" with priority 1 equals "X" with priority 2. This
        /// overload accepts any IProfinetDriverVersion implementation.
        /// </summary>
        public bool Equals(IProfinetDriverVersion other)
        {
            if (other == null)
            {
                return false;
            }

            if (Name == null && other.Name == null)
            {
                return true;
            }

            if (Name == null || other.Name == null)
            {
                return false;
            }

            return Name.Equals(other.Name);
        }

        public bool Equals(ProfinetDriverVersion other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Name, other.Name);
        }

        #endregion

        #region operator

        public static bool operator ==(ProfinetDriverVersion left, IProfinetDriverVersion right)
        {
            if (!ReferenceEquals(left, null))
            {
                return left.Equals(right);
            }

            // Here right has the interface type, so this is a reference null check and does not
            // call the overloaded operator again.
            return right == null;
        }

        /// <summary>
        /// The relational operators call CompareTo on left, so left must not be null.
        /// </summary>
        public static bool operator >(ProfinetDriverVersion left, IProfinetDriverVersion right) => left.CompareTo(right) > 0;

        public static bool operator >=(ProfinetDriverVersion left, IProfinetDriverVersion right) => left.CompareTo(right) >= 0;

        public static bool operator !=(ProfinetDriverVersion left, IProfinetDriverVersion right) => !(left == right);

        public static bool operator <(ProfinetDriverVersion left, IProfinetDriverVersion right) => left.CompareTo(right) < 0;

        public static bool operator <=(ProfinetDriverVersion left, IProfinetDriverVersion right) => left.CompareTo(right) <= 0;

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Unlike the interface overload, this requires the exact same runtime type. Another
            // IProfinetDriverVersion implementation with the same name is therefore unequal here.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ProfinetDriverVersion)obj);
        }

        /// <summary>
        /// The hash is built from the name only, which keeps it consistent with the name-based
        /// equality. A null name hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (Name == null)
            {
                return 0;
            }

            return Name.GetHashCode();
        }

        #endregion

        #region private methods

        private static int GetPriorityFromName(string name)
        {
            IProfinetDriverVersion driverVersion = ExistingDriverVersions.FirstOrDefault(x => x.Name == name);
            // A null name matches no listed version and so also gets int.MaxValue.
            return driverVersion?.Priority ?? int.MaxValue;
        }

        #endregion

        #region properties
        public string Name { get; }

        public int Priority { get; }
        #endregion
    }
}
