using System;
using Landalia.TechnologyCore.InlineForms;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// KRL logic that writes string values in encoded form and decodes imported text before storing
    /// it on the parameter.
    /// </summary>
    public class EncodedValueLogic : IKrlParameterLogic
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="EncodedValueLogic" /> class.
        /// </summary>
        public EncodedValueLogic()
        {
        }

        /// <inheritdoc />
        public IKrlParameter Attribute { get; set; }

        /// <summary>
        ///     Gets or sets the <see cref="Order" /> of the parameter.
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

        /// <inheritdoc />
        public bool IsEnabled() => Enabled;

        /// <inheritdoc />
        public string GetValue()
        {
            // Only string values are exported; any other type, a null value or a missing
            // attachment yields null rather than text.
            return Attribute?.Parameter?.Value is string value ? value.EncodeParameter() : null;
        }

        /// <inheritdoc />
        public int GetOrder() => Order;

        /// <inheritdoc />
        public string GetName() => ParameterName;

        /// <inheritdoc />
        public void ImportValue(string krlParameterValue)
        {
            // Import is silently ignored while the logic is not attached to a parameter.
            if (Attribute?.Parameter == null )
            {
                return;
            }
            // This passes null input straight to DecodeParameter; what happens then depends on
            // that extension.
            Attribute.Parameter.Value = krlParameterValue.DecodeParameter();  
        }
    }
}
