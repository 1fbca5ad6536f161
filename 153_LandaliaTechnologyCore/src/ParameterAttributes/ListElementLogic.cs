using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// KRL logic for parameters that sit in a ParameterList, numbering the exported name by list
    /// position.
    /// </summary>
    public class ListElementLogic<T> : IKrlParameterLogic
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ListElementLogic{T}" /> class.
        /// </summary>
        public ListElementLogic()
        {
        }

        ///< inheritdoc />
        public IKrlParameter Attribute { get; set; }

        /// <summary>
        ///     Gets or sets the order of this parameter.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        ///     Gets or sets the name of the parameter.
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the parameter is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        ///     Returns a value indicating whether the parameter is anabled.
        /// <inheritdoc />
        /// </summary>
        public bool IsEnabled() => Enabled;

        /// <inheritdoc />
        public string GetValue()
        {
            return Attribute?.Parameter?.Value?.ToInvariantString();
        }

        /// <inheritdoc />
        public int GetOrder() => Order;

        /// <inheritdoc />
        /// <remarks>
        ///     If the ParameterContainer is a <see cref="ParameterList{T}"/> the name will be
        ///     mofified as defined by <see cref="ParameterName"/>.
        /// </remarks>
        public string GetName()
        {
            // ParameterName acts as a format string when the parameter is in a list, e.g.
            // "Pos[{0}]" at index 2 becomes "Pos[3]".
            if (Attribute?.Parameter?.Container is ParameterList<T> parameterList)
            {
                var index = parameterList.IndexOf(Attribute.Parameter);
                // A parameter that is not found in its list falls back to the unformatted name.
                if (index >= 0)
                {                    
                    return string.Format(ParameterName, index+1);
                }
            }

            return ParameterName;
        }

        /// <summary>
        ///     Imports the paramater value.
        /// </summary>
        public void ImportValue(string krlParameterValue)
        {
            if(Attribute?.Parameter != null)
            {
                // String parameters that have allowed values are normalised to the casing of the
                // allowed entry they match.
                if(Attribute.Parameter.TryGetAttribute<IAllowedValues>(out var allowedValuesAttribute) && IsStringParameter(Attribute.Parameter))
                {
                    Attribute.Parameter.Value = ConvertValueToMatchCase(krlParameterValue, allowedValuesAttribute.Values);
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
        ///     Converts the given value to match case of the available allowed values.
        /// </summary>
        private string ConvertValueToMatchCase(string value, IEnumerable<PossibleValue> possibleValues)
        {
            foreach (var possibleValue in possibleValues)
            {                
                // This cast throws InvalidCastException if an allowed value is not a string.
                string currentValue = (string)possibleValue.Value;
                if (string.Equals(value, currentValue, StringComparison.OrdinalIgnoreCase))
                {
                    return currentValue;
                }
            }
            // Values with no case-insensitive match are kept as imported, not rejected.
            return value;
        }
    }
}
