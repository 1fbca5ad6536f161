/*
 * Interprets SCIRC and SCIRC_REL segments in two ways. Process runs one as a standalone motion,
 * and ProcessSplineSegmentForBlock builds one segment of a spline block. Both evaluate the help
 * point, target point, optional angle and the segment's spline assignments, and return false or
 * PartiallyProcessed when evaluation can't finish yet. Assignments go into a temporary segment
 * memory scope. CreateMotionCommand reads motion data through that scope, so it is disposed only
 * after the command exists. CreateMotionCommand registers the target, builds the SCirc command and
 * assigns it. The standalone path then executes it in a single-motion block, while the block path
 * returns it to its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Spline;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    [StatementType(typeof(SCirc), typeof(IKrlSCircStatement), typeof(SCircRel), typeof(IKrlSCircRelStatement))]
    internal class CircularSplineInterpreter : MotionInterpreterBase
    {
        /// <summary>
        /// Reads the angle from either statement type. A missing angle, or any other segment type,
        /// yields a null angle and true. False means the angle expression could not be evaluated
        /// yet.
        /// </summary>
        private static bool ProcessAngle(IMutableInterpreterStep step, IKrlSplineSegment statement,
            IInterpreterContext context, string keyName, out double? angle)
        {
            IKrlAddition angleExpression;
            switch (statement)
            {
                case IKrlSCircStatement circStatement:
                    angleExpression = circStatement.Angle;
                    break;
                case IKrlSCircRelStatement circRelStatement:
                    angleExpression = circRelStatement.Angle;
                    break;
                default:
                    angleExpression = null;
                    break;
            }

            angle = null;
            if (angleExpression == null) return true;

            double angleValue;
            if (!angleExpression.TryEvaluate(keyName, step, context, out angleValue)) return false;

            angle = angleValue;
            return true;
        }

        /// <summary>
        ///     Processes the points.
        /// </summary>
        private static bool ProcessPoints(IMutableInterpreterStep step, IInterpreterContext context,
            IKrlSplineSegment segmentStatement, int statementIndex, out IStructure helpPoint, out IStructure point)
        {
            point = null;

            // The first point is evaluated as the help point and the second as the target; a list
            // with fewer than two entries throws on indexing. Keys carry the segment index, so
            // index 2 uses Segment2HelpPoint and Segment2Point.
            List<IKrlGeometricExpression> ptpStatementPoints =
                segmentStatement.GetPoints().ToList();

            if (!ptpStatementPoints[0].TryEvaluate(string.Format("Segment{0}HelpPoint", statementIndex), step, context,
                out helpPoint))
                return false;

            if (!ptpStatementPoints[1].TryEvaluate(string.Format("Segment{0}Point", statementIndex), step, context, out point))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false with a null command when the caller must retry later. Returns true with
        /// the registered SCirc command when the segment is fully evaluated.
        /// </summary>
        public static bool ProcessSplineSegmentForBlock(IMutableInterpreterStep step, IInterpreterContext context,
            IKrlSplineSegment segmentStatement, IMotionRegistration registration, int statementIndex,
            out IMotionCommand command)
        {
            if (
                !(segmentStatement is IKrlSCircStatement ||
                  segmentStatement is IKrlSCircRelStatement))
            {
                throw new ArgumentException(
                    "Statement must be of type IKrlSCircStatement or of IKrlSCircRelStatement.");
            }
            command = null;

            IStructure point;
            IStructure helpPoint;
            if (!ProcessPoints(step, context, segmentStatement, statementIndex, out helpPoint, out point))
                return false;

            double? angle;
            if (!ProcessAngle(step, segmentStatement, context, $"Angle{statementIndex}", out angle)) return false;

            // The scope key carries the segment index, so each segment in a block gets its own
            // temporary scope.
            var splineSegmentMemoryScope = GetOrCreateSplineSegmentMemoryScope(
                string.Format("Segment{0}TemporaryScope", statementIndex), step, context.MemoryAccess);

            if (
                !ProcessSplineAssignments(step, string.Format("Segment{0}Assignment", statementIndex),
                    context.Evaluator,
                    splineSegmentMemoryScope, context.CallResolver, context.InterpreterRequester, segmentStatement))
            {
                // Assignment evaluation is unfinished here. If the last frame on the call stack is
                // a Call frame other than the current function stack, that frame gets a
                // SplineSegmentCallMemoryScope. This scope combines the segment scope with the
                // frame's own memory scope.
                var stack = (IMutableFunctionStack) context.CallStack.Last();
                if (!ReferenceEquals(context.FunctionStack, stack) && stack.Type == FunctionType.Call)
                {
                    stack.SplineSegmentMemoryAccess =
                        new SplineSegmentCallMemoryScope(splineSegmentMemoryScope, stack.MemoryScope);
                }

                return false;
            }

            command = CreateMotionCommand(registration, segmentStatement, context, splineSegmentMemoryScope,
                helpPoint, point,
                angle);
            // Disposed only after CreateMotionCommand has read motion data through it. On the
            // false paths above it is not disposed here.
            splineSegmentMemoryScope.Dispose();

            return true;
        }

        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!((step.Statement is IKrlSCircStatement) || step.Statement is IKrlSCircRelStatement))
                throw new ArgumentException("Statement must be of type IKrlSCircStatement or of IKrlSCircRelStatement.");

            var motionStatement = step.Statement as IKrlMovementStatement;
            if (motionStatement != null && motionStatement.NoPointSpecified)
                throw new InterpreterException(InterpreterError.InvalidPointData);

            step.SetStepBehavior(StepBehavior.StepThrough);

            var segmentStatement = (IKrlSplineSegment) step.Statement;

            IStructure point;
            IStructure helpPoint;
            // The first out argument lands in local point and the second in helpPoint. So point
            // holds the help point and helpPoint holds the target. SendSingleSplineMotionCommand
            // takes the help point first, which swaps them back. Changing either argument order
            // alone would exchange the two positions.
            if (!ProcessPoints(step, context, segmentStatement, 0, out point, out helpPoint))
                return StatementProcessResult.PartiallyProcessed;

            // The spline assignments go into a temporary segment scope, as in a spline block, so
            // they apply to this motion only.
            var splineSegmentMemoryScope = GetOrCreateSplineSegmentMemoryScope("SegmentTemporaryScope", step,
                context.MemoryAccess);
            if (
                !ProcessSplineAssignments(step, "SegmentAssignment", context.Evaluator, splineSegmentMemoryScope,
                    context.CallResolver, context.InterpreterRequester, segmentStatement))
            {
                // An unfinished assignment returns PartiallyProcessed without disposing the
                // segment scope.
                return StatementProcessResult.PartiallyProcessed;
            }

            double? angle;
            if (!ProcessAngle(step, segmentStatement, context, "Angle", out angle))
                return StatementProcessResult.PartiallyProcessed;

            // The sync wait passes true here, where the CIRC interpreter passes false.
            WaitForMotionSync(step, context, true);

            // The MotionSent flag keeps a rerun of this step from registering and sending the
            // motion again.
            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendSingleSplineMotionCommand(context, segmentStatement, point, helpPoint, angle,
                    splineSegmentMemoryScope);
                step.SetRuntimeData("MotionSent", true);
            }

            // Disposed after sending, because the command's motion data was read through this
            // scope.
            splineSegmentMemoryScope.Dispose();

            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static IMotionCommand CreateMotionCommand(IMotionRegistration registration,
            IKrlSplineSegment motionStatement,
            IInterpreterContext context, IMemoryAccess memoryAccess, IStructure helpPoint, IStructure point,
            double? angle)
        {
            var targetRegistration = registration.RegisterTarget(motionStatement, context.FunctionStack.Type);
            // Motion data is requested in SplineSegment mode through the passed memory access
            // rather than context.MemoryAccess.
            var motionData = GetMotionData(memoryAccess, context.SystemCallManager, context.InterpreterRequester, context.MotionQueue, MotionDataRequestMode.SplineSegment);
            // Only the first approximation comes from the segment; the second is always None.
            var targetPosition = new CartesianTargetDescription(
                (IE6Pos) point.ConvertTo<E6Pos>().Clone(), memoryAccess, context.InterpreterRequester)
            {
                Approximation1 = ToApproxCriteria(motionStatement.BlendingParameter),
                Approximation2 = ToApproxCriteria(BlendingParameters.None),
                TargetType = GetTargetType(motionStatement)
            };

            var helpPosition = new CartesianTargetDescription(
                (IE6Pos) helpPoint.ConvertTo<E6Pos>().Clone(), memoryAccess, context.InterpreterRequester);

            // Adjust blending if spline context wants to overwrite
            if (targetPosition.Approximation1 == ApproximationCriteria.None)
            {
                // When the segment has no blending of its own, a SplineBlock that owns it supplies
                // its blending parameter. A standalone segment, or a block of another type, keeps
                // None.
                var splineBlock = motionStatement.Block as SplineBlock;
                if (splineBlock != null)
                    targetPosition.Approximation1 = ToApproxCriteria(splineBlock.BlendingParameter);
            }

            var motionCommand =
                MotionCommands.SCirc(targetRegistration.Target.Id, motionData, targetPosition,
                    helpPosition, angle);

            targetRegistration.AssignCommand(motionCommand);

            return motionCommand;
        }

        private static TargetType GetTargetType(IKrlSplineSegment motionStatement)
        {
            var relativeStatement = motionStatement as IKrlRelativeSplineStatement;
            if (relativeStatement != null)
            {
                // A relative segment maps the Tool direction to Tool and every other direction to
                // Base. Non-relative segments get Absolute.
                return relativeStatement.RelativeDirection == RelativeType.Tool
                    ? TargetType.Tool
                    : TargetType.Base;
            }
            return TargetType.Absolute;
        }

        private void SendSingleSplineMotionCommand(IInterpreterContext context, IKrlSplineSegment motionStatement,
            IStructure helpPoint, IStructure point, double? angle, IMemoryAccess memoryAccess)
        {
            var motionRegistration = context.MotionQueue.BeginMotionRegistration(motionStatement,
                MotionBlockType.Motion);
            try
            {
                var ptpMotionCommand = CreateMotionCommand(motionRegistration, motionStatement, context,
                    memoryAccess, helpPoint, point, angle);

                // Here registration ends after the target is registered and the command is created
                // and assigned.
                motionRegistration.EndRegistration();

                var singleMotionMotionCommandBlock =
                    MotionCommands.SingleMotionBlock(motionRegistration.Block.Id, ptpMotionCommand);

                context.MotionExecution.Execute(singleMotionMotionCommandBlock);
            }
            catch
            {
                // Any failure discards the registration and rethrows, so no partial block stays in
                // the motion queue.
                motionRegistration.Discard();
                throw;
            }
        }
    }
}
