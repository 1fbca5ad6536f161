namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     Represents a possible value for a command line parameter.
    /// </summary>
    public class PossibleValue
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PossibleValue" /> class.
        /// </summary>
        /// <param name="displayName">The display name of the value.</param>
        /// <param name="value">The possible value itself.</param>
        public PossibleValue(string displayName, object value) : this(displayName, value, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PossibleValue" /> class.
        ///     The display name will be computed with <see cref="object.ToString" />
        /// </summary>
        /// <param name="value">The possible value itself.</param>
        public PossibleValue(object value) : this(value?.ToString(), value)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PossibleValue" /> class.
        /// </summary>
        /// <param name="displayName">The display name of the value.</param>
        /// <param name="value">The possible value itself.</param>
        /// <param name="description">The description of this value.</param>
        public PossibleValue(string displayName, object value, string description)
        {
            DisplayName = displayName;
            Value = value;
            Description = description;
        }

        /// <summary>
        ///     Gets the description of this value.
        /// </summary>        
        public string Description { get; }

        /// <summary>
        ///     Gets the display name of this possible value.
        /// </summary>        
        public string DisplayName { get; }

        /// <summary>
        ///     Gets the value.
        /// </summary>        
        public object Value { get; }
    }
}
