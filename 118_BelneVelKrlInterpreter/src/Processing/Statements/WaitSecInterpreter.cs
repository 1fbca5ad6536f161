/*
 * Runs a WAIT SEC statement. The number of seconds is evaluated, possibly over several calls, and
 * then the step blocks for that time, scaled by the interpreter's speed factor, unless a custom
 * wait action is configured. A Simulate request ends the wait as done. Plain cancellation stores
 * the remaining time in runtime data, so the next call of Process resumes with only what is left.
 * CalculatedTime keeps the first full duration, so the published Wait reports the same total after
 * resuming. The current wait is published for the whole blocking call and cleared in a finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(WaitSec), typeof(IKrlWaitSecStatement))]
    internal class WaitSecInterpreter : StatementInterpreter
    {
        /// <summary>
        /// The outcome of one blocking wait, which Process maps onto runtime data and a processing
        /// result.
        /// </summary>
        private enum WaitResult
        {
            Cancelled, Simulated, Completed
        }

        public override void InitializeStep([NotNull] IMutableInterpreterStep step)
        {
            base.InitializeStep(step);
            step.SetAdvanceRunStop(true);
        }

        public override StatementProcessResult Process([NotNull] IMutableInterpreterStep step, [NotNull] IInterpreterContext context)
        {
            var waitSecStatement = step.Statement as IKrlWaitSecStatement;

            if (waitSecStatement == null)
                throw new ArgumentException("Statement must be a wait statement.");

            // A RemainingTime stored by an earlier cancelled call takes precedence over evaluating
            // the seconds expression again.
            if (!step.RuntimeData.TryGetValue<TimeSpan>("RemainingTime", out var waitTime))
                if (!TryGetWaitTime(step, context, waitSecStatement, out waitTime))
                    return StatementProcessResult.PartiallyProcessed;

            // Zero or negative durations, for example a seconds value of 0 or -1, complete without
            // publishing a wait.
            if (waitTime <= TimeSpan.Zero)
                return StatementProcessResult.CompletelyProcessed;

            if(!step.RuntimeData.TryGetValue<TimeSpan>("CalculatedTime", out var calculatedTime))
            {
                calculatedTime = waitTime;
                step.SetRuntimeData("CalculatedTime", calculatedTime);
            }

            // A new cancellation source is created for each call, linked to the context token and
            // disposed in the finally, so Simulate only has an effect while this call is blocking.
            var waitSimulateCancellation = new WaitSimulateCancellation(context.CancellationToken);

            try
            {
                context.Interpreter.SetCurrentWait(new Wait(waitSecStatement, WaitType.WaitSec, calculatedTime, waitSimulateCancellation.Simulate));

                var result = Wait(waitTime, waitSimulateCancellation, context, step, out waitTime);

                switch(result)
                {
                    case WaitResult.Cancelled:
                        // A cancellation that arrives after the time has already elapsed still
                        // counts as completed. For example, if 5 s were requested and 2 s were
                        // waited at factor 1, then 3 s is stored and the next call waits only 3 s.
                        if(waitTime <= TimeSpan.Zero)
                            return StatementProcessResult.CompletelyProcessed;

                        step.SetRuntimeData("RemainingTime", waitTime);

                        return StatementProcessResult.PartiallyProcessed;
                    case WaitResult.Simulated:
                        step.SetRuntimeData("Simulated", true);

                        return StatementProcessResult.CompletelyProcessed;
                    case WaitResult.Completed:
                        return StatementProcessResult.CompletelyProcessed;
                    default:
                        throw new InvalidOperationException($"Unexpected wait result {result}.");
                }
            }
            finally
            {
                context.Interpreter.SetCurrentWait(null);

                waitSimulateCancellation.Dispose();
            }
        }

        /// <summary>
        /// Chooses between the built-in timed wait and the configured CustomWait. With a custom
        /// action the remaining time is reported as the full input time, so a cancelled custom wait
        /// starts again with the whole duration on the next call.
        /// </summary>
        private static WaitResult Wait(TimeSpan time, WaitSimulateCancellation waitSimulateCancellation, IInterpreterContext context, IMutableInterpreterStep step, out TimeSpan remainingTime)
        {
            var customWait = context.Interpreter.ExecutionCustomization.CustomWait;
            if(customWait == null)
                return InterpreterWait(time, waitSimulateCancellation, context.Interpreter, out remainingTime);

            remainingTime = time;

            return CustomWait(customWait, time, waitSimulateCancellation, step);
        }

        private static WaitResult InterpreterWait(TimeSpan time, WaitSimulateCancellation waitSimulateCancellation, IKrlInterpreter interpreter, out TimeSpan remainingTime)
        {
            while (true)
            {
                // A new SpeedFactorWaitSimulateCancellation wraps the simulate source on each pass
                // of the loop. Its SpeedFactorChanged and SimulateRequested flags tell apart the
                // reasons for a cancellation.
                using(var waitCancellation = new SpeedFactorWaitSimulateCancellation(waitSimulateCancellation, interpreter))
                {
                    double factor = interpreter.ExecutionCustomization.SpeedFactor;
                    // The real delay is the interpreter time divided by the factor, so 10 s at
                    // factor 2 becomes a 5 s delay. A factor of zero or below waits seven days, or
                    // until it is cancelled.
                    TimeSpan speedFactorTime = factor <= 0 ? TimeSpan.FromDays(7) : TimeSpan.FromTicks((long)(time.Ticks / factor));

                    var sw = Stopwatch.StartNew();
                    try
                    {
                        // Blocks the calling thread synchronously until the delay ends or the
                        // token is cancelled.
                        Task.Delay(speedFactorTime, waitCancellation.Token).GetAwaiter().GetResult();

                        remainingTime = TimeSpan.Zero;

                        return WaitResult.Completed;
                    }
                    catch(OperationCanceledException)
                    {
                        if(waitCancellation.SimulateRequested)
                        {
                            remainingTime = TimeSpan.Zero;

                            return WaitResult.Simulated;
                        }

                        sw.Stop();

                        // Converts the real elapsed time back into interpreter time. For example,
                        // 10 s at factor 2, cancelled after 3 s of real time, counts as 6 s waited
                        // and leaves 4 s. With a factor of zero or below, nothing counts as
                        // waited.
                        TimeSpan waitedTime = factor <= 0 ? TimeSpan.Zero : TimeSpan.FromTicks((long)(sw.Elapsed.Ticks * factor));

                        remainingTime = time - waitedTime;

                        // Only a change of speed factor repeats the loop; any other cancellation
                        // returns the remaining time for Process to store.
                        if(!waitCancellation.SpeedFactorChanged)
                            return WaitResult.Cancelled;

                        if(remainingTime <= TimeSpan.Zero)
                        {
                            remainingTime = TimeSpan.Zero;

                            return WaitResult.Completed;
                        }

                        // The next pass divides this leftover time by the new factor.
                        time = remainingTime;

                        // repeat the wait with the new speed factor
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the full time, the linked token and a per-step dictionary to the custom action.
        /// The dictionary is created once and kept in runtime data under CustomWaitRuntimeData, so
        /// the action can keep its own state across resumed calls for the same step.
        /// </summary>
        private static WaitResult CustomWait(CustomWaitAction customWait, TimeSpan time, WaitSimulateCancellation waitSimulateCancellation, IMutableInterpreterStep step)
        {
            if(!step.RuntimeData.TryGetValue<IDictionary<string, object>>("CustomWaitRuntimeData", out var runtimeData))
            {
                runtimeData = new Dictionary<string, object>(2);

                step.SetRuntimeData("CustomWaitRuntimeData", runtimeData);
            }

            try
            {
                customWait(time, waitSimulateCancellation.Token, runtimeData);

                return WaitResult.Completed;
            }
            catch(OperationCanceledException)
            {
                // The action ends early by throwing OperationCanceledException, and the simulate
                // flag decides whether that counts as done.
                return waitSimulateCancellation.SimulateRequested ? WaitResult.Simulated : WaitResult.Cancelled;
            }
        }

        /// <summary>
        /// Evaluates the seconds expression as a double, caching the evaluator under
        /// SecondsEvaluation. Returns false while the value is not ready, and false once more when
        /// an evaluation that took several calls finishes.
        /// </summary>
        private static bool TryGetWaitTime(IMutableInterpreterStep step, IInterpreterContext context, IKrlWaitSecStatement waitSecStatement, out TimeSpan waitTime)
        {
            bool evaluationCreated = false;
            if(!step.RuntimeData.TryGetValue<IEvaluateProcessor>("SecondsEvaluation", out var secondsEvaluation))
            {
                secondsEvaluation = context.Evaluator.CreateEvaluation(waitSecStatement.Seconds, typeof(double));

                step.SetRuntimeData("SecondsEvaluation", secondsEvaluation);

                step.SetStepBehavior(Stacks.StepBehavior.StepThrough);

                evaluationCreated = true;
            }

            if(!secondsEvaluation.TryGetValue(context, out var secondsObject))
            {
                waitTime = TimeSpan.Zero;
                return false;
            }

            // When the value is ready in the same call that created the evaluator, the flag is set
            // here, so the check below passes and the time is returned at once.
            if(evaluationCreated)
                step.SetRuntimeData("SecondsEvaluated", true);

            // if the above evaluation was created in the current step then this code should be forcedly skipped 
            // because SetRuntimeData("SecondsEvaluated", true) and SetStepBehavior(Stacks.StepBehavior.StepBreak)
            // are contradictory - only one operation can make sense.
            if(!step.RuntimeData.ContainsKey("SecondsEvaluated"))
            {
                // This is reached when the evaluation needed several calls. This call only marks
                // the seconds as evaluated and sets StepBreak, and the next call returns the time
                // from the cached evaluator.
                step.SetRuntimeData("SecondsEvaluated", true);
                step.SetStepBehavior(Stacks.StepBehavior.StepBreak);
                waitTime = TimeSpan.Zero;

                return false;
            }

            // Fractional seconds are kept; for example, 0.25 becomes 250 ms.
            waitTime = TimeSpan.FromSeconds((double)secondsObject);

            return true;
        }
    }
}
