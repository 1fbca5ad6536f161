using System;
using BelneVel.Atoms.Device;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// Simple Wrapper to identify existing Shared smartpad nodes.
    /// </summary>
    public sealed class SharedSmartPad : IEquatable<SharedSmartPad>
    {
        private readonly int hashCode;

        /// <summary>
        /// Creates a SharedSmartPad instance with key based on teams id.
        /// </summary>
        /// <param name="team">The team.</param>
        public SharedSmartPad(IRoboTeam team)
        {
            this.Team = team;
            // The hash is fixed at construction from the team identifier, so later changes to the
            // team do not move this key in a hashed collection. Equality compares only this value,
            // not Team itself.
            hashCode = (team.GetObjectIdentifer() + "#SharedSmartPad").GetHashCode();
        }

        /// <summary>
        /// Compares the instance with another one.
        /// </summary>
        /// <param name="other">The other instance.</param>
        /// 
        /// <returns><c>true</c> if instances are equal, otherwise <c>false</c>.</returns>
        public bool Equals(SharedSmartPad other)
        {
            // The cast to object avoids the overloaded == operator, which would route back into
            // Equals.
            if ((object)other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return this.hashCode == other.hashCode;
        }

        /// <summary>
        /// Gets the team this shared smartpad belongs to.
        /// </summary>
        public IRoboTeam Team { get;  }

        /// <summary>
        /// Performs an equality check on two instances.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// 
        /// <returns><c>true</c> if instances are equal.</returns>
        public static bool operator ==(SharedSmartPad left, SharedSmartPad right)
        {
            // object.Equals covers null on either side, so two nulls compare equal and this never
            // calls back into itself.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Checks if instances are not equal.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// 
        /// <returns><c>true</c> if instances are not equal.</returns>
        public static bool operator !=(SharedSmartPad left, SharedSmartPad right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Checks if an object and an instance are equal.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// 
        /// <returns><c>true</c> if both objects are equal.</returns>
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
            // An exact type match is required, so no other type ever equals this key.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((SharedSmartPad) obj);
        }

        /// <summary>
        /// Calculates the hash for this key instance.
        /// </summary>
        /// 
        /// <returns>An unique hash.</returns>
        public override int GetHashCode()
        {
            return hashCode;
        }

        /// <summary>
        /// Returns a string defining this instance.
        /// </summary>
        /// 
        /// <returns>A string representation.</returns>
        public override string ToString()
        {
            return $"Shared SmartPad for {Team}";
        }
    }
}
