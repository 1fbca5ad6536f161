/*
 * Runs a WAIT FOR statement, holding the step until a boolean condition becomes true or the wait
 * is skipped through the simulate action. Conditions that ConditionMonitor accepts are awaited in
 * one blocking call, with $WAIT_STATE and $WAIT_FOR set in memory for its duration. Other
 * conditions are evaluated again on each call of Process, and the step stays PartiallyProcessed
 * until the value is true. On both paths the interpreter's current wait is published, so the
 * simulate callback can be triggered from outside, and is cleared when the step finishes. Runtime
 * data on the step carries the monitorability decision, the evaluator and the cancellation source
 * between calls.
 */
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(WaitFor), typeof(IKrlWaitFor))]
    internal class WaitForInterpreter : StatementInterpreter
    {
        public override void InitializeStep([NotNull] IMutableInterpreterStep step)
        {
            base.InitializeStep(step);
            // The advance run stop flag is set before any processing, so it is already in place on
            // the first call of Process.
            step.SetAdvanceRunStop(true);
        }

        public override StatementProcessResult Process([NotNull] IMutableInterpreterStep step, [NotNull] IInterpreterContext context)
        {
            var waitFor = step.Statement as WaitFor;

            if(waitFor == null)
                throw new System.ArgumentException("Statement must be of type WaitFor.");

            // Monitorability is decided once per step and cached, so repeated calls always take
            // the same path.
            if(!IsMonitorable(waitFor.Expression, step))
                return HandleNotMonitorableWaitFor(waitFor, step, context);

            return HandleMonitorableWaitFor(waitFor, step, context);
        }

        /// <summary>
        /// Caches the ConditionMonitor verdict under IsMonitorable, so the expression is analysed
        /// only on the first call for a step.
        /// </summary>
        private static bool IsMonitorable(IKrlExpression waitForExpression, IMutableInterpreterStep step)
        {
            if(step.RuntimeData.TryGetValue<bool>("IsMonitorable", out var isMonitorable))
                return isMonitorable;

            isMonitorable = ConditionMonitor.IsMonitorable(waitForExpression);

            step.SetRuntimeData("IsMonitorable", isMonitorable);

            return isMonitorable;
        }

        private StatementProcessResult HandleMonitorableWaitFor(WaitFor waitFor, IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Declared outside the try so that the outer catch can tell a simulate request from
            // plain cancellation, and the outer finally can dispose it.
            WaitSimulateCancellation waitSimulateCancellation = null;
            try
            {
                using(var conditionMonitor = new ConditionMonitor(waitFor.Expression, context.Evaluator, context.MemoryAccess))
                {
                    // A condition that is already true still publishes a Wait, created with a
                    // final argument of true, and then completes without blocking; the outer
                    // finally clears it again.
                    if(conditionMonitor.IsFulfilled)
                    {
                        context.Interpreter.SetCurrentWait(new Wait(waitFor, WaitType.WaitFor, System.TimeSpan.Zero, null, true));
                        return StatementProcessResult.CompletelyProcessed;
                    }

                    // The source is linked to the context token, so the blocking wait ends on
                    // either interpreter cancellation or Simulate.
                    waitSimulateCancellation = new WaitSimulateCancellation(context.CancellationToken);
                    context.Interpreter.SetCurrentWait(new Wait(waitFor, WaitType.WaitFor, System.TimeSpan.Zero, waitSimulateCancellation.Simulate));

                    var condition = waitFor.ToKrl();
                    // For the duration of the wait, the system variables hold the state
                    // WAIT_BOOL_EXPR and the condition text produced by ToKrl.
                    context.MemoryAccess.SetValue("$WAIT_STATE", new EnumValue("WAIT_BOOL_EXPR"), Requesters.System);
                    context.MemoryAccess.SetStringValue("$WAIT_FOR", Requesters.System, condition, true);

                    try
                    {
                        conditionMonitor.Wait(waitSimulateCancellation.Token);
                    }
                    finally
                    {
                        // Resetting in a finally returns the variables to NOT_WAITING and an empty
                        // string even when the wait is cancelled.
                        context.MemoryAccess.SetValue("$WAIT_STATE", new EnumValue("NOT_WAITING"), Requesters.System);
                        context.MemoryAccess.SetStringValue("$WAIT_FOR", Requesters.System, string.Empty, true);
                    }
                }

                return StatementProcessResult.CompletelyProcessed;
            }
            catch(System.OperationCanceledException)
            {
                // A simulated wait counts as done and is recorded as Simulated in runtime data. A
                // plain cancellation leaves the step PartiallyProcessed, so the next call builds a
                // new monitor and cancellation source.
                if(waitSimulateCancellation != null && waitSimulateCancellation.SimulateRequested)
                {
                    step.SetRuntimeData("Simulated", true);

                    return StatementProcessResult.CompletelyProcessed;
                }
                else
                    return StatementProcessResult.PartiallyProcessed;
            }
            finally
            {
                // This runs on every exit, including the early return for a condition that was
                // already true.
                context.Interpreter.SetCurrentWait(null);

                waitSimulateCancellation?.Dispose();
            }
        }

        /// <summary>
        /// Polls the condition without blocking. The cancellation source is kept in runtime data
        /// under SimulateToken, so the same Simulate callback stays valid across all calls for this
        /// step.
        /// </summary>
        private static StatementProcessResult HandleNotMonitorableWaitFor(WaitFor waitFor, IMutableInterpreterStep step, IInterpreterContext context)
        {
            if(!step.RuntimeData.TryGetValue<WaitSimulateCancellation>("SimulateToken", out var waitSimulateCancellation))
            {
                waitSimulateCancellation = new WaitSimulateCancellation(context.CancellationToken);
                context.Interpreter.SetCurrentWait(new Wait(waitFor, WaitType.WaitFor, System.TimeSpan.Zero, waitSimulateCancellation.Simulate));
                step.SetRuntimeData("SimulateToken", waitSimulateCancellation);
            }

            // Once Simulate has been requested, the condition is no longer evaluated and the step
            // completes at once.
            if(!waitSimulateCancellation.SimulateRequested)
            {
                var conditionEvaluation = GetConditionEvaluation(waitFor, step, context);

                if(!conditionEvaluation.TryGetValue(context, out var conditionObject))
                    return StatementProcessResult.PartiallyProcessed;

                if(!(bool)conditionObject)
                {
                    // Dropping the finished evaluator makes GetConditionEvaluation build a new one
                    // on the next call, so the condition is read again rather than returning the
                    // old false.
                    step.RemoveRuntimeData("ConditionEvaluation");

                    return StatementProcessResult.PartiallyProcessed;
                }
            }

            // The wait is cleared only on completion; while the step is pending, it stays
            // published between calls.
            context.Interpreter.SetCurrentWait(null);

            waitSimulateCancellation.Dispose();

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Returns the cached evaluator, or creates one typed as bool, stores it under
        /// ConditionEvaluation and sets the step behaviour to StepThrough.
        /// </summary>
        [NotNull]
        private static IEvaluateProcessor GetConditionEvaluation(WaitFor waitFor, IMutableInterpreterStep step, IInterpreterContext context)
        {
            if(step.RuntimeData.TryGetValue<IEvaluateProcessor>("ConditionEvaluation", out var conditionEvaluation))
                return conditionEvaluation;

            conditionEvaluation = context.Evaluator.CreateEvaluation(waitFor.Expression, typeof(bool));

            step.SetRuntimeData("ConditionEvaluation", conditionEvaluation);
            step.SetStepBehavior(Stacks.StepBehavior.StepThrough);

            return conditionEvaluation;
        }
    }
}
