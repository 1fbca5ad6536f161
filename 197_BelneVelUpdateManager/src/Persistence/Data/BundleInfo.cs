/*
 * Identifies a bundle file by its full path plus a short name, with value equality over both
 * strings. Two instances built from the same path and name compare equal and hash alike, whether
 * compared through ==, IEquatable or object.Equals.
 */
namespace BelneVel.UpdateManager.Persistence.Data
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using Update.Core;

    public class BundleInfo : IEquatable<BundleInfo>
    {
        /// <summary>
        /// Derives the name by dropping folder and extension, so "bundles/update1.scatterJob" gets
        /// the name "update1".
        /// </summary>
        public BundleInfo([NotNull] string fullName)
            : this(fullName, Path.GetFileNameWithoutExtension(fullName))
        {
        }

        public BundleInfo([NotNull] string fullName, [NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (fullName == null)
            {
                throw new ArgumentNullException(nameof(fullName));
            }

            Name = name;
            FullName = fullName;
        }

        public bool Equals(BundleInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // static string.Equals compares ordinally and case-sensitively, so paths that differ
            // only in letter case are not equal.
            return string.Equals(FullName, other.FullName) && string.Equals(Name, other.Name);
        }

        public string FullName { get; }

        public string Name { get; }

        public static bool operator ==(BundleInfo left, BundleInfo right)
        {
            // Static object.Equals treats two nulls as equal and one null as unequal, and
            // otherwise calls the virtual override.
            return Equals(left, right);
        }

        public static bool operator !=(BundleInfo left, BundleInfo right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc />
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

            // Requiring the exact same runtime type keeps equality symmetric if a subclass is ever
            // compared with a base instance.
            return obj.GetType() == GetType() && Equals((BundleInfo)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying one hash by an odd prime before XOR keeps swapped path and name
                // values from colliding; unchecked lets the product wrap instead of throwing. Both
                // properties are non-null because of the constructor checks.
                return (FullName.GetHashCode()*397) ^ Name.GetHashCode();
            }
        }
    }
}
