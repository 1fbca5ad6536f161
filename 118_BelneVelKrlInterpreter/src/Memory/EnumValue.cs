/*
 * Holds a KRL enum literal by name and compares it case-insensitively with other enum values and
 * with plain strings. The hash uses the same comparer, so values that are equal by name give equal
 * hash codes. ToString adds the # prefix, so EnumValue("Red") prints as #Red and also equals
 * "RED".
 */
using System;
using System.Diagnostics;

namespace BelneVel.KrlInterpreter.Memory
{
    [DebuggerDisplay("#{" + nameof(StringValue) + "}")]
    public struct EnumValue : IEquatable<EnumValue>, IEquatable<string>
    {
        public EnumValue(string stringValue)
        {
            StringValue = stringValue ?? throw new ArgumentNullException(nameof(stringValue));
        }

        public bool Equals(EnumValue other)
        {
            return string.Equals(StringValue, other.StringValue, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool Equals(string other)
        {
            return string.Equals(StringValue, other, StringComparison.InvariantCultureIgnoreCase);
        }

        public string StringValue { get; }

        public static bool operator ==(EnumValue left, EnumValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(EnumValue left, EnumValue right)
        {
            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (obj is EnumValue enumValue) return Equals(enumValue);

            // A non-string object becomes null here and compares unequal to a named value.
            return Equals(obj as string);
        }

        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(StringValue);
        }

        public override string ToString()
        {
            return "#" + StringValue;
        }
    }
}
