using System;
using System.Linq;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// KRL logic for workspace numbers, exported as invariant text.
    /// </summary>
    public class WorkSpaceLogic : IKrlParameterLogic
    {
        public WorkSpaceLogic(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }

        /// <summary>
        /// Default order 99001 places this after ordinary parameters but before RemoteRobotLogic's
        /// 100000.
        /// </summary>
        public int Order { get; set; } = 99001;

        public bool Enabled { get; set; } = true;

        public IKrlParameter Attribute { get; set; }
        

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
        public string GetName()
        {
            return ParameterName;
        }

        /// <inheritdoc />
        /// <remarks>
        ///     This logic will append a new PossibleValue to the set of existing values within the
        ///     attached ParameterAttribute if the imported value (WS number) is not available.
        /// </remarks>
        public void ImportValue(string krlParameterValue)
        {
            if (Attribute?.Parameter == null || String.IsNullOrWhiteSpace(krlParameterValue))
                return;
            if (int.TryParse(krlParameterValue, out int index))
            {
                if (Attribute.Parameter.TryGetAttribute<IAllowedValues>(out var allowedValues))
                {
                    // A number that is not among the allowed values is added as an unknown entry,
                    // so the imported value still has an option to display.
                    if(allowedValues.Values.FirstOrDefault( x => Equals( x.Value, index)) == null)
                    {
                        allowedValues.Add(new PossibleValue("<Unknown Workspace>", index));
                    }
                }
                // Text that is not an integer leaves the value unchanged.
                Attribute.Parameter.Value = index;
            }
        }
    }
}
