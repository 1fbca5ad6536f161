/*
 * Interprets a CIRC statement. It evaluates the target point, the help point and the optional
 * angle, then waits for motion sync and sends one circular motion command. Each evaluation may end
 * the call as PartiallyProcessed, so the step is run again. A MotionSent flag in the step's
 * runtime data keeps a later call from sending the motion twice. SendMotionCommand registers the
 * block and target with the motion queue, builds the Cartesian target and help positions, wraps
 * the command in a single-motion block and hands it to motion execution. In interrupt motion mode
 * Process blocks until the motion completes.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    [StatementType(typeof(BelneVel.Krl2.ObjectModel.Circ), typeof(IKrlCircStatement))]
    internal class CircInterpreter : MotionInterpreterBase
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var motionStatement = step.Statement as IKrlCircStatement;
            if (motionStatement == null) throw new ArgumentException("Statement must be a IKrlCircStatement");

            // A statement without a target point is rejected before any expression is evaluated.
            if (motionStatement.NoPointSpecified) throw new InterpreterException(InterpreterError.InvalidPointData);

            IStructure point;
            // When the point is not yet available, the step stops as PartiallyProcessed before any
            // motion is sent. The key name identifies this evaluation within the step.
            if (!motionStatement.Point.TryEvaluate("Point", step, context, out point)) return StatementProcessResult.PartiallyProcessed;

            IStructure helpPoint;
            if (!motionStatement.HelpPoint.TryEvaluate("HelpPoint", step, context, out helpPoint)) return StatementProcessResult.PartiallyProcessed;

            // The angle stays null when the statement has none; only a given angle expression is
            // evaluated.
            double? angle = null;
            if (motionStatement.Angle != null)
            {
                double angleValue;
                if (!motionStatement.Angle.TryEvaluate("Angle", step, context, out angleValue)) return StatementProcessResult.PartiallyProcessed;

                angle = angleValue;
            }

            WaitForMotionSync(step, context, false);

            // The flag is set only after a successful send, so a rerun of this step skips the send
            // but still does the interrupt-mode wait.
            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendMotionCommand(context, motionStatement, point, helpPoint, angle);
                step.SetRuntimeData("MotionSent", true);
            }

            // In interrupt motion mode the statement does not finish until its motion has
            // completed.
            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static void SendMotionCommand(IInterpreterContext context,
            IKrlCircStatement motionStatement, IStructure point, IStructure helpPoint, double? angle)
        {
            var motionRegistration = context.MotionQueue.BeginMotionRegistration(motionStatement,
                MotionBlockType.Motion);
            // Any failure after BeginMotionRegistration discards the registration and rethrows.
            // The queue is then not left holding this block.
            try
            {
                var targetRegistration = motionRegistration.RegisterTarget(motionStatement, context.FunctionStack.Type);
                // Registration is ended right after the target is registered, before motion data
                // and positions are built.
                motionRegistration.EndRegistration();

                var motionData = GetMotionData(context.MemoryAccess, context.SystemCallManager, context.InterpreterRequester, context.MotionQueue, MotionDataRequestMode.ClassicMotion);

                // The target takes the statement's first and second blending parameters as its two
                // approximation criteria. The target type comes from GetTargetType with true as
                // the second argument.
                var targetPosition = new CartesianTargetDescription(
                    (IE6Pos) point.ConvertTo<E6Pos>().Clone(), context.MemoryAccess, context.InterpreterRequester)
                {
                    Approximation1 = ToApproxCriteria(((MovementBase) motionStatement).BlendingParameterFirst),
                    Approximation2 = ToApproxCriteria(((MovementBase) motionStatement).BlendingParameterSecond),
                    TargetType = GetTargetType((MovementBase) motionStatement, true)
                };

                var helpPosition = new CartesianTargetDescription(
                    (IE6Pos) helpPoint.ConvertTo<E6Pos>().Clone(), context.MemoryAccess, context.InterpreterRequester);

                var circMotionCommand = MotionCommands.Circ(
                    targetRegistration.Target.Id, motionData, targetPosition, helpPosition, angle);

                var singleMotionMotionCommandBlock =
                    MotionCommands.SingleMotionBlock(motionRegistration.Block.Id, circMotionCommand);

                // The command is assigned to the registered target before the block is executed.
                targetRegistration.AssignCommand(circMotionCommand);
                context.MotionExecution.Execute(singleMotionMotionCommandBlock);
            }
            catch
            {
                motionRegistration.Discard();
                throw;
            }
        }
    }
}
