/*
 * Immutable record of one validation failure: the parameter concerned, a key for the kind of error
 * and a readable message, all set once by the constructor.
 */
namespace BelneVel.Common.Technology.Commands
{
    public class ParameterValidationError : IParameterValidationError
    {
        public ParameterValidationError(string parameterName, string errorKey, string errorMessage)
        {
            ParameterName = parameterName;
            ErrorKey = errorKey;
            ErrorMessage = errorMessage;
        }

        public string ErrorKey { get; }

        public string ErrorMessage { get; }

        public string ParameterName { get; }
    }
}
