/*
 * Groups the call resolver, memory access and requester that an evaluation works with into one
 * object. Its three references are set once in the constructor and never change.
 */
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class EvaluationCalculationContext
    {
        public EvaluationCalculationContext(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester)
        {
            CallResolver = callResolver;
            MemoryAccess = memoryAccess;
            Requester = requester;
        }

        public ICallResolver CallResolver { get; }
        public IMemoryAccess MemoryAccess { get; }
        public IRequester Requester { get; }
    }
}
