/*
 * Raised for required parameters that came without values; it keeps their names and uses the
 * singular message only for exactly one name.
 */
namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Required parameters were given without a value.
    /// </summary>
    public class MissingParameterValueException : ParameterValidationException
    {
        /// <summary>
        /// For ("A", "B") the message reads "The values of the parameters 'A, B' were not specified
        /// but are required."
        /// </summary>
        public MissingParameterValueException(params string[] parameterNames)
            : base(parameterNames.Length == 1
                ? $"The value of the parameter '{parameterNames[0]}' was not specified but is required."
                : $"The values of the parameters '{string.Join(", ", parameterNames)}' were not specified but are required.")
        {
            ParameterNames = parameterNames;
        }

        public string[] ParameterNames { get; }
    }
}
