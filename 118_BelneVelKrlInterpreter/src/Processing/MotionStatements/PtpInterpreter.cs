/*
 * Handles a classic point-to-point motion statement by evaluating its target point, turning it
 * into a single joint or Cartesian PTP command and handing that to motion execution. Process may
 * return early while the point is still being evaluated and be called again for the same step, so
 * the step's runtime data records whether the motion has already been sent. SendMotionCommand
 * wraps queue registration, target registration, command creation and execution in one try block
 * so a failure discards the registration. In interrupt motion mode the statement only completes
 * once the robot has stopped.
 */
using System;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Processing a PTP statement.
    /// </summary>
    [StatementType(typeof(Ptp), typeof(IKrlPtpStatement))]
    class PtpInterpreter : MotionInterpreterBase
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The step's statement must be a PTP statement; any other type reaches the
            // ArgumentException below rather than being ignored.
            var motionStatement = step.Statement as IKrlPtpStatement;

            if (motionStatement == null)
            {
                throw new ArgumentException("Statement must be a IKrlPtpStatement");
            }

            if (motionStatement.NoPointSpecified)
            {
                throw new InterpreterException(InterpreterError.InvalidPointData);
            }

            // A false result means the point expression is not finished yet, so the step reports
            // PartiallyProcessed and Process can run again for the same step, repeating the checks
            // above.
            if (!motionStatement.Point.TryEvaluate("Point", step, context, out IStructure structure)) return StatementProcessResult.PartiallyProcessed;

            WaitForMotionSync(step, context, false);

            // The "MotionSent" flag keeps a repeat call of Process for this step, for example
            // after waiting for motion sync, from registering and executing the same motion a
            // second time.
            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendMotionCommand(context, motionStatement, structure);

                step.SetRuntimeData("MotionSent", true);
            }

            // In a BAS(#INTERRUPT) mode, the interpreter should wait until the motion stops.

            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static void SendMotionCommand(IInterpreterContext context, IKrlPtpStatement motionStatement, IStructure structure)
        {
            // The queue registration opened here is closed with EndRegistration on success or with
            // Discard in the catch block if any later step throws.
            var motionRegistration = context.MotionQueue.BeginMotionRegistration(motionStatement, MotionBlockType.Motion);

            try
            {
                // The target is registered while the registration is still open; the command built
                // for it is attached later through AssignCommand.
                var targetRegistration = motionRegistration.RegisterTarget(motionStatement, context.FunctionStack.Type);

                motionRegistration.EndRegistration();

                var motionData = GetMotionData(context.MemoryAccess, context.SystemCallManager, context.InterpreterRequester, context.MotionQueue, MotionDataRequestMode.ClassicMotion);

                var isCartesianPosition = structure.IsCartesianPosition();

                // A Cartesian point becomes a Cartesian target built from an E6Pos copy; anything
                // else is converted to E6Axis and becomes a joint target, each made from a clone
                // of the converted value.
                var motionTargetDescription = (IMotionTargetDescription)(!isCartesianPosition ? new JointsTargetDescription((IE6Axis)structure.ConvertTo<E6Axis>().Clone()) : new CartesianTargetDescription((IE6Pos)structure.ConvertTo<E6Pos>().Clone(), context.MemoryAccess, context.InterpreterRequester));

                // PTP statements carry two blending parameters, mapped here to the first and
                // second approximation criteria of the target.
                motionTargetDescription.Approximation1 = ToApproxCriteria(((MovementBase)motionStatement).BlendingParameterFirst);
                motionTargetDescription.Approximation2 = ToApproxCriteria(((MovementBase)motionStatement).BlendingParameterSecond);
                motionTargetDescription.TargetType = GetTargetType((MovementBase)motionStatement, isCartesianPosition);

                var motionCommand = !isCartesianPosition ? (IMotionCommand)MotionCommands.Ptp(targetRegistration.Target.Id, motionData, (IJointsTargetDescription)motionTargetDescription) : MotionCommands.Ptp(targetRegistration.Target.Id, motionData, (ICartesianTargetDescription)motionTargetDescription);

                targetRegistration.AssignCommand(motionCommand);

                var motionCommandBlock = MotionCommands.SingleMotionBlock(motionRegistration.Block.Id, motionCommand);

                context.MotionExecution.Execute(motionCommandBlock);
            }
            catch
            {
                // The bare throw rethrows the original exception after the registration is removed
                // from the motion queue.
                motionRegistration.Discard();

                throw;
            }
        }
    }
}
