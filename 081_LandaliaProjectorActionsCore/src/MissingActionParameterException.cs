/*
 * Reports a required action parameter that was not given. The message names both the parameter and
 * the action, while ParameterName keeps only the parameter.
 */
namespace Landalia.Projector.ActionsCore
{
    public class MissingActionParameterException : ParameterValidationException
    {
        public MissingActionParameterException(string parameterName, string actionName)
            : base(parameterName, $"The parameter {parameterName} of the action {actionName} was not specified but is required.")
        {
        }
    }
}
