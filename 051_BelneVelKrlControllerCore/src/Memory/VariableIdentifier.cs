/*
 * Immutable key for a variable: a required name plus an optional path and function name. A null
 * path or function name is stored as an empty string, so equality, hashing and ToString never see
 * null. Equals, both operators and GetHashCode all use invariant-culture, case-insensitive rules,
 * which keeps the type usable as a dictionary key.
 */
using System;

namespace BelneVel.KrlController.Core.Memory
{
    public sealed class VariableIdentifier : IEquatable<VariableIdentifier>
    {
        #region Constructors and Destructors

        public VariableIdentifier(string name)
            : this(name, null, null)
        {
        }

        public VariableIdentifier(string name, string path)
            : this(name, path, null)
        {
        }

        public VariableIdentifier(string name, string path, string functionName)
        {
            // The name must contain at least one non-whitespace character. Null, '' or '  ' throw
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            }

            this.Name = name;
            // Because null is stored as '', an identifier built with a null path equals one built
            // with the path ''.
            this.Path = path ?? string.Empty;
            this.FunctionName = functionName ?? string.Empty;
        }

        #endregion

        #region Public Properties

        public string Name { get; }

        public string Path { get; }

        public string FunctionName { get; }

        #endregion

        #region Public Methods and Operators

        public bool Equals(VariableIdentifier other)
        {
            // Inside this class, == is the overloaded operator. It calls object.Equals(other,
            // null), which is true only when other is null, so there is no recursion.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three parts must match ignoring case. For example, ('$OV_PRO', '', '') equals
            // ('$ov_pro', '', '').
            return string.Equals(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase)
                   && string.Equals(this.Path, other.Path, StringComparison.InvariantCultureIgnoreCase)
                   && string.Equals(this.FunctionName, other.FunctionName, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool operator ==(VariableIdentifier left, VariableIdentifier right)
        {
            // object.Equals handles null on either side and reference equality, then calls the
            // overridden Equals(object).
            return Equals(left, right);
        }

        public static bool operator !=(VariableIdentifier left, VariableIdentifier right)
        {
            return !Equals(left, right);
        }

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

            // Exact type check. Since the class is sealed, this only rejects objects of other
            // types.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((VariableIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow instead of throwing.
            unchecked
            {
                // Hashes use the same case-insensitive comparer as Equals, so identifiers that
                // differ only in case get the same hash.
                int hashCode = StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.Name);
                hashCode = (hashCode * 397) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.Path);
                hashCode = (hashCode * 397) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.FunctionName);
                return hashCode;
            }
        }

        public override string ToString()
        {
            return $"Name: {this.Name}, Path: {this.Path}, FunctionName: {this.FunctionName}";
        }

        #endregion
    }
}
