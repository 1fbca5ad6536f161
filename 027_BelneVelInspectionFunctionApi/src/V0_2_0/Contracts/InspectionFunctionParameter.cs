using System;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// Describes one configurable parameter of an inspection function. Its identifier is the key
    /// that values are matched against during validation.
    /// </summary>
    public sealed class InspectionFunctionParameter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionParameter" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="parameterType">The parameter type.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="description">The description.</param>
        /// <exception cref="System.ArgumentException">Thrown if argument is null or empty.</exception>
        public InspectionFunctionParameter(string identifier, string displayName, Type parameterType, object defaultValue, string description)
        {
            // The identifier is required because validation matches values by it. The display
            // name, type, default and description may all be null.
            if (String.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException("Argument is null or empty", "identifier");
            }

            this.Identifier = identifier;
            this.DisplayName = displayName;
            // A null parameter type makes every value fail validation, since its runtime type can
            // never equal null.
            this.ParameterType = parameterType;
            this.DefaultValue = defaultValue;
            this.Description = description;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public Object DefaultValue { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        public Type ParameterType { get; private set; }

        #endregion
    }
}
