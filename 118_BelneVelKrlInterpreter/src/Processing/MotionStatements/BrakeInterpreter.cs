/*
 * Handles a BRAKE statement inside an interrupt or trigger routine. It starts a path brake once
 * per step, blocks until the brake task finishes or the interpreter is cancelled, and then tells
 * the motion queue the brake is done. The brake task is kept in the step's runtime data. A
 * repeated Process call for the same step therefore waits on the same task instead of starting a
 * second brake. The queue's brake-start and brake-completed calls bracket the wait.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    [StatementType(typeof(Brake), typeof(IKrlBrake))]
    internal class BrakeInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var brake = step.Statement as IKrlBrake;
            if (brake == null) throw new ArgumentException("Statement must be of type IKrlBrake.");

            // Only interrupt and trigger frames may brake. Any other function type, such as a
            // normal call, throws an InterruptException before anything is started.
            if (context.FunctionStack.Type != FunctionType.Interrupt &&
                context.FunctionStack.Type != FunctionType.Trigger)
            {
                throw new InterruptException(InterpreterError.BrakeNotInInterrupt, -1);
            }

            Task brakeTask;
            object brakeTaskObj;
            if (step.RuntimeData.TryGetValue("BrakeTask", out brakeTaskObj))
            {
                brakeTask = (Task)brakeTaskObj;
            }
            else
            {
                context.MotionQueue.SetInterruptBrakeStart();
                // A null task from BrakePath is replaced by a completed task, so the wait below
                // returns at once.
                brakeTask = context.MotionExecution.BrakePath(GetBrakeMode(brake.Flags)) ?? Task.CompletedTask;
                step.SetRuntimeData("BrakeTask", brakeTask);
            }

            // Task.Wait throws OperationCanceledException if the token fires first. It rethrows a
            // failed brake task's exception wrapped in an AggregateException.
            WaitForCompletedBrake(brakeTask, context.CancellationToken);

            // Covers a brake task that completed while cancellation had already been requested.
            context.CancellationToken.ThrowIfCancellationRequested();

            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.FunctionStack.SetResumeDefaultMotionOnExit();
            }
            context.MotionQueue.SetInterruptBrakeCompleted();

            return StatementProcessResult.CompletelyProcessed;
        }

        private static BrakeMode GetBrakeMode(ForceFlags brakeFlags)
        {
            switch (brakeFlags)
            {
                case ForceFlags.None:
                    return BrakeMode.None;
                case ForceFlags.F:
                    return BrakeMode.F;
                case ForceFlags.FF:
                    return BrakeMode.FF;
                // Any flag value other than the three listed throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException("brakeFlags");
            }
        }

        private void WaitForCompletedBrake(Task brakeTask, CancellationToken cancellationToken)
        {
            brakeTask.Wait(cancellationToken);
        }
    }
}
