/*
 * Interprets SPL and relative SPL spline segments, both as standalone statements and as segments
 * inside a spline block. Each path evaluates the segment's first point and its spline assignments,
 * using a temporary per-segment memory scope. It returns false or PartiallyProcessed while
 * evaluation still waits on requests, and runtime-data keys built from fixed names and the
 * statement index let a retried step pick up where it stopped. CreateMotionCommand registers the
 * target, gathers motion data, picks a Cartesian or joints target description from the point, and
 * builds the Spl command. Standalone statements register and execute a single-motion block
 * themselves, while block processing hands the command back to its caller.
 */
using System;
using System.Linq;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Spline;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interpreter for <see cref="IKrlSplStatement"/>.
    /// </summary>
    [StatementType(typeof (Spl), typeof (IKrlSplStatement),typeof (SplRel),typeof (IKrlSplRelStatement))]
    class SplInterpreter : MotionInterpreterBase
    {
        /// <summary>
        /// Processes the SplineSegment of a <see cref="SplineBlock"/> into a <see cref="IMotionCommand"/> but only if it completely terminates.
        /// </summary>
        /// <param name="step">The <see cref="IInterpreterStep"/> representing the statement nodes.</param>
        /// <param name="context">The <see cref="IInterpreterContext"/> to interprete the statement in.</param>
        /// <param name="segmentStatement">The <see cref="IKrlSplStatement"/> that represents the information of the current spline segment.</param>
        /// <param name="registration">The <see cref="IMotionRegistration"/> in which to register the command and data.</param>
        /// <param name="statementIndex">The index of the statement internally used to differentiate memory access keys.</param>
        /// <param name="command">The finished <see cref="IMotionCommand"/> if it was able to be processed.</param>
        /// <returns><c>true</c> if the statement could be processed successfully, <c>false</c> otherwise (e.g. if requests are required and sent).</returns>
        public static bool ProcessSplineSegmentForBlock(IMutableInterpreterStep step, IInterpreterContext context,
            IKrlSplineSegment segmentStatement, IMotionRegistration registration, int statementIndex,
            out IMotionCommand command)
        {
            // Only the plain and relative SPL statement kinds are accepted; any other segment kind
            // throws before any state is touched.
            if (!(segmentStatement is IKrlSplStatement) && !(segmentStatement is IKrlSplRelStatement))
            {
                throw new ArgumentException("Statement must be of type IKrlSplStatement or of IKrlSplRelStatement.");
            }

            command = null;

            IStructure structure;
            // In block processing the point is evaluated first, against the context memory access,
            // and only then are the assignments evaluated. Standalone Process uses the reverse
            // order.
            if (!segmentStatement.GetPoints().First().TryEvaluate("Segment" + statementIndex + "Point", step,
                context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester,
                out structure))
            {
                return false;
            }

            // The scope is fetched by a key that includes the statement index, so a retried call
            // gets the same scope back rather than a fresh one.
            var splineSegmentMemoryScope = GetOrCreateSplineSegmentMemoryScope(
                "Segment" + statementIndex + "TemporaryScope", step, context.MemoryAccess);
            if (!ProcessSplineAssignments(step, "Segment" + statementIndex + "Assignment", context.Evaluator,
                splineSegmentMemoryScope,
                context.CallResolver, context.InterpreterRequester, segmentStatement))
            {
                // While the assignments are still pending, a parent function stack of type Call
                // gets a SplineSegmentCallMemoryScope that combines the segment scope with its own
                // memory scope. This happens only when that parent differs from the current
                // function stack.
                var parentFunctionStack = (IMutableFunctionStack) context.CallStack.Last();
                if (context.FunctionStack != parentFunctionStack &&
                    parentFunctionStack.Type == FunctionType.Call)
                {
                    parentFunctionStack.SplineSegmentMemoryAccess =
                        new SplineSegmentCallMemoryScope(splineSegmentMemoryScope, parentFunctionStack.MemoryScope);
                }

                return false;
            }

            // The command reads motion data through the segment scope, so the scope must still be
            // alive at this point.
            command = CreateMotionCommand(registration, segmentStatement, context.FunctionStack.Type,
                splineSegmentMemoryScope,
                context.SystemCallManager, context.InterpreterRequester, structure, context.MotionQueue);
            // The scope is disposed only on success; on the false paths above it stays alive so
            // the next attempt can reuse it.
            splineSegmentMemoryScope.Dispose();

            return true;
        }

        /// <inheritdoc />
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Same type guard as in block processing: statements that are neither plain nor
            // relative SPL throw ArgumentException.
            if (!(step.Statement is IKrlSplStatement) && !(step.Statement is IKrlSplRelStatement))
            {
                throw new ArgumentException("Statement must be of type IKrlSplStatement or of IKrlSplRelStatement.");
            }

            var interpreterRequester = context.InterpreterRequester;
            var memoryAccess = context.MemoryAccess;
            var evaluator = context.Evaluator;
            var callResolver = context.CallResolver;

            var motionStatement = (IKrlSplineSegment) step.Statement;

            // step through this statement on both the interpreter and system call layer - the spl statement is a spline segment and thus independend of others.
            step.SetStepBehavior(StepBehavior.StepThrough);

            var splineSegmentMemoryScope = GetOrCreateSplineSegmentMemoryScope("SegmentTemporaryScope", step,
                memoryAccess);
            // Here the assignments are evaluated before the point, and the point is then evaluated
            // inside the segment scope, so it can see those assignments.
            if (!ProcessSplineAssignments(step, "SegmentAssignment", evaluator, splineSegmentMemoryScope, callResolver,
                interpreterRequester, motionStatement))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            IStructure structure;
            if (!motionStatement.GetPoints().First().TryEvaluate("SegmentPoint", step, evaluator,
                splineSegmentMemoryScope, callResolver, interpreterRequester, out structure))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // Waits for motion synchronisation before anything is sent, and only after the
            // assignments and the point have been fully evaluated.
            WaitForMotionSync(step, context, true);

            // If Process runs again for this step, the MotionSent flag in runtime data stops the
            // same motion from being sent a second time.
            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendSingleSplineMotionCommand(context, motionStatement, structure, splineSegmentMemoryScope);
                step.SetRuntimeData("MotionSent", true);
            }

            splineSegmentMemoryScope.Dispose();

            // In InterruptMotion mode the statement does not finish until the motion has
            // completed, unless the context cancellation token ends the wait.
            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Opens its own registration for a single motion and executes it at once; any failure
        /// discards the registration and rethrows the exception.
        /// </summary>
        private static void SendSingleSplineMotionCommand(IInterpreterContext context,
            IKrlSplineSegment motionStatement, IStructure structure, IMemoryAccess memoryAccess)
        {
            var registration = context.MotionQueue.BeginMotionRegistration(motionStatement,
                MotionBlockType.Motion);
            try
            {
                var command = CreateMotionCommand(registration, motionStatement,
                    context.FunctionStack.Type, memoryAccess, context.SystemCallManager,
                    context.InterpreterRequester, structure, context.MotionQueue);

                // The registration is ended before the block is built, because the single-motion
                // block is created from the registration's block id.
                registration.EndRegistration();
                var singleMotionBlock = MotionCommands.SingleMotionBlock(registration.Block.Id, command);
                context.MotionExecution.Execute(singleMotionBlock);
            }
            catch
            {
                registration.Discard();
                throw;
            }
        }

        private static IMotionCommand CreateMotionCommand(IMotionRegistration registration,
            IKrlSplineSegment motionStatement, FunctionType functionStackType, IMemoryAccess memoryAccess,
            ISystemCallManager systemCallManager, IRequester interpreterRequester, IStructure structure, IMutableMotionQueue motionQueue)
        {
            // The target is registered with the function stack type, and the command created below
            // is attached to that target.
            var motionTarget = registration.RegisterTarget(motionStatement, functionStackType);

            var motionData = GetMotionData(memoryAccess, systemCallManager, interpreterRequester, motionQueue, MotionDataRequestMode.SplineSegment);

            bool isCartesianPosition = structure.IsCartesianPosition();

            // Cartesian points become an E6Pos target, which also receives the memory access and
            // the requester; all other points become an E6Axis joints target.
            var targetDescription = isCartesianPosition
                ? (IMotionTargetDescription) new CartesianTargetDescription(
                    ((IE6Pos) structure.ConvertTo<E6Pos>().Clone()), memoryAccess,
                    interpreterRequester)
                : new JointsTargetDescription(((IE6Axis) structure.ConvertTo<E6Axis>().Clone()));

            targetDescription.Approximation1 = ToApproxCriteria(motionStatement.BlendingParameter);
            // The second approximation is always set to none for spline segments.
            targetDescription.Approximation2 = ToApproxCriteria(BlendingParameters.None);
            targetDescription.TargetType = GetTargetType(motionStatement, isCartesianPosition);

            // A segment without its own blending falls back to the blending of its enclosing
            // SplineBlock. For example, a segment with no blending inside a block that has
            // blending takes the block's value; outside a SplineBlock it stays none.
            if (targetDescription.Approximation1 == ApproximationCriteria.None)
            {
                var block = motionStatement.Block as SplineBlock;
                if (block != null)
                {
                    targetDescription.Approximation1 = ToApproxCriteria(block.BlendingParameter);
                }
            }
            // The cast matches the description built above, so each Spl overload receives the
            // description type it expects.
            IMotionCommand command = isCartesianPosition
                ? MotionCommands.Spl(motionTarget.Target.Id, motionData, (ICartesianTargetDescription) targetDescription)
                : MotionCommands.Spl(motionTarget.Target.Id, motionData, (IJointsTargetDescription) targetDescription);

            motionTarget.AssignCommand(command);

            return command;
        }

        private static TargetType GetTargetType(IKrlSplineSegment motionStatement, bool isCartesianPosition)
        {
            var relSpl = motionStatement as IKrlRelativeSplineStatement;
            if (relSpl != null)
            {
                // A relative Cartesian target maps to Tool when the direction is Tool and to Base
                // otherwise. A relative joint target maps to Relative, and a non-relative
                // statement maps to Absolute.
                return isCartesianPosition
                    ? relSpl.RelativeDirection == RelativeType.Tool ? TargetType.Tool : TargetType.Base
                    : TargetType.Relative;
            }

            return TargetType.Absolute;
        }
    }
}
