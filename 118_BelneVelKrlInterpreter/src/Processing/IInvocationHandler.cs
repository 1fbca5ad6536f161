/*
 * A named handler for a system function, invoked with an already evaluated argument list.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.KrlInterpreter.Processing.Evaluators;
    using System.Collections.Generic;

    public interface IInvocationHandler
    {
        string FunctionName { get; }

        /// <summary>
        /// This flag controls whether exceptions raised while evaluating the parameters are passed
        /// on to the caller.
        /// </summary>
        bool ForwardParameterEvaluationExceptions { get; }

        object Invoke(IInvocationContext context, IList<object> arguments);
        ISignatureInfoProvider GetSignatureInfo();
    }
}
