/*
 * Handles spline PTP and relative spline PTP segments, both as stand-alone statements and as
 * members of a spline block. A stand-alone statement evaluates its segment assignments into a
 * temporary memory scope, evaluates the point against that scope, waits for motion sync, sends one
 * single-motion block and disposes the scope. Inside a block, SplineBlockInterpreter calls
 * ProcessSplineSegmentForBlock once per segment, which returns the built command instead of
 * executing it. Both paths share CreateMotionCommand, which registers the target, reads motion
 * data from the segment scope and chooses joint or Cartesian SPTP commands, taking the block's
 * blending when the segment has none.
 */
using System;
using System.Linq;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Spline;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Processing a PTP or relative PTP spline statement.
    /// </summary>
    [StatementType(typeof(SPtp), typeof(IKrlSPtpStatement), typeof(SPtpRel), typeof(IKrlSPtpRelStatement))]
    class PtpSplineInterpreter : MotionInterpreterBase
    {
        /// <summary>
        /// Builds the SPTP command for segment statementIndex of a spline block without executing
        /// it. It returns false while the point or the segment assignments are still being
        /// evaluated, leaving command null, and true once command holds the registered motion
        /// command. Runtime data keys include statementIndex so each segment of the block keeps its
        /// own evaluation state.
        /// </summary>
        public static bool ProcessSplineSegmentForBlock(IMutableInterpreterStep step, IInterpreterContext context, IKrlSplineSegment segmentStatement, IMotionRegistration registration, int statementIndex, out IMotionCommand command)
        {
            if (!(segmentStatement is IKrlSPtpStatement) && !(segmentStatement is IKrlSPtpRelStatement))
            {
                throw new ArgumentException("Statement must be of type IKrlSPtpStatement or of IKrlSPtpRelStatement.");
            }

            command = null;

            // Unlike Process, the point is evaluated first and against the context's memory
            // access, so it does not see values from this segment's own assignments.
            if (!segmentStatement.GetPoints().First().TryEvaluate($"Segment{statementIndex}Point", step, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, out IStructure structure))
            {
                return false;
            }

            // The scope is looked up under a key that includes the segment index, so a repeat call
            // for this segment works with the same key.
            var temporarySplineSegmentMemoryScope = GetOrCreateSplineSegmentMemoryScope($"Segment{statementIndex}TemporaryScope", step, context.MemoryAccess);

            if (!ProcessSplineAssignments(step, $"Segment{statementIndex}Assignment", context.Evaluator, temporarySplineSegmentMemoryScope, context.CallResolver, context.InterpreterRequester, segmentStatement))
            {
                // When assignment evaluation stops while the last stack on the call stack is a
                // different, called function, that caller gets a memory scope combining this
                // segment's temporary scope with its own scope before the method returns false.
                var callingStack = (IMutableFunctionStack)context.CallStack.Last();

                if (!ReferenceEquals(context.FunctionStack, callingStack) && callingStack.Type == FunctionType.Call)
                {
                    callingStack.SplineSegmentMemoryAccess = new SplineSegmentCallMemoryScope(temporarySplineSegmentMemoryScope, callingStack.MemoryScope);
                }

                return false;
            }

            // The command is registered against the block's shared registration and uses motion
            // data read from the temporary scope, so segment assignments affect only this segment.
            command = CreateMotionCommand(registration, segmentStatement, context.FunctionStack.Type, temporarySplineSegmentMemoryScope, context.SystemCallManager, context.InterpreterRequester, structure, context.MotionQueue);

            // The scope is disposed only on this success path; the early false returns above leave
            // it in place.
            temporarySplineSegmentMemoryScope.Dispose();

            return true;
        }

        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!(step.Statement is IKrlSPtpStatement) && !(step.Statement is IKrlSPtpRelStatement))
            {
                throw new ArgumentException("Statement must be of type IKrlSPtpStatement or of IKrlSPtpRelStatement.");
            }

            var segmentStatement = ((IKrlSplineSegment)step.Statement);
            var movementStatement = segmentStatement as IKrlMovementStatement;

            // The null-conditional check skips the point test for segments that are not
            // IKrlMovementStatement, since null does not equal true.
            if (movementStatement?.NoPointSpecified == true)
            {
                throw new InterpreterException(InterpreterError.InvalidPointData);
            }

            // Assignments run first so that the point expression below is evaluated against the
            // temporary scope and can see the values they set.
            step.SetStepBehavior(StepBehavior.StepThrough);

            // The assignments go into a temporary scope, as in a spline block, so they apply to this motion only.
            var temporarySplineSegmentMemoryScope = GetOrCreateSplineSegmentMemoryScope("SegmentTemporaryScope", step, context.MemoryAccess);
            if (!ProcessSplineAssignments(step, "SegmentAssignment", context.Evaluator, temporarySplineSegmentMemoryScope, context.CallResolver, context.InterpreterRequester, segmentStatement))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // As in Process of the classic PTP, a pending point evaluation ends the call with
            // PartiallyProcessed, and the "MotionSent" flag below prevents a second send when the
            // step is processed again.
            if (!segmentStatement.GetPoints().First().TryEvaluate("SegmentPoint", step, context.Evaluator, temporarySplineSegmentMemoryScope, context.CallResolver, context.InterpreterRequester, out IStructure structure)) return StatementProcessResult.PartiallyProcessed;

            WaitForMotionSync(step, context, true);

            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendSingleSplineMotionCommand(context, segmentStatement, structure, temporarySplineSegmentMemoryScope);

                step.SetRuntimeData("MotionSent", true);
            }

            // Disposal follows the send, so the scope is still alive while CreateMotionCommand
            // reads motion data from it.
            temporarySplineSegmentMemoryScope.Dispose();

            // In a BAS(#INTERRUPT) mode, the interpreter should wait until the motion stops.

            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static void SendSingleSplineMotionCommand(IInterpreterContext context, IKrlSplineSegment motionStatement, IStructure structure, IMemoryAccess memoryAccess)
        {
            var motionRegistration = context.MotionQueue.BeginMotionRegistration(motionStatement, MotionBlockType.Motion);

            try
            {
                // Here the target is registered inside CreateMotionCommand before EndRegistration
                // closes the registration.
                var motionCommand = CreateMotionCommand(motionRegistration, motionStatement, context.FunctionStack.Type, memoryAccess, context.SystemCallManager, context.InterpreterRequester, structure, context.MotionQueue);

                motionRegistration.EndRegistration();

                var motionCommandBlock = MotionCommands.SingleMotionBlock(motionRegistration.Block.Id, motionCommand);

                context.MotionExecution.Execute(motionCommandBlock);
            }
            catch
            {
                motionRegistration.Discard();

                throw;
            }
        }

        private static IMotionCommand CreateMotionCommand(IMotionRegistration registration, IKrlSplineSegment motionStatement, FunctionType functionStackType, IMemoryAccess memoryAccess, ISystemCallManager systemCallManager, IRequester interpreterRequester, IStructure structure, IMutableMotionQueue motionQueue)
        {
            var targetRegistration = registration.RegisterTarget(motionStatement, functionStackType);

            // Motion data is read in SplineSegment mode from the given memory access, which is the
            // temporary segment scope in both callers.
            var motionData = GetMotionData(memoryAccess, systemCallManager, interpreterRequester, motionQueue, MotionDataRequestMode.SplineSegment);

            var isCartesianPosition = structure.IsCartesianPosition();

            var motionTargetDescription = (IMotionTargetDescription)(!isCartesianPosition ? new JointsTargetDescription((IE6Axis)structure.ConvertTo<E6Axis>().Clone()) : new CartesianTargetDescription((IE6Pos)structure.ConvertTo<E6Pos>().Clone(), memoryAccess, interpreterRequester));

            motionTargetDescription.Approximation1 = ToApproxCriteria(motionStatement.BlendingParameter);
            // Spline segments have only one blending parameter, so the second approximation
            // criterion is always None.
            motionTargetDescription.Approximation2 = ToApproxCriteria(BlendingParameters.None);
            motionTargetDescription.TargetType = GetTargetType(motionStatement, isCartesianPosition);

            // A segment without its own blending inherits the blending of its enclosing PTP spline
            // block; a segment in a plain spline block or outside any block keeps None.
            if (motionTargetDescription.Approximation1 == ApproximationCriteria.None)
            {
                if (motionStatement.Block is PtpSplineBlock ptpSplineBlock)
                {
                    motionTargetDescription.Approximation1 = ToApproxCriteria(ptpSplineBlock.BlendingParameter);
                }
            }

            var motionCommand = !isCartesianPosition ? (IMotionCommand)MotionCommands.SPtp(targetRegistration.Target.Id, motionData, (IJointsTargetDescription)motionTargetDescription) : MotionCommands.SPtp(targetRegistration.Target.Id, motionData, (ICartesianTargetDescription)motionTargetDescription);

            targetRegistration.AssignCommand(motionCommand);

            return motionCommand;
        }

        private static TargetType GetTargetType(IKrlSplineSegment motionStatement, bool isCartesianPosition)
        {
            var relativeSplineStatement = motionStatement as IKrlRelativeSplineStatement;

            // Non-relative statements give Absolute. For relative ones a joint target gives
            // Relative, and a Cartesian target gives Tool when the relative direction is Tool and
            // Base for any other direction; for example, a relative Cartesian SPTP in Tool
            // direction yields TargetType.Tool.
            return relativeSplineStatement == null ? TargetType.Absolute : !isCartesianPosition ? TargetType.Relative : relativeSplineStatement.RelativeDirection != RelativeType.Tool ? TargetType.Base : TargetType.Tool;
        }
    }
}
