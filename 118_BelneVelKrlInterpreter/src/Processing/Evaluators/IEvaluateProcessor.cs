/*
 * Holds one prepared evaluation that yields a value on demand from a call resolver, memory access
 * and requester.
 */
namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    using BelneVel.KrlInterpreter.Memory;

    public interface IEvaluateProcessor
    {
        /// <summary>
        /// Uses the Try pattern: the result is a bool, and value is only meaningful when it is
        /// true.
        /// </summary>
        bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value);
    }
}
