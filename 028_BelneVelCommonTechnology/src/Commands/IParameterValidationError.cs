/*
 * One validation failure: an error key, a message and the name of the parameter it concerns.
 */
namespace BelneVel.Common.Technology.Commands
{
    public interface IParameterValidationError
    {
        string ErrorKey { get; }

        string ErrorMessage { get; }

        string ParameterName { get; }
    }
}
