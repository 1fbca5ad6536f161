/*
 * Dictionary key for the factory's logger cache, made either from a category name or from a Type,
 * with the other left null. Two keys are equal only when the kind, the category name and the Type
 * all match, and GetHashCode mixes those same three parts so equal keys hash alike.
 */
using System;

namespace Landalia.Logging.Loggers
{
    /// <summary>
    /// Key for <see cref="LoggerFactory"/>
    /// </summary>
    internal class LoggerKey : IEquatable<LoggerKey>
    {
        public LoggerKey(string categoryName)
        {
            CategoryName = categoryName;
            Type = null;
            InitializationType = LoggerInitializationType.ByName;
        }

        public LoggerKey(Type type)
        {
            Type = type;
            CategoryName = null;
            InitializationType = LoggerInitializationType.ByType;
        }

        public bool Equals(LoggerKey other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // string.Equals is ordinal and case-sensitive, so "Orders" and "orders" give different
            // keys; two null names compare equal.
            return InitializationType == other.InitializationType && string.Equals(CategoryName, other.CategoryName) && Type == other.Type;
        }      

        public LoggerInitializationType InitializationType { get; }

        public string CategoryName { get; }

        public Type Type { get; }


        public static bool operator ==(LoggerKey left, LoggerKey right)
        {
            // Uses object.Equals(left, right), which settles null cases before calling the virtual
            // Equals, so comparing with null does not throw.
            return Equals(left, right);
        }

        public static bool operator !=(LoggerKey left, LoggerKey right)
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
            // Requires the exact same runtime type, so an instance of a derived class is never
            // equal to a plain LoggerKey.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((LoggerKey)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                var hashCode = (int)InitializationType;
                // A null part adds 0, so for a ByType key only the kind and the Type decide the
                // hash.
                hashCode = (hashCode * 397) ^ (CategoryName?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (Type?.GetHashCode() ?? 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            // A type key prints as "ByType: " followed by the type's name.
            return InitializationType != LoggerInitializationType.ByName
                ? $"{InitializationType}: {Type}"
                : $"{InitializationType}: {CategoryName}";
        }
    }
}
