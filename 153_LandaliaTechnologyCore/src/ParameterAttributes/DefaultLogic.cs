/*
 * Passes a parameter value through as text with no conversion beyond invariant formatting. On
 * import, a string parameter that carries allowed values gets its value rewritten to the casing of
 * the matching allowed entry; every other parameter receives the raw string.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class DefaultLogic : IKrlParameterLogic
    {
        public IKrlParameter Attribute { get; set; }

        public bool IsEnabled()
        {
            return Enabled;
        }

        public string GetValue()
        {
            // Yields null when the attribute, parameter or value is missing.
            return Attribute?.Parameter?.Value?.ToInvariantString();
        }

        public int GetOrder()
        {
            return Order;
        }

        public string GetName() => this.ParameterName;

        public void ImportValue(string krlParameterValue)
        {
            if (Attribute?.Parameter != null)
            {
                IAllowedValues possibleValues;
                // Case adjustment needs both conditions; a non-string parameter receives the KRL
                // text as a string even if it has allowed values.
                if (Attribute.Parameter.TryGetAttribute(out possibleValues) && IsStringParameter(Attribute.Parameter))
                {
                    // Convert value to match exactly match casings of allowed values
                    Attribute.Parameter.Value = ConvertValueToMatchCase(krlParameterValue, possibleValues.Values);
                }
                else
                {
                    Attribute.Parameter.Value = krlParameterValue;
                }
            }
        }

        private static bool IsStringParameter(ICommandParameter parameter)
        {
            return parameter.Type == typeof(string);
        }

        /// <summary>
        /// Order and ParameterName have no defaults here, so they are 0 and null until configured.
        /// </summary>
        public int Order { get; set; }

        public string ParameterName { get; set; }

        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Returns the first allowed value equal to the input under ordinal case-insensitive
        /// comparison, e.g. "fast" becomes "Fast" when "Fast" is allowed; without a match the input
        /// is returned unchanged.
        /// </summary>
        private string ConvertValueToMatchCase([NotNull] string value, [NotNull] IEnumerable<PossibleValue> possibleValues)
        {
            foreach(var possibleValue in possibleValues)
            {
                var possibleValueAsString = (string) possibleValue.Value;
                if (string.Equals(value, possibleValueAsString, StringComparison.OrdinalIgnoreCase))
                {
                    return possibleValueAsString;
                }
            }

            return value;
        }

    }
}
