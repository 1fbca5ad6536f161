/*
 * Interprets TRIGGER statements, either standalone or inside a spline block through SplTrigger.
 * TryEvaluate evaluates the path or distance, the delay, the priority, the assignment target and
 * value, and the call parameters. Each is stored under a runtime-data key prefixed by the caller's
 * key, so a retried step resumes where it stopped, and an advance-run-stop skip token is held for
 * as long as evaluation is unfinished. CreateMotionCommand registers either an assignment trigger
 * or a call trigger and builds a distance or path trigger command. Standalone processing registers
 * and executes a single-motion block, while block processing returns the command to its caller.
 */
using System;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interpreter for <see cref="IKrlTrigger"/>.
    /// </summary>
    [StatementType(typeof(Trigger), typeof(IKrlTrigger))]
    class TriggerInterpreter : StatementInterpreter
    {
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            // Every trigger step is marked at initialization to deactivate the advance run stop.
            step.SetDeactivateAdvanceRunStop(true);
        }

        /// <summary>
        /// Tries to evaluate the <see cref="SplTrigger"/> in the <paramref name="step"/> and returns the resulting <see cref="IMotionCommand"/>.
        /// </summary>
        /// <param name="step">The <see cref="IInterpreterStep"/> representing the statement nodes.</param>
        /// <param name="context">The <see cref="IInterpreterContext"/> to interprete the statement in.</param>
        /// <param name="trigger">The <see cref="SplTrigger"/> that represents the information of the current trigger.</param>
        /// <param name="registration">The <see cref="IMotionRegistration"/> in which to register the command and data.</param>
        /// <param name="index">The index of the statement internally used to differentiate memory access keys.</param>
        /// <param name="command">The finished <see cref="IMotionCommand"/> if it was able to be evaluated.</param>
        /// <returns><c>true</c> if the statements can be evaluated, <c>false</c> otherwise (e.g. if messages were sent and are still pending responses).</returns>
        public static bool ProcessSplineSegmentForBlock(IMutableInterpreterStep step, IInterpreterContext context,
            SplTrigger trigger, IMotionRegistration registration, int index, out IMotionCommand command)
        {
            command = null;
            double pathOrDistance;
            int priority;
            double delay;
            IMemoryValue assignmentIdentifierAccess;
            object assignmentExpressionValue;
            object[] callParameters;

            // The key prefix includes the index, so several triggers in one block keep their
            // partial results apart.
            if (!TryEvaluate("Trigger" + index, step, context, trigger.Trigger,
                out pathOrDistance, out delay, out priority, out assignmentIdentifierAccess,
                out assignmentExpressionValue, out callParameters))
            {
                return false;
            }

            command = CreateMotionCommand(trigger.Trigger, registration, assignmentIdentifierAccess,
                    assignmentExpressionValue, priority, callParameters, pathOrDistance, delay);

            return true;
        }

        /// <inheritdoc />
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Only the concrete Trigger type is accepted here; the block path takes a SplTrigger
            // and uses its inner Trigger.
            var trigger = step.Statement as Trigger;
            if (trigger == null)
            {
                throw new ArgumentException("Statement must be of type Trigger.");
            }

            step.SetStepBehavior(StepBehavior.StepThrough);

            double pathOrDistance;
            double delay;
            int priority;
            IMemoryValue assignmentIdentifierAccess;
            object assignmentExpressionValue;
            object[] callParameters;

            if (!TryEvaluate("Trigger", step, context, trigger,
                out pathOrDistance, out delay, out priority, out assignmentIdentifierAccess,
                out assignmentExpressionValue, out callParameters))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // Registration starts only after every value has been evaluated. If building or
            // executing the command throws, the registration is discarded and the exception
            // rethrown.
            var registration = context.MotionQueue.BeginMotionRegistration(trigger, MotionBlockType.Trigger);
            try
            {
                var command = CreateMotionCommand(trigger, registration, assignmentIdentifierAccess,
                    assignmentExpressionValue, priority, callParameters, pathOrDistance, delay);
                registration.EndRegistration();
                context.MotionExecution.Execute(MotionCommands.SingleMotionBlock(registration.Block.Id, command));
            }
            catch (Exception)
            {
                registration.Discard();
                throw;
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static bool TryEvaluate(string keyName, IMutableInterpreterStep step, IInterpreterContext context, IKrlTrigger trigger,
            out double pathOrDistance, out double delay, out int priority, out IMemoryValue assignmentIdentifierAccess,
            out object assignmentExpressionValue, out object[] callParameters)
        {
            pathOrDistance = 0;
            // These are the defaults for the optional parts: priority is -1 without a PRIO
            // expression, and path, distance and delay are 0.
            priority = -1;
            delay = 0;
            assignmentIdentifierAccess = null;
            assignmentExpressionValue = null;
            callParameters = null;

            IDisposable token;
            // The skip token is created once and stored in runtime data, so a retried evaluation
            // reuses it instead of creating a second one.
            if (!step.RuntimeData.TryGetValue(keyName + "AdvanceRunStopSkipToken", out token))
            {
                token = context.Interpreter.CreateAdvanceRunStopSkip();
                step.SetRuntimeData(keyName + "AdvanceRunStopSkipToken", token);
            }

            if (trigger.PathExpression != null && !trigger.PathExpression.TryEvaluate(keyName + "PathExpression", step, context, out pathOrDistance))
            {
                return false;
            }

            // Path and distance share one output. When PathExpression is null, this distance value
            // is what CreateMotionCommand later uses for a distance trigger.
            if (trigger.Distance != null && !trigger.Distance.TryEvaluate(keyName + "Distance", step, context, out pathOrDistance))
            {
                return false;
            }

            // The delay expression is evaluated without a null check, unlike the optional parts
            // around it.
            if (!trigger.DelayExpression.TryEvaluate(keyName + "DelayExpression", step, context, out delay))
            {
                return false;
            }

            if (trigger.PrioExpression != null && !trigger.PrioExpression.TryEvaluate(keyName + "PrioExpression", step, context, out priority))
            {
                return false;
            }

            // The assignment target and its value are evaluated under separate keys, so one can be
            // complete while the other still waits.
            if (trigger.Assignment != null && !trigger.Assignment.TryEvaluateIdentifier(keyName + "AssignmentIdentifier", step, context, out assignmentIdentifierAccess))
            {
                return false;
            }

            if (trigger.Assignment != null && !trigger.Assignment.TryEvaluateExpression(keyName + "AssignmentExpression", step, context, out assignmentExpressionValue))
            {
                return false;
            }

            if (trigger.Call != null && !trigger.Call.TryEvaluateParameters(keyName + "CallParameters", step, context, out callParameters))
            {
                return false;
            }

            // The token is disposed only after every part has evaluated; each early false return
            // leaves it in runtime data for the next attempt.
            token.Dispose();

            return true;
        }

        private static IMotionCommand CreateMotionCommand(
            IKrlTrigger trigger, IMotionRegistration registration, IMemoryValue assignmentIdentifierAccess, object assignmentExpressionValue,
            int priority, object[] callParameters, double pathOrDistance, double delay)
        {
            // An assignment takes precedence: without one, a call trigger is registered with the
            // priority and the evaluated call parameters.
            var commandRegistration = trigger.Assignment != null
                ? registration.RegisterAssignmentTrigger(trigger, assignmentIdentifierAccess,
                    assignmentExpressionValue)
                : registration.RegisterCallTrigger(trigger, priority, trigger.Call, callParameters);

            // Without a path expression the value becomes the flag pathOrDistance < 1, so 0 gives
            // true and 1 gives false. With a path expression, the value is passed as the path
            // together with OnStart.
            var command = trigger.PathExpression == null
                ? (IMotionCommand)MotionCommands.DistanceTrigger(commandRegistration.Trigger.Id, pathOrDistance < 1, delay)
                : MotionCommands.PathTrigger(commandRegistration.Trigger.Id, pathOrDistance, trigger.OnStart,
                    delay);
            commandRegistration.AssignCommand(command);

            return command;
        }
    }
}
