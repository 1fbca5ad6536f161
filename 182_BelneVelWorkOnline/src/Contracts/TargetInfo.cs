/*
 * Path-based base for target entries. Equality ignores case and requires the same concrete type.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public abstract class TargetInfo
    {
        protected TargetInfo(string path)
        {
            this.Path = path;
        }

        public string Path { get; private set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // This is a reference check, because no == operator is defined on this type.
            if (this == obj)
            {
                return true;
            }

            // Requires an exact type match, so a file entry and a directory entry with the same
            // path are never equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return this.Equals((TargetInfo)obj);
        }

        public override int GetHashCode()
        {
            if (this.Path == null)
            {
                return 0;
            }

            // Lowercasing keeps the hash consistent with case-insensitive equality, so C:\A and
            // c:\a hash alike.
            return this.Path.ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.Path))
            {
                return base.ToString();
            }

            return this.Path;
        }

        /// <summary>
        /// other must not be null; the public Equals checks for null before calling this.
        /// </summary>
        protected bool Equals(TargetInfo other)
        {
            return string.Equals(this.Path, other.Path, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
