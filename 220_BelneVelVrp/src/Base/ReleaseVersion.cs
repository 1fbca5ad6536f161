/*
 * Pairs a release-type label with an optional System.Version, formats the pair as text, and orders
 * pairs first by type and then by version.
 */
using System;
using System.Text;

namespace BelneVel.Vrp.Base
{
    public class ReleaseVersion: IComparable<ReleaseVersion>, IComparable
    {
        private string type;
        private Version version;

        /// <summary>
        /// With an empty type and a null version, ToString yields an empty string.
        /// </summary>
        public ReleaseVersion():this(String.Empty, null)
        {
        }

        public ReleaseVersion(string type, Version version)
        {
            ReleaseType = type;
            Version = version;
        }

        public string ReleaseType
        {
            get => type;
            set
            {
                // Null is rejected but an empty string is accepted, so type is never null after
                // construction.
                type = value ?? throw new ArgumentNullException(nameof(ReleaseType));
            }
        }

        public Version Version
        {
            get => version;
            set => version = value;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            // For example, ("Beta", 1.2) gives "Beta 1.2", ("", 1.2) gives "1.2", and ("Beta",
            // null) gives "Beta"; the space is added only when both parts are present.
            if (!String.IsNullOrEmpty(type))
            {
                builder.Append(type);
            }

            if (version == null)
            {
                return builder.ToString();
            }

            if (builder.Length > 0)
            {
                builder.Append(' ');
            }

            builder.Append(version);

            return builder.ToString();
        }

        public int CompareTo(ReleaseVersion other)
        {
            if (other == null)
            {
                return 1;
            }

            // Types are compared case-insensitively and win over versions, so "beta 9.0" sorts
            // before "Release 1.0".
            int typeCompare = String.Compare(type, other.type, StringComparison.OrdinalIgnoreCase);
            if (typeCompare != 0)
            {
                return typeCompare;
            }

            // A null version sorts before any set version. Version.CompareTo(null) returns 1,
            // which keeps the order symmetric.
            if (version == null)
            {
                return other.version == null ? 0 : -1;
            }

            return version.CompareTo(other.version);
        }

        public int CompareTo(object obj)
        {
            // A non-ReleaseVersion argument becomes null, so this instance compares as greater.
            return CompareTo(obj as ReleaseVersion);
        }
    }
}
