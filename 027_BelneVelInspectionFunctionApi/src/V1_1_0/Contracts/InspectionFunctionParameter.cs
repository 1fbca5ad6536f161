namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    #region

    using System;

    #endregion

    /// <summary>
    ///     Inspection function parameter.
    /// </summary>
    public sealed class InspectionFunctionParameter
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionParameter"/> class.
        /// </summary>
        /// <param name="identifier">The parameter identifier.</param>
        /// <param name="displayName">The parameter display name.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="description">The parameter description.</param>
        /// <exception cref="System.ArgumentException">Argument is null or empty - identifier</exception>
        public InspectionFunctionParameter(string identifier, string displayName, Type parameterType, object defaultValue, string description)
        {
            // Only the identifier is required; display name, type, default and description may be
            // null. The type is not checked against the default value here.
            if (string.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException(@"Argument is null or empty", nameof(identifier));
            }

            // All properties have private setters, so a parameter cannot change after
            // construction.
            this.Identifier = identifier;
            this.DisplayName = displayName;
            this.ParameterType = parameterType;
            this.DefaultValue = defaultValue;
            this.Description = description;
        }
        #endregion

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public object DefaultValue { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the parameter identifier.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        /// <value>
        /// The type of the parameter.
        /// </value>
        public Type ParameterType { get; private set; }
    }
}
