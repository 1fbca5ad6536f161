/*
 * Reports an invalid action parameter and keeps the parameter's name apart from the message, so
 * callers can read it directly.
 */
namespace Landalia.Projector.ActionsCore
{
    public class ParameterValidationException : GeneratorActionException
    {
        public ParameterValidationException(string parameterName, string message)
            : base(message)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}
