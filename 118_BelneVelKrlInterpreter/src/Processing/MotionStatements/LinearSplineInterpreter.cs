/*
 * Interprets SLIN and SLIN_REL spline segments, both as standalone statements (Process) and as one
 * indexed segment inside a spline block (ProcessSplineSegmentForBlock). Both paths run the
 * segment's assignments into a SplineSegmentMemoryScope kept in the step's runtime data, so a
 * resumed step continues in the same scope. They evaluate the first point of the segment and call
 * CreateMotionCommand. That method registers the target, builds a Cartesian or joint description
 * with approximation and target type, and returns an SLin command. Only the standalone path waits
 * for spline motion sync, executes its own single-motion block and blocks in interrupt mode. An
 * unfinished evaluation returns false or PartiallyProcessed so the step is processed again.
 */
#region using

using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Spline;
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
    /// Interprets <see cref="IKrlSLinStatement"/>.
    /// </summary>
    [StatementType(
        typeof (Krl2.ObjectModel.SLin), typeof (IKrlSLinStatement),
        typeof (Krl2.ObjectModel.SLinRel), typeof (IKrlSLinRelStatement))]
    internal class LinearSplineInterpreter : MotionInterpreterBase
    {
        /// <summary>
        /// Processes the spline segment for a block.
        /// </summary>
        /// <param name="step">Current step.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="segmentStatement">Spline segment statement.</param>
        /// <param name="registration">Current motion registration.</param>
        /// <param name="statementIndex">Index of statement.</param>
        /// <param name="command">Created command.</param>
        /// <returns>True, if processing was completed.</returns>
        public static bool ProcessSplineSegmentForBlock(
            IMutableInterpreterStep step, IInterpreterContext context,
            IKrlSplineSegment segmentStatement, IMotionRegistration registration, int statementIndex,
            out IMotionCommand command)
        {
            // Both spline segment statement kinds are accepted; any other segment type is rejected
            // before any state is touched.
            if ((segmentStatement is IKrlSLinStatement || segmentStatement is IKrlSLinRelStatement) == false)
            {
                throw new ArgumentException("Statement must be of type IKrlSLinStatement or of IKrlSLinRelStatement.");
            }

            // The out parameter is assigned up front so that every early return yields null.
            command = null;

            IStructure structure;
            // Runtime keys include the statement index so that segments of one block do not share
            // state, e.g. index 2 uses "Segment2Point". In this path the point is evaluated
            // against context.MemoryAccess, before and outside the segment's temporary scope.
            if (!segmentStatement.GetPoints().First()
                .TryEvaluate(string.Format("Segment{0}Point", statementIndex),
                    step, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester,
                    out structure))
            {
                return false;
            }

            // The scope is stored per segment index, e.g. "Segment2TemporaryScope", and is reused
            // when the block step is resumed.
            var motionTemporaryScope = GetOrCreateSplineSegmentMemoryScope(
                $"Segment{statementIndex}TemporaryScope", step, context.MemoryAccess);

            if (
                !ProcessSplineAssignments(step, $"Segment{statementIndex}Assignment",
                    context.Evaluator, motionTemporaryScope, context.CallResolver, context.InterpreterRequester,
                    segmentStatement))
            {
                // When assignment evaluation pauses, the last entry of the call stack is examined.
                // If it is a function call distinct from the current function stack, that call is
                // given a SplineSegmentCallMemoryScope built from the temporary scope and its own
                // memory scope.
                var functionStackForParameters = (IMutableFunctionStack)context.CallStack.Last();
                if ((context.FunctionStack != functionStackForParameters) &&
                    (functionStackForParameters.Type == FunctionType.Call))
                {
                    functionStackForParameters.SplineSegmentMemoryAccess =
                        new SplineSegmentCallMemoryScope(motionTemporaryScope,
                            functionStackForParameters.MemoryScope);
                }

                return false;
            }

            // The target is registered in the block's shared registration; ending the registration
            // and executing the block are left to the caller.
            command = CreateMotionCommand(
                registration, segmentStatement, context.FunctionStack.Type, motionTemporaryScope,
                context.SystemCallManager, context.InterpreterRequester, structure, context.MotionQueue);

            // Remove temporary scope:
            motionTemporaryScope.Dispose();

            // True only after a command was created; command then holds it.
            return true;
        }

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
            // Same type check as the block path, applied to the step's own statement.
            if ((step.Statement is IKrlSLinStatement || step.Statement is IKrlSLinRelStatement) == false)
            {
                throw new ArgumentException("Statement must be of type IKrlSLinStatement or of IKrlSLinRelStatement.");
            }

            var splinePoint = step.Statement as IKrlSplineSegment;

            // The missing-point check applies only to segments that also implement
            // IKrlMovementStatement; others skip it.
            var movementStatement = splinePoint as IKrlMovementStatement;
            if ((movementStatement != null) && movementStatement.NoPointSpecified)
            {
                throw new Exceptions.InterpreterException(InterpreterError.InvalidPointData);
            }

            // Set before any early return, so the step behaviour is in place even when processing
            // stays partial.
            step.SetStepBehavior(StepBehavior.StepThrough);

            // Assignments go into a temporary scope, as in a spline block, so they apply to this
            // motion only.
            var motionTemporaryScope = GetOrCreateSplineSegmentMemoryScope("SegmentTemporaryScope", step,
                context.MemoryAccess);
            // Assignments run before the point is evaluated, so the point expression can read
            // values assigned for this segment; a paused assignment keeps the step for another
            // pass.
            if (
                !ProcessSplineAssignments(
                    step, "SegmentAssignment", context.Evaluator, motionTemporaryScope, context.CallResolver,
                    context.InterpreterRequester, splinePoint))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            IStructure structure;

            // The point is evaluated through the temporary scope, unlike the block path, which
            // uses the shared memory access.
            if (!splinePoint.GetPoints().First().TryEvaluate("SegmentPoint", step, context.Evaluator,
                motionTemporaryScope, context.CallResolver, context.InterpreterRequester, out structure))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // Spline sync is taken from the $Sync_Id/$Sync_List variables and read here without
            // reset. The reset happens when CreateMotionCommand requests SplineSegment motion
            // data.
            WaitForMotionSync(step, context, true);

            // Guards against registering and executing the same segment twice when Process is
            // called again for this step.
            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendSingleSplineMotionCommand(context, splinePoint, structure, motionTemporaryScope);
                step.SetRuntimeData("MotionSent", true);
            }

            // The scope is disposed only after the command has been built from it.
            motionTemporaryScope.Dispose();

            // In interrupt motion mode the step waits for the motion to finish before it
            // completes.
            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Wraps one segment in its own registration and block. Unlike LIN, the target is
        /// registered and the command assigned before EndRegistration; failures discard the
        /// registration and rethrow.
        /// </summary>
        private static void SendSingleSplineMotionCommand(
            IInterpreterContext context, IKrlSplineSegment motionStatement,
            IStructure structure, IMemoryAccess memoryAccess)
        {
            var motionRegistration = context.MotionQueue.BeginMotionRegistration(
                motionStatement, MotionBlockType.Motion);
            try
            {
                var command = CreateMotionCommand(
                    motionRegistration, motionStatement, context.FunctionStack.Type, memoryAccess,
                    context.SystemCallManager, context.InterpreterRequester, structure, context.MotionQueue);

                motionRegistration.EndRegistration();

                var motionCommandBlock = MotionCommands.SingleMotionBlock(motionRegistration.Block.Id, command);
                context.MotionExecution.Execute(motionCommandBlock);
            }
            catch
            {
                motionRegistration.Discard();
                throw;
            }
        }

        /// <summary>
        /// Shared by the block and standalone paths: registers the segment's target in the given
        /// registration, builds the description from the evaluated structure, creates an SLin
        /// command and binds it to the target. Motion data is read through memoryAccess, which both
        /// callers here pass as the temporary scope.
        /// </summary>
        private static IMotionCommand CreateMotionCommand(
            IMotionRegistration registration, IKrlSplineSegment motionStatement,
            FunctionType functionStackType, IMemoryAccess memoryAccess, ISystemCallManager systemCallManager,
            IRequester interpreterRequester, IStructure structure, IMutableMotionQueue motionQueue)
        {
            var targetRegistration = registration.RegisterTarget(motionStatement, functionStackType);
            // SplineSegment mode throws if a classic sync is still pending on the queue, and
            // otherwise consumes the spline sync variables.
            var motionData = GetMotionData(
                memoryAccess, systemCallManager, interpreterRequester, motionQueue, MotionDataRequestMode.SplineSegment);

            bool isCartesianPosition = structure.IsCartesianPosition();
            IMotionTargetDescription motionData2;
            IMotionTargetDescription motionTargetDescription;
            if (isCartesianPosition)
            {
                motionTargetDescription = new CartesianTargetDescription(
                    (IE6Pos)structure.ConvertTo<E6Pos>()
                        .Clone(),
                    memoryAccess, interpreterRequester);
                motionData2 = motionTargetDescription;
            }
            else
            {
                motionTargetDescription
                    = new JointsTargetDescription((IE6Axis)structure.ConvertTo<E6Axis>()
                        .Clone());
                motionData2 = motionTargetDescription;
            }

            // A spline segment has a single blending parameter, so the second approximation is
            // always set to none.
            motionTargetDescription.Approximation1 = ToApproxCriteria(motionStatement.BlendingParameter);
            motionTargetDescription.Approximation2 =
                ToApproxCriteria(BelneVel.Krl2.Contracts.BlendingParameters.None);

            motionTargetDescription.TargetType = GetTargetType(motionStatement, isCartesianPosition);

            // If we are in a block: Use approx. parameters of block!
            if (motionTargetDescription.Approximation1 == ApproximationCriteria.None)
            {
                var splineBlock = motionStatement.Block as Krl2.ObjectModel.SplineBlock;
                if (splineBlock != null)
                {
                    motionTargetDescription.Approximation1 = ToApproxCriteria(splineBlock.BlendingParameter);
                }
            }

            IMotionCommand motionCommand;
            IMotionCommand motionData3;
            // The cast back to the concrete description selects the matching MotionCommands.SLin
            // overload.
            if (isCartesianPosition)
            {
                motionCommand
                    = MotionCommands.SLin(
                        targetRegistration.Target.Id, motionData, (CartesianTargetDescription)motionData2);
                motionData3 = motionCommand;
            }
            else
            {
                motionCommand
                    = MotionCommands.SLin(
                        targetRegistration.Target.Id, motionData, (JointsTargetDescription)motionData2);
                motionData3 = motionCommand;
            }

            motionCommand = motionData3;

            targetRegistration.AssignCommand(motionCommand);
            return motionCommand;
        }

        /// <summary>
        /// Only segments implementing IKrlRelativeSplineStatement are relative. Cartesian targets
        /// map to Tool for a Tool direction and Base otherwise, joint targets to Relative, and all
        /// others to Absolute.
        /// </summary>
        private static TargetType GetTargetType(IKrlSplineSegment motionStatement, bool isCartesianPosition)
        {
            var relMotion = motionStatement as IKrlRelativeSplineStatement;
            if (relMotion != null)
            {
                if (isCartesianPosition)
                {
                    if (relMotion.RelativeDirection != RelativeType.Tool)
                    {
                        return TargetType.Base;
                    }

                    return TargetType.Tool;
                }
                else
                {
                    return TargetType.Relative;
                }
            }
            else
            {
                return TargetType.Absolute;
            }
        }
    }
}
