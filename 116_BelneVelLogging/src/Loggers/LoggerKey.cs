/*
 * LoggerKey is the dictionary key LoggerFactory uses to cache one Logger per requested name or
 * type, so repeated requests for the same name or type get the same instance. Each key is built
 * from exactly one of a category name or a Type, and InitializationType records which. The factory
 * reads that flag to choose which provider overload to call.
 */
using System;

namespace BelneVel.Logging.Loggers
{
    /// <summary>
    /// Gets the key for a specified logger.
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

            // A name key and a type key never match, even when the name equals the type's name,
            // because their InitializationType values differ.
            return InitializationType == other.InitializationType && string.Equals(CategoryName, other.CategoryName) && Type == other.Type;
        }

        public LoggerInitializationType InitializationType { get; }

        public string CategoryName { get; }

        public Type Type { get; }

        /// <summary>
        /// object.Equals(left, right) handles null on either side before calling the override, so
        /// comparing with null does not throw.
        /// </summary>
        public static bool operator ==(LoggerKey left, LoggerKey right) => Equals(left, right);

        public static bool operator !=(LoggerKey left, LoggerKey right) => !Equals(left, right);

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check keeps a derived key from comparing equal to a base key.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LoggerKey) obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiply wrap on overflow instead of throwing; a null name or
            // type adds 0.
            unchecked
            {
                var hashCode = (int)InitializationType;
                hashCode = (hashCode * 397) ^ (CategoryName?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (Type?.GetHashCode() ?? 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            switch (InitializationType)
            {
                case LoggerInitializationType.ByType:
                    return $"{InitializationType}: {Type}";
            }

            return $"{InitializationType}: {CategoryName}";
        }
    }
}
