/*
 * Gives parameter descriptions by position, as returned by the invocation handlers and the system
 * call manager.
 */
namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    public interface ISignatureInfoProvider
    {
        IParameterInfo GetParameterAt(int parameterIndex);
    }
}
