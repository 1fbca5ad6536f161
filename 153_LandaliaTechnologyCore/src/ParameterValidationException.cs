using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The exception which is thrown during validation of a parameter.
    /// </summary>
    public class ParameterValidationException : ParameterException
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="ParameterValidationException"/>.
        /// </summary>
        /// <param name="parameter">The parameter for which validation failed.</param>
        public ParameterValidationException(ICommandParameter parameter)
            : this(parameter, "Parameter validation failed")
        {
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="ParameterValidationException"/>.
        /// </summary>
        /// <param name="parameter">The parameter for which validation failed.</param>
        /// <param name="message">Thre error message of this exception.</param>
        public ParameterValidationException(ICommandParameter parameter, string message)
            : base(message)
        {
            // May be null, as the CanBeNull on Parameter allows.
            Parameter = parameter;
        }

        /// <summary>
        /// Gets the parameter for which validation failed if it's known at time of creation.
        /// </summary>
        [CanBeNull]
        public ICommandParameter Parameter { get; }
    }
}
