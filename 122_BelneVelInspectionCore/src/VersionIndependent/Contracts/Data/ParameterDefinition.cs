using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data
{
    /// <summary>
    /// Describes one parameter that an inspection function accepts: its identifier, display name,
    /// data type and default value.
    /// </summary>
    public class ParameterDefinition : IEquatable<ParameterDefinition>
    {
        public ParameterDefinition(string identifier, string displayName, Type parameterType, object defaultValue, string description)
        {
            // Only the identifier is checked. The other values may be null.
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentException("Argument is null or empty", "identifier");

            Identifier = identifier;
            DisplayName = displayName;
            DataType = parameterType;
            DefaultValue = defaultValue;
            Description = description;
        }

        /// <summary>
        /// Equals is overridden without GetHashCode. Instances therefore do not behave consistently
        /// as dictionary keys or in sets.
        /// </summary>
        public bool Equals(ParameterDefinition other)
        {
            if (other == null)
                return false;

            // Default values are compared by their ToString text. A null DefaultValue equals only
            // another null DefaultValue.
            var defaultValueEqual = DefaultValue?.ToString() == other.DefaultValue?.ToString();
            var identifierEqual = Identifier == other.Identifier;
            var displayNameEqual = DisplayName == other.DisplayName;
            // Types are compared by name text, so identically named types from different
            // assemblies count as equal. A null DataType equals only another null DataType.
            var parameterTypeEqual = DataType?.ToString() == other.DataType?.ToString();
            var descriptionEqual = Description == other.Description;

            return defaultValueEqual && identifierEqual && displayNameEqual && parameterTypeEqual && descriptionEqual;
        }

        public Type DataType
        {
            get;
            private set;
        }

        public object DefaultValue
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public string DisplayName
        {
            get;
            private set;
        }

        public string Identifier
        {
            get;
            private set;
        }
    }
}
