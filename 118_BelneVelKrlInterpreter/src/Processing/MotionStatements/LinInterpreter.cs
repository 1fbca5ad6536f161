/*
 * Turns a LIN statement into a linear motion command and submits it for execution. Process
 * validates the statement and evaluates its target point. It returns PartiallyProcessed until that
 * evaluation finishes, so the step stays on the stack and is called again. It then waits on any
 * pending classic motion sync and sends the command once. A "MotionSent" flag in the step's
 * runtime data stops a repeated Process call from sending it again. SendMotionCommand opens a
 * registration on the motion queue, builds the target and command, and executes them as a
 * single-motion block, discarding the registration if anything throws.
 */
#region using

using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

#endregion

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interprets <see cref="IKrlLinStatement"/>.
    /// </summary>
    [StatementType(typeof (Lin), typeof (IKrlLinStatement))]
    internal class LinInterpreter : MotionInterpreterBase
    {
        /// <summary>
        /// Processes the interpreter step, including all evaluation etc.
        /// </summary>
        /// <param name="step">Current step.</param>
        /// <param name="context">Context needed for processing.</param>
        /// <returns>
        /// True if processing was completed and step can be removed from step stack, false if step should stay.
        /// </returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The as-cast gives null for any other statement type; the null check below turns that
            // into an ArgumentException.
            var statement = step.Statement as IKrlLinStatement;

            if (statement == null)
            {
                throw new ArgumentException("Statement must be a IKrlLinStatement");
            }

            // A LIN without a target point cannot be interpreted and is reported as invalid point
            // data rather than sent.
            if (statement.NoPointSpecified)
            {
                throw new InterpreterException(InterpreterError.InvalidPointData);
            }

            IStructure structure;
            // Evaluation is keyed by "Point" on this step; false means it is not finished yet, so
            // the step is kept and retried instead of sending a motion with no target.
            if (!statement.Point.TryEvaluate(
                "Point", step, context, out structure))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // Waits without consuming the classic sync (isSpline false passes reset false).
            // GetMotionData in SendMotionCommand later takes the same sync and clears it from the
            // queue.
            WaitForMotionSync(step, context, false);

            // Process can run again for the same step; the flag makes sure the motion is
            // registered and executed only once.
            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendMotionCommand(context, statement, structure);
                step.SetRuntimeData("MotionSent", true);
            }

            // In interrupt motion mode the statement does not complete until the motion has
            // finished, honouring the context's cancellation token.
            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static void SendMotionCommand(
            IInterpreterContext context, IKrlLinStatement motionStatement, IStructure structure)
        {
            // The registration is opened before the try so that every later failure can be undone
            // by Discard in the catch.
            var motionRegistration = context.MotionQueue.BeginMotionRegistration(
                motionStatement, MotionBlockType.Motion);
            try
            {
                var targetRegistration = motionRegistration.RegisterTarget(motionStatement, context.FunctionStack.Type);
                // For LIN the registration is closed right after the target is registered; the
                // command is attached to the target later, at AssignCommand.
                motionRegistration.EndRegistration();

                // ClassicMotion mode attaches a clone of the queue's NextMotionSync to the motion
                // data and clears it, so a sync applies to one motion only.
                var motionData = GetMotionData(
                    context.MemoryAccess, context.SystemCallManager, context.InterpreterRequester, context.MotionQueue, MotionDataRequestMode.ClassicMotion);

                // The evaluated structure decides the target kind: a Cartesian position becomes an
                // E6Pos target, anything else an E6Axis joint target, each built from a clone of
                // the converted value.
                bool isCartesianPosition = structure.IsCartesianPosition();
                IMotionTargetDescription motionData2;
                IMotionTargetDescription description;
                if (isCartesianPosition)
                {
                    description = new CartesianTargetDescription(
                        (IE6Pos)structure.ConvertTo<E6Pos>()
                            .Clone(),
                        context.MemoryAccess, context.InterpreterRequester);
                    motionData2 = description;
                }
                else
                {
                    description
                        = new JointsTargetDescription((IE6Axis)structure.ConvertTo<E6Axis>()
                            .Clone());
                    motionData2 = description;
                }

                // The cast assumes the statement object is a MovementBase, which carries both
                // blending parameters; any other implementation throws InvalidCastException and
                // the registration is discarded.
                var movement = (MovementBase)motionStatement;
                description.Approximation1 = ToApproxCriteria(movement.BlendingParameterFirst);
                description.Approximation2 = ToApproxCriteria(movement.BlendingParameterSecond);

                // Non-relative gives Absolute; relative joints give Relative; relative Cartesian
                // gives Tool only for a Tool direction, otherwise Base.
                description.TargetType = GetTargetType(movement, isCartesianPosition);

                IMotionCommand motionCommand;
                IMotionCommand motionData3;
                // The cast back to the concrete description selects the matching
                // MotionCommands.Lin overload for Cartesian or joint targets.
                if (isCartesianPosition)
                {
                    motionCommand
                        = MotionCommands.Lin(
                            targetRegistration.Target.Id, motionData,
                            (CartesianTargetDescription)motionData2);
                    motionData3 = motionCommand;
                }
                else
                {
                    motionCommand
                        = MotionCommands.Lin(
                            targetRegistration.Target.Id, motionData, (JointsTargetDescription)motionData2);
                    motionData3 = motionCommand;
                }

                motionCommand = motionData3;

                // The command is bound to the registered target and then wrapped in a block
                // carrying the registration's block id before execution.
                targetRegistration.AssignCommand(motionCommand);
                var motionCommandBlock = MotionCommands.SingleMotionBlock(
                    motionRegistration.Block.Id, motionCommand);

                context.MotionExecution.Execute(motionCommandBlock);
            }
            catch
            {
                // Any exception after BeginMotionRegistration leaves no half-registered motion in
                // the queue; the original exception is rethrown unchanged.
                motionRegistration.Discard();
                throw;
            }
        }
    }
}
