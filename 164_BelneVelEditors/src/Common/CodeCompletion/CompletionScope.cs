/*
 * A named code completion scope whose equality and hash depend only on its name, compared with
 * ordinal, case-sensitive string equality.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace BelneVel.Editors.Common.CodeCompletion
{
    [DebuggerDisplay("{Name}")]
    public class CompletionScope : IEquatable<CompletionScope>
    {
        public CompletionScope([NotNull] string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// A single shared instance, yet any other scope created with the name NotSpecified
        /// compares equal to it.
        /// </summary>
        public static CompletionScope NotSpecified { get; } = new CompletionScope("NotSpecified");

        public bool Equals(CompletionScope other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Name, other.Name);
        }

        public string Name { get; }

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

            // Requires the exact same runtime type here, so a derived scope with an equal name is
            // unequal through this overload, while the typed Equals above, which skips this check,
            // reports it equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CompletionScope) obj);
        }

        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }
    }
}
