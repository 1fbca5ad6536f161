/*
 * Treats ModificationType as a set of bit flags: Contains tests that every bit of the value is
 * set, ContainsNot negates that, Add sets bits and Remove clears them, each returning a new value.
 */
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Modifications
{
    public static class ModificationTypeExtensions
    {
        public static bool Contains(this ModificationType type, ModificationType value)
        {
            // A value of zero is contained in every type, because masking with no bits always
            // yields zero.
            return (type & value) == value;
        }

        public static bool ContainsNot(this ModificationType type, ModificationType value)
        {
            return !Contains(type, value);
        }

        public static ModificationType Add(this ModificationType type, ModificationType value)
        {
            return type | value;
        }

        public static ModificationType Remove(this ModificationType type, ModificationType value)
        {
            return type & ~value;
        }
    }
}
