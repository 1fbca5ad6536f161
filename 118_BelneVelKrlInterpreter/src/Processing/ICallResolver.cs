/*
 * Prepares KRL calls: ICallResolver turns a call node into an ICallProcessor that is later run
 * with memory access and a requester.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.Krl2.Contracts;
    using BelneVel.KrlInterpreter.Memory;

    public interface ICallProcessor
    {
        /// <summary>
        /// As with IEvaluateProcessor, value is meaningful only when the method returns true.
        /// </summary>
        bool TryGetCallResult(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value);
    }

    public interface ICallResolver
    {
        ICallProcessor CreateCall(IKrlCall call);
    }
}
