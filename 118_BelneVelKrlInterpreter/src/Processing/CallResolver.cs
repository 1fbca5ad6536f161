using System.Threading;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Resolves calls inside KRL expressions.
    /// </summary>
    internal class CallResolver : ICallResolver
    {
        private readonly KrlInterpreter interpreter;
        private readonly IEvaluator evaluator;
        private readonly IMutableCyclicTaskManager cyclicTaskManager;
        private readonly CancellationToken cancellationToken;

        /// <summary>
        /// Creates a new <see cref="CallResolver"/> instance.
        /// </summary>
        /// <param name="interpreter">Interpreter that has initiated this call resolver.</param>
        /// <param name="evaluator">Main evaluator.</param>
        /// <param name="cyclicTaskManager">Manager for cyclic tasks.</param>
        /// <param name="cancellationToken">Interpreter cancellation token.</param>
        public CallResolver(KrlInterpreter interpreter,
            IEvaluator evaluator,
            IMutableCyclicTaskManager cyclicTaskManager,
            CancellationToken cancellationToken)
        {
            this.interpreter = interpreter;
            this.evaluator = evaluator;
            this.cyclicTaskManager = cyclicTaskManager;
            this.cancellationToken = cancellationToken;
        }

        /// <inheritdoc />
        public ICallProcessor CreateCall(IKrlCall call)
        {
            // System calls get the cyclic task manager and cancellation token; ordinary calls only
            // need the interpreter and evaluator.
            if (IsSystemCall(call))
            {
                return new SystemCallProcessor(call, interpreter, evaluator, cyclicTaskManager, cancellationToken);
            }

            return new DefaultCallProcessor(call, interpreter, evaluator);
        }

        /// <summary>
        /// Checks if the given <paramref name="call"/> is a system call.
        /// </summary>
        /// <param name="call"><see cref="IKrlCall"/> to check.</param>
        /// <returns>True, if it is a system call.</returns>
        public static bool IsSystemCall(IKrlCall call)
        {
            // A null function means the call names no declared function, which is how the built-in
            // isdef and isundef appear.
            var function = call.GetCalledFunction();
            if (function == null)
            {
                return true; // Built-in .isdef() and .isundef() methods are handled by the system.
            }
            if (function.Module.ModuleType == ModuleType.System)
            {
                return true; // System KRL modules.
            }
            // Any function nested under an external declaration is routed to the system processor,
            // whatever its module type.
            if (function.GetParentNode<IKrlExternalBase>() != null)
            {
                return true; // External modules, e.g. Kernel or OS.
            }
            // Everything else is user KRL code and runs on a pushed function stack.
            return false;
        }
    }
}
