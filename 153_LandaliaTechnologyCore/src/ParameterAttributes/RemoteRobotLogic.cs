using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     This logic returns the Value of the attached parameter in the format "R[i]".
    ///     It imports the given Krl value by stripping the starting "R" and setting the integer value.
    /// </summary>
    public class RemoteRobotLogic : IKrlParameterLogic
    {
        /// <summary>
        ///     Gets or sets the name of this parameter.
        /// </summary>
        public string ParameterName { get; set; } = "Remote.Robot";

        /// <summary>
        ///     Gets or sets the order of this parameter.
        /// </summary>
        public int Order { get; set; } = 100000;

        /// <summary>
        ///     Gets or sets a value indicating whether the parameter is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <inheritdoc />
        public IKrlParameter Attribute { get; set; }

        /// <inheritdoc />
        public bool IsEnabled() => Enabled;

        /// <inheritdoc />
        public string GetValue()
        {
            var value = Attribute?.Parameter?.Value;
            if ( value is int val )
                return $"R{val}";
            return null;
        }

        /// <inheritdoc />
        public int GetOrder() => Order;

        /// <inheritdoc />
        public string GetName() => ParameterName;

        /// <summary>
        ///     Imports the paramater value.
        /// </summary>
        public void ImportValue(string krlParameterValue)
        {
            if(Attribute?.Parameter == null || String.IsNullOrWhiteSpace(krlParameterValue))
                return;
            // TrimStart removes every leading 'R', so both "R3" and "RR3" import as 3. Text that
            // does not parse leaves the value unchanged.
            if (int.TryParse(krlParameterValue.TrimStart('R'), out int value))
                Attribute.Parameter.Value = value;
        }
    }
}
