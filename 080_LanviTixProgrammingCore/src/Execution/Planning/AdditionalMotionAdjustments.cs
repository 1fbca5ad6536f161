/*
 * Runs the additional actions of a planned motion at the matching points of RCS motion execution.
 * Activate first detaches the execution's previous instance. For VC motion execution it runs every
 * action at once; otherwise it creates an instance that runs Initial actions immediately and then
 * subscribes to three RCS motion events. Each handler finds the current planned target through a
 * counter that only BeforeSetNextTarget advances, so all three events share one position in the
 * plan. Once that position passes the last target, the next event unsubscribes the instance.
 */
using System.Linq;
using Landalia.Logging;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D.Rrs.Landalia;
using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    internal class AdditionalMotionAdjustments
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<AdditionalMotionAdjustments>();
        private readonly IRcsMotionEvents rcsMotionEvents;
        private readonly IRrsLandaliaMotionController rrsLandaliaMotionController;
        private readonly PlannedMotion plannedMotion;
        /// <summary>
        /// Number of BeforeSetNextTarget events handled so far; every handler uses it as the index
        /// into PlannedTargets.
        /// </summary>
        private int setNextTargetCallCount;

        private AdditionalMotionAdjustments(PlannedMotion plannedMotion, IRrsLandaliaMotionController rrsLandaliaMotionController, IRcsMotionEvents rcsMotionEvents)
        {
            this.plannedMotion = plannedMotion;
            this.rrsLandaliaMotionController = rrsLandaliaMotionController;
            this.rcsMotionEvents = rcsMotionEvents;
            setNextTargetCallCount = 0;

            // Initial actions run during construction, before any handler is attached, so they
            // never wait for an RCS event.
            ExecuteInitialActions();

            // Until BeforeSetNextTarget advances the counter, select-motion-type and
            // linked-object-frame events are matched to the same target that it will handle next.
            rcsMotionEvents.BeforeSelectMotionType += OnBeforeSelectMotionType;
            rcsMotionEvents.BeforeSetNextTarget += OnBeforeSetNextTarget;
            rcsMotionEvents.AfterModifyLinkedObjectFrame += OnAfterModifyLinkedObjectFrame;
        }

        /// <summary>
        /// Static, so it holds the most recently created instance across all motion executions,
        /// unlike the per-execution reference set below.
        /// </summary>
        internal static AdditionalMotionAdjustments CurrentAdjustments { get; private set; }

        public static void Activate(PlannedMotion plannedMotion, LanviTixMotionExecution lanviTixMotionExecution)
        {
            // Only this robot's previous instance is detached; other robots' motions keep theirs.
            lanviTixMotionExecution.CurrentAdditionalMotionAdjustments?.Unregister();

            if (lanviTixMotionExecution.IsVcMotionExecution)
            {
                // Every action of every target runs here in plan order, whatever its
                // ExecutionTime; no events are subscribed and CurrentAdjustments is left
                // unchanged.
                ExecuteAllActions(plannedMotion);
                return;
            }

            // A later activation replaces the reference; the previous instance is detached
            // from its events first.
            CurrentAdjustments = new AdditionalMotionAdjustments(plannedMotion,
                lanviTixMotionExecution.RrsLandaliaMotionController,
                lanviTixMotionExecution.RcsMotionEvents);
            lanviTixMotionExecution.CurrentAdditionalMotionAdjustments = CurrentAdjustments;
        }

        private static void BeforeSelectMotionType(PlannedMotionTarget target)
        {
            // handle only the actions with a matching  MotionActionExecutionTime
            foreach (var action in target.AdditionalMotionActions
                .Where(a => a.ExecutionTime == MotionActionExecutionTime.BeforeRcsSelectMotionType))
            {
                action.Execute();
            }
        }

        /// <summary>
        /// Execute skips actions that already ran, so this never repeats one.
        /// </summary>
        private static void ExecuteAllActions(PlannedMotion plannedMotion)
        {
            foreach (var target in plannedMotion.PlannedTargets)
            {
                foreach (var action in target.AdditionalMotionActions)
                {
                    action.Execute();
                }
            }
        }

        /// <summary>
        /// After this the instance reacts to no further RCS events; it is called from Activate and
        /// from any handler that finds no target left.
        /// </summary>
        private void Unregister()
        {
            rcsMotionEvents.BeforeSelectMotionType -= OnBeforeSelectMotionType;
            rcsMotionEvents.BeforeSetNextTarget -= OnBeforeSetNextTarget;
            rcsMotionEvents.AfterModifyLinkedObjectFrame -= OnAfterModifyLinkedObjectFrame;
        }

        private void ExecuteInitialActions()
        {
            foreach (var target in plannedMotion.PlannedTargets)
            {
                foreach (var action in target.AdditionalMotionActions.Where(
                    a => a.ExecutionTime == MotionActionExecutionTime.Initial))
                {
                    action.Execute();
                }
            }
        }

        private void OnBeforeSelectMotionType(object sender, RcsMotionCallEventArgs e)
        {
            // With no target left, the event's actions are skipped and the instance detaches
            // itself; the other two handlers follow the same rule.
            if (TryGetMotionTarget(out var target))
            {
                BeforeSelectMotionType(target);
                return;
            }

            Unregister();
        }

        private void OnAfterModifyLinkedObjectFrame(object sender, RcsMotionCallEventArgs e)
        {
            if (TryGetMotionTarget(out var target))
            {
                AfterModifyLinkedObjectFrame(target);
                return;
            }

            Unregister();
        }

        private void AfterModifyLinkedObjectFrame(PlannedMotionTarget target)
        {
            // handle only the actions with a matching  MotionActionExecutionTime
            foreach (var action in target.AdditionalMotionActions.Where(
                a => a.ExecutionTime == MotionActionExecutionTime.AfterRcsModifyLinkedObjectFrame))
            {
                action.Execute();
            }
        }

        private void OnBeforeSetNextTarget(object sender, RcsMotionCallEventArgs e)
        {
            if (TryGetMotionTarget(out var target))
            {
                // The counter is raised only after the target is handled, so its actions still see
                // this target as current.
                BeforeSetNextTarget(target);
                setNextTargetCallCount++; // to track planned targets
                return;
            }

            Unregister();
        }

        private void BeforeSetNextTarget(PlannedMotionTarget target)
        {
            // Constant-velocity commands go to the controller before the target's
            // BeforeRcsSetNextTarget actions run.
            SetConstantVelocity(target.ConstantVelocity);

            // handle only the actions with a matching  MotionActionExecutionTime
            foreach (var action in target.AdditionalMotionActions
                .Where(a => a.ExecutionTime == MotionActionExecutionTime.BeforeRcsSetNextTarget))
            {
                action.Execute();
            }
        }

        private void SetConstantVelocity(IList<IConstantVelocityMotionCommand> constantVelocity)
        {
            // A null or empty list sends nothing to the controller.
            if (constantVelocity == null || constantVelocity.Count == 0) return;

            foreach (var cv in constantVelocity)
            {
                // Filled by the controller through ref; it is only logged, and only when the call
                // returns false.
                var status = 0;
                // Percentage velocity is passed as true and OnStart as 1 or 0; a failed command is
                // logged and the loop goes on with the rest, without throwing.
                if (!rrsLandaliaMotionController.SetSplineConstvel(
                    cv.ConstantVelocityType == VelocityType.Percentage,
                    cv.OnStart ? (ushort)1 : (ushort)0,
                    cv.Path,
                    ref status))
                {
                    Logger.Error($"Error setting constant velocity. StatusCode={status}");
                }
            }
        }

        private bool TryGetMotionTarget(out PlannedMotionTarget target)
        {
            // Example: with 2 planned targets, counts 0 and 1 return targets 0 and 1, and count 2
            // returns false; an empty plan returns false on the first event.
            if (setNextTargetCallCount >= plannedMotion.PlannedTargets.Count)
            {
                target = null;
                return false;
            }

            target = plannedMotion.PlannedTargets[setNextTargetCallCount];
            return true;
        }
    }
}
