/*
 * Provides the helpers shared by motion statement interpreters. It marks steps as motion commands
 * and builds motion data carrying a motion sync. That sync comes either from the queue's
 * NextMotionSync (classic motions) or from the $Sync_Id and $Sync_List variables (spline
 * segments). It also maps blending parameters to approximation criteria and keeps spline segment
 * scopes and assignment progress in step runtime data so partial processing can resume. A sync is
 * read twice per motion: once without reset by WaitForMotionSync before sending, then with reset
 * by GetMotionData while the command is built. Handlers therefore wait on the same sync that is
 * attached to the motion and then consumed.
 */
#region using

using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Spline;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Processing.SystemCalls;
using BelneVel.KrlInterpreter.Stacks;

#endregion

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Basic behavior of a motion interpreter.
    /// </summary>
    internal abstract class MotionInterpreterBase : StatementInterpreter
    {
        /// <summary>
        /// Initializes a step.
        /// </summary>
        /// <param name="step">Step that has to be initialized.</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            base.InitializeStep(step);

            // Flags every step handled by a derived interpreter as a motion command.
            step.SetIsMotionCommand(true);
        }

        /// <summary>
        /// Prepares the motion data.
        /// </summary>
        protected static IMotionData GetMotionData(
            IMemoryAccess memoryAccess, ISystemCallManager systemCallManager, IRequester requester,
            IMutableMotionQueue motionQueue, MotionDataRequestMode motionDataRequest)
        {
            // Classic motions take the queue's pending sync and clear it (reset true), so the next
            // motion starts without one.
            if (motionDataRequest == MotionDataRequestMode.ClassicMotion)
            {
                return new MotionData(memoryAccess, requester)
                {
                    MotionSynchronization =
                        GetClassicMotionSynchronization(motionQueue, true)
                };
            }

            // A classic sync still pending when spline motion data is requested is an error rather
            // than being silently dropped or merged.
            if (motionQueue.NextMotionSync != null)
            {
                throw new InterpreterException(InterpreterError.SyncFollowedBySplineNotAllowed);
            }

            // Only SplineSegment mode clears the sync variables after reading them; any other
            // non-classic mode reads them and leaves them set.
            bool reset = motionDataRequest == MotionDataRequestMode.SplineSegment;
            return new MotionData(memoryAccess, requester)
            {
                MotionSynchronization =
                    GetSplineMotionSynchronization(memoryAccess, systemCallManager, requester, reset)
            };
        }

        /// <summary>
        /// One-to-one mapping of blending parameters to approximation criteria; an unlisted value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected static ApproximationCriteria ToApproxCriteria(BlendingParameters blendingParameters)
        {
            switch (blendingParameters)
            {
                case BlendingParameters.None:
                    return ApproximationCriteria.None;
                case BlendingParameters.C_Dis:
                    return ApproximationCriteria.CDIS;
                case BlendingParameters.C_Vel:
                    return ApproximationCriteria.CVEL;
                case BlendingParameters.C_Ori:
                    return ApproximationCriteria.CORI;
                case BlendingParameters.C_Ptp:
                    return ApproximationCriteria.CPTP;
                case BlendingParameters.C_Spl:
                    return ApproximationCriteria.CSPL;
                case BlendingParameters.C_Apx:
                    return ApproximationCriteria.CAPX;
                default:
                    throw new ArgumentOutOfRangeException("blendingParameters", blendingParameters, null);
            }
        }

        /// <summary>
        /// The first call for a key creates a scope over originalMemoryAccess and stores it on the
        /// step. Later calls return the stored scope and ignore the memory access passed in.
        /// </summary>
        protected static SplineSegmentMemoryScope GetOrCreateSplineSegmentMemoryScope(
            string keyName, IMutableInterpreterStep step, IMemoryAccess originalMemoryAccess)
        {
            SplineSegmentMemoryScope motionSegmentTemporaryScope;
            bool resumingStatement = step.RuntimeData.TryGetValue(
                keyName,
                out motionSegmentTemporaryScope);

            if (!resumingStatement)
            {
                motionSegmentTemporaryScope = new SplineSegmentMemoryScope(
                    originalMemoryAccess);
                step.SetRuntimeData(keyName, motionSegmentTemporaryScope);
            }

            return motionSegmentTemporaryScope;
        }

        /// <summary>
        /// Runs assignments in order and records each finished one under
        /// "{keyName}{index}Completed". It returns false at the first one still evaluating, leaving
        /// later ones untouched. For example, with key "SegmentAssignment" and the second of three
        /// pausing, index 0 is marked done. The next call skips index 0 and resumes index 1 under
        /// "SegmentAssignment1".
        /// </summary>
        protected static bool ProcessSplineAssignments(
            IMutableInterpreterStep step, string keyName, IEvaluator evaluator, IMemoryAccess memoryAccess,
            ICallResolver callResolver, IRequester interpreterRequester, IAssignmentHolder motionStatement)
        {
            for (int index = 0; index < motionStatement.Assignments.Count; index++)
            {
                bool assignmentEvaluated = step.RuntimeData.ContainsKey(
                    string.Format("{0}{1}Completed", keyName, index));

                if (!assignmentEvaluated)
                {
                    IMemoryValue memoryValue;
                    object obj;
                    if (!motionStatement.Assignments[index]
                        .TryEvaluateAssignment(
                            $"{keyName}{index}", step, evaluator,
                            memoryAccess, callResolver, interpreterRequester,
                            out memoryValue, out obj))
                    {
                        return false;
                    }

                    // The value is written only after evaluation succeeded, and the completed
                    // marker is set right after, so each assignment is applied at most once per
                    // step.
                    memoryValue.SetValue(obj, interpreterRequester);
                    step.SetRuntimeData(string.Format("{0}{1}Completed", keyName, index), true);
                }
            }

            return true;
        }

        /// <summary>
        /// Same mapping as the spline overload, driven by MovementBase.IsRelative and
        /// RelativeDirection.
        /// </summary>
        protected static TargetType GetTargetType(MovementBase motionStatement, bool isCartesianPosition)
        {
            if (!motionStatement.IsRelative)
            {
                return TargetType.Absolute;
            }

            if (!isCartesianPosition)
            {
                return TargetType.Relative;
            }

            if (motionStatement.RelativeDirection != RelativeType.Tool)
            {
                return TargetType.Base;
            }

            return TargetType.Tool;
        }

        /// <summary>
        /// Clears $Sync_Id to an empty string and $Sync_List to 0, each only if the variable exists
        /// in this memory.
        /// </summary>
        protected static void ResetSplineSync(IMemoryAccess memoryAccess, IRequester requester)
        {
            if (memoryAccess.Contains("$Sync_Id"))
            {
                memoryAccess.GetValue<IArray>(
                    "$Sync_Id",
                    requester).SetStringValue(string.Empty, true);
            }

            if (memoryAccess.Contains("$Sync_List"))
            {
                memoryAccess.SetValue("$Sync_List", 0, requester);
            }
        }

        /// <summary>
        /// Does nothing when no sync is pending; otherwise every registered motion sync handler is
        /// called in turn with an invocation context built from the interpreter context and the
        /// step.
        /// </summary>
        protected static void WaitForMotionSync(
            IMutableInterpreterStep step, IInterpreterContext interpreterContext, bool isSpline)
        {
            var motionSynchronization = GetMotionSync(interpreterContext, isSpline);
            if (motionSynchronization == null)
            {
                return;
            }

            var invocationContext = InvocationContext.FromInterpreterContext(interpreterContext, step);
            foreach (var motionSyncHandler in interpreterContext.Interpreter.SystemCallManager
                .GetMotionSyncHandlers())
            {
                motionSyncHandler.WaitForMotionSync(invocationContext, motionSynchronization);
            }
        }

        private static IMotionSync GetMotionSync(IInterpreterContext interpreterContext, bool isSpline)
        {
            if (!isSpline)
            {
                return GetClassicMotionSynchronization(interpreterContext.MotionQueue, false);
            }

            return GetSplineMotionSynchronization(
                interpreterContext.MemoryAccess, interpreterContext.SystemCallManager,
                interpreterContext.InterpreterRequester, false);
        }

        /// <summary>
        /// Returns null when either variable is missing or $Sync_Id is empty or whitespace. A
        /// $Sync_List of 0 is passed on as 3. With reset, both variables are cleared after their
        /// values have been read, so the returned sync still carries the old values.
        /// </summary>
        private static IMotionSync GetSplineMotionSynchronization(
            IMemoryAccess memoryAccess, ISystemCallManager systemCallManager, IRequester requester, bool reset)
        {
            IArray syncId;
            if (!memoryAccess.TryGetValue("$Sync_Id", requester, out syncId))
            {
                return null;
            }

            int syncList;
            if (!memoryAccess.TryGetValue("$Sync_List", requester, out syncList))
            {
                return null;
            }

            string syncFunc = syncId.GetStringValue();
            if (string.IsNullOrWhiteSpace(syncFunc))
            {
                return null;
            }

            if (syncList == 0)
            {
                syncList = 3;
            }

            if (reset)
            {
                memoryAccess.GetValue<IArray>("$Sync_Id", requester)
                    .SetStringValue(string.Empty, true);
                memoryAccess.SetValue("$Sync_List", 0, requester);
            }

            return new MotionSync(syncFunc, syncList, memoryAccess, systemCallManager);
        }

        /// <summary>
        /// Returns a clone of the pending sync so later changes to the queue's instance do not
        /// affect it; with reset the queue's pending sync is cleared.
        /// </summary>
        private static IMotionSync GetClassicMotionSynchronization(IMutableMotionQueue motionQueue, bool reset)
        {
            if (motionQueue.NextMotionSync == null)
            {
                return null;
            }

            var motionSync = (IMotionSync)motionQueue.NextMotionSync.Clone();
            if (reset)
            {
                motionQueue.NextMotionSync = null;
            }

            return motionSync;
        }
    }
}
