/*
 * Executes a spline block as one motion by processing its block-level assignments, turning each
 * contained segment into a motion command, and sending all commands together as a single spline or
 * PTP spline command block. Process can stop with PartiallyProcessed at several points and be
 * called again for the same step, so the open motion registration, each segment's finished command
 * and the sent flag are kept in the step's runtime data and reused. ProcessSegmentStatements walks
 * the segments in order and ProcessSegmentStatement dispatches each to the matching segment
 * interpreter. SendMotionCommand closes the registration, executes the block and resets spline
 * sync, discarding the registration if anything throws.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Processing a spline block statement.
    /// </summary>
    [StatementType(typeof(SplineBlock), typeof(IKrlSplineBlock), typeof(PtpSplineBlock), typeof(IKrlPtpSplineBlock))]
    class SplineBlockInterpreter : MotionInterpreterBase
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var splineBlockStatement = step.Statement as IKrlSplineBlock;

            if (splineBlockStatement == null)
            {
                throw new ArgumentException("Statement must be of type IKrlSplineBlock.");
            }

            step.SetStepBehavior(StepBehavior.StepThrough);

            // Block assignments are written through the context's memory access, not through a
            // temporary scope as single spline segments use.
            if (!ProcessSplineAssignments(step, "BlockAssignment", context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, splineBlockStatement))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // The registration is created once and stored, so repeat calls after a partial result
            // keep registering segments into the same queue block.
            if (!step.RuntimeData.TryGetValue("Registration", out IMotionRegistration registration))
            {
                registration = context.MotionQueue.BeginMotionRegistration(splineBlockStatement, MotionBlockType.Motion);

                step.SetRuntimeData("Registration", registration);
            }

            // Segments are handled one by one; the first unfinished segment ends this call, and
            // segments finished earlier are taken from runtime data on the next call.
            if (!ProcessSegmentStatements(step, context, registration, ((ISplineBlockInternals)splineBlockStatement).Statements, out List<IMotionCommand> motionCommands))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            WaitForMotionSync(step, context, true);

            if (!step.RuntimeData.ContainsKey("MotionSent"))
            {
                SendMotionCommand(context, registration, splineBlockStatement, motionCommands);

                step.SetRuntimeData("MotionSent", true);
            }

            // In a BAS(#INTERRUPT) mode, the interpreter should wait until the motion stops.

            if (context.MotionQueue.MotionMode == MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Collects the commands of all segments in statement order and returns false as soon as a
        /// segment is not finished. Each finished segment's result is cached under
        /// "Segment{i}MotionCommand", so on a repeat call segments 0..k-1 are not processed again.
        /// Segments that produce no command are cached as null and left out of the list, so for a
        /// block of a comment and two SPTP segments the list holds two commands.
        /// </summary>
        private static bool ProcessSegmentStatements(IMutableInterpreterStep step, IInterpreterContext context, IMotionRegistration registration, StatementList statements, out List<IMotionCommand> commands)
        {
            commands = new List<IMotionCommand>(statements.Count);

            for (var i = 0; i < statements.Count; i++)
            {
                var motionCommandIndex = $"Segment{i}MotionCommand";

                // A cached null still counts as present, so non-motion entries are skipped without
                // being dispatched again.
                if (step.RuntimeData.TryGetValue(motionCommandIndex, out IMotionCommand motionCommand))
                {
                    if (motionCommand != null)
                    {
                        commands.Add(motionCommand);
                    }
                    continue;
                }

                // On false nothing is cached for this index, so this segment is processed again on
                // the next call.
                if (!ProcessSegmentStatement(step, context, registration, statements[i], i, out motionCommand))
                {
                    return false;
                }

                step.SetRuntimeData(motionCommandIndex, motionCommand);

                if (motionCommand != null)
                {
                    commands.Add(motionCommand);
                }
            }

            return true;
        }

        /// <summary>
        /// Selects the segment interpreter by statement type and passes the block's registration
        /// and the segment index; the return value and command follow the contract of each
        /// ProcessSplineSegmentForBlock.
        /// </summary>
        private static bool ProcessSegmentStatement(IMutableInterpreterStep step, IInterpreterContext context, IMotionRegistration registration, IKrlStatement statement, int index, out IMotionCommand command)
        {
            switch (statement)
            {
                // Plain and relative SPTP segments both go to PtpSplineInterpreter, which decides
                // the target type from the statement itself.
                case IKrlSPtpStatement statementPtpElement:
                    {
                        return PtpSplineInterpreter.ProcessSplineSegmentForBlock(step, context, statementPtpElement, registration, index, out command);
                    }
                case IKrlSPtpRelStatement statementPtpRelElement:
                    {
                        return PtpSplineInterpreter.ProcessSplineSegmentForBlock(step, context, statementPtpRelElement, registration, index, out command);
                    }
                case IKrlSplStatement statementSplElement:
                    {
                        return SplInterpreter.ProcessSplineSegmentForBlock(step, context, statementSplElement, registration, index, out command);
                    }
                case IKrlSplRelStatement statementSplRelElement:
                    {
                        return SplInterpreter.ProcessSplineSegmentForBlock(step, context, statementSplRelElement, registration, index, out command);
                    }
                case IKrlSLinStatement statementSlinElement:
                    {
                        return LinearSplineInterpreter.ProcessSplineSegmentForBlock(step, context, statementSlinElement, registration, index, out command);
                    }
                case IKrlSLinRelStatement statementSlinRelElement:
                    {
                        return LinearSplineInterpreter.ProcessSplineSegmentForBlock(step, context, statementSlinRelElement, registration, index, out command);
                    }
                case IKrlSCircStatement statementScircElement:
                    {
                        return CircularSplineInterpreter.ProcessSplineSegmentForBlock(step, context, statementScircElement, registration, index, out command);
                    }
                case IKrlSCircRelStatement statementScircRelElement:
                    {
                        return CircularSplineInterpreter.ProcessSplineSegmentForBlock(step, context, statementScircRelElement, registration, index, out command);
                    }
                // Trigger, STOP WHEN and constant velocity statements are also handed the
                // registration and index and may add commands to the block.
                case SplTrigger splTriggerElement:
                    {
                        return TriggerInterpreter.ProcessSplineSegmentForBlock(step, context, splTriggerElement, registration, index, out command);
                    }
                case IKrlStopWhen stopWhenSplStatement:
                    {
                        return StopWhenInterpreter.ProcessSplineSegmentForBlock(step, context, stopWhenSplStatement, registration, index, out command);
                    }
                case IKrlConstVelStatement statementConstVelElement:
                    {
                        return ConstVelInterpreter.ProcessSplineSegmentForBlock(step, context, statementConstVelElement, registration, index, out command);
                    }

                // Statements which are not stored in the motion queue.

                case SplEntryComment _:
                case SplEntryFold _:
                case SplEntryFoldEnd _:
                    {
                        command = null;

                        return true;
                    }

                // Time block statements abort the whole block with NotSupportedException.
                case TimeBlockStart _:
                case TimeBlockEnd _:
                case TimeBlockPart _:
                    {
                        throw new NotSupportedException("Statement " + statement.GetType().Name + " not supported yet.");
                    }
                // Any other statement type inside a spline block is reported as unexpected.
                default:
                    {
                        throw new InvalidOperationException(string.Format("Unexpected statement type {0}.", statement.GetType()));
                    }
            }
        }

        /// <summary>
        /// Closes the registration and executes all collected segment commands as one block; the
        /// block kind follows the statement, so a PTP spline block produces a PTP spline command
        /// block and any other spline block a plain spline block.
        /// </summary>
        private static void SendMotionCommand(IInterpreterContext context, IMotionRegistration registration, IKrlSplineBlock splineBlockStatement, IEnumerable<IMotionCommand> motionCommands)
        {
            try
            {
                registration.EndRegistration();

                // Motion data for the whole block is read in SplineBlock mode from the context's
                // memory access, which already holds the block assignments.
                var motionData = GetMotionData(context.MemoryAccess, context.SystemCallManager, context.InterpreterRequester, context.MotionQueue, MotionDataRequestMode.SplineBlock);

                var isPtpSplineBlock = splineBlockStatement is IKrlPtpSplineBlock;

                var motionCommandBlock = !isPtpSplineBlock ? (IMotionCommandBlock)MotionCommands.SplineBlock(registration.Block.Id, motionData, motionCommands) : MotionCommands.PtpSplineBlock(registration.Block.Id, motionData, motionCommands);

                context.MotionExecution.Execute(motionCommandBlock);

                // Spline sync is reset only after the block has been executed; if Execute throws,
                // this reset is skipped and the catch block runs instead.
                ResetSplineSync(context.MemoryAccess, context.InterpreterRequester);
            }
            catch
            {
                // The registration is discarded and the original exception rethrown.
                registration.Discard();

                throw;
            }
        }
    }
}
