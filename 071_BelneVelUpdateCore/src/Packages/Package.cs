/*
 * Immutable package identity built from four strings, with value equality. Two packages are equal
 * when name, version, type and format all match by ordinal, case-sensitive comparison. The hash
 * mixes the same four fields, so equal packages hash alike.
 */
using System;

namespace BelneVel.Update.Core.Packages
{
    public class Package : IPackage
    {
        public Package(string name, string version, string packageType, string packageFormat)
        {
            Name = name;
            Version = version;
            PackageType = packageType;
            PackageFormat = packageFormat;
        }

        public string Name { get; }
        public string Version { get; }
        public string PackageType { get; }
        public string PackageFormat { get; }

        /// <summary>
        /// Accepts any IPackage implementation, so an instance of another class carrying the same
        /// four values compares equal from this side.
        /// </summary>
        public bool Equals(IPackage other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Name, other.Name) &&
                string.Equals(Version, other.Version) &&
                string.Equals(PackageType, other.PackageType) &&
                string.Equals(PackageFormat, other.PackageFormat);
        }

        public static bool operator ==(Package left, Package right)
        {
            // The two-argument Equals here is object.Equals, which handles null on either side
            // before calling the virtual Equals, so null == null is true and null == package is
            // false.
            return Equals(left, right);
        }

        public static bool operator !=(Package left, Package right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj is IPackage && Equals((IPackage)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null fields contribute 0. Multiplying by 397 before each XOR keeps field order
                // significant, so swapping the name and version values usually changes the hash.
                int hash = Name != null ? Name.GetHashCode() : 0;
                hash = (hash * 397) ^ (Version != null ? Version.GetHashCode() : 0);
                hash = (hash * 397) ^ (PackageType != null ? PackageType.GetHashCode() : 0);
                hash = (hash * 397) ^ (PackageFormat != null ? PackageFormat.GetHashCode() : 0);
                return hash;
            }
        }

        public override string ToString()
        {
            return $"Name: {Name}, Version: {Version}, PackageType: {PackageType}, PackageFormat: {PackageFormat}";
        }
    }
}
