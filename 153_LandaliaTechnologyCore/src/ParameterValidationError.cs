using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Represents an error which occurred during validation of a parameter. The default implementation
    /// comes with the needed data for a specific parameter to display it in the HMI and provide color coding
    /// for invalid parameters.
    /// </summary>
    public class ParameterValidationError : IParameterValidationError
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="ParameterValidationError"/>.
        /// </summary>
        /// <param name="parameterName">The name of the parameter.</param>
        /// <param name="errorKey">The non-displayed key of the error.</param>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="parameterName"/> or 
        /// <paramref name="errorKey"/> is <c>null</c>.</exception>
        public ParameterValidationError([NotNull] string parameterName, [NotNull] string errorKey)
            : this(parameterName, errorKey, null)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of a <see cref="ParameterValidationError"/>.
        /// </summary>
        /// <param name="parameterName">The name of the parameter.</param>
        /// <param name="errorKey">The non-displayed key of the error.</param>
        /// <param name="errorMessage">The error message (displayed message).</param>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="parameterName"/> or 
        /// <paramref name="errorKey"/> is <c>null</c>.</exception>
        public ParameterValidationError([NotNull] string parameterName, [NotNull] string errorKey, string errorMessage)
        {
            // Both name and key are required; the message may stay null and can be set later.
            ParameterName = parameterName ?? throw new ArgumentNullException(nameof(parameterName));
            ErrorKey = errorKey ?? throw new ArgumentNullException(nameof(errorKey));
            ErrorMessage = errorMessage;
        }

        /// <inheritdoc />
        public string ParameterName { get; }

        /// <inheritdoc />
        public string ErrorKey { get; }

        /// <inheritdoc />
        public string ErrorMessage { get; set; }
    }
}
