/*
 * Describes one input an inspection function declares: a required identifier plus display name,
 * expected type, default value and description, all set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    public sealed class InspectionFunctionParameter
    {
        public InspectionFunctionParameter(
            string identifier,
            string displayName,
            Type parameterType,
            object defaultValue,
            string description)
        {
            // Only the identifier is checked; the other arguments may be null, and DefaultValue is
            // not compared against ParameterType.
            if (string.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException("Argument is null or empty", "identifier");
            }

            this.Identifier = identifier;

            this.DisplayName = displayName;
            this.ParameterType = parameterType;
            this.DefaultValue = defaultValue;
            this.Description = description;
        }

        public object DefaultValue { get; private set; }

        public string Description { get; private set; }

        public string DisplayName { get; private set; }

        public string Identifier { get; private set; }

        public Type ParameterType { get; private set; }
    }
}
