/*
 * Displays how long a motion statement took, using the debugger's trace data, and refreshes on
 * interpreter-state changes, trace resets and motion changes. While the motion summary reports the
 * motion as active, a simulation stopwatch is created and registered with TreeRefreshTimer, so the
 * value is redrawn periodically and the shown time grows. Once the motion is no longer active, the
 * stopwatch is unregistered and disposed. DisposeOverride removes the timer and all event
 * subscriptions.
 */
using System;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Tree;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class MotionTimeContent : AdditionalNodeContent
    {
        private readonly IStatement motionStatement;
        private readonly ISimulationControl simulationControl;
        private readonly IInterpreterDebugScope debugScope;
        /// <summary>
        /// Non-null only while the summary reports the motion as active.
        /// </summary>
        private SimulationStopwatch activeStopwatch;

        public MotionTimeContent(IStatement motionStatement, ISimulationControl simulationControl, IInterpreterDebugScope debugScope)
        {
            this.motionStatement = motionStatement;
            this.simulationControl = simulationControl;
            this.debugScope = debugScope;

            this.debugScope.InterpreterStateChanged += OnInterpreterStateChanged;
            this.debugScope.TraceData.TracesReset += OnTracesReset;
            this.debugScope.TraceData.MotionChanged += OnMotionChanged;

            Refresh();
        }

        protected override void DisposeOverride()
        {
            RemoveActiveTimer();

            debugScope.InterpreterStateChanged -= OnInterpreterStateChanged;
            debugScope.TraceData.TracesReset -= OnTracesReset;
            debugScope.TraceData.MotionChanged -= OnMotionChanged;
        }

        private void OnInterpreterStateChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnMotionChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnTracesReset(object sender, EventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            // An invalid statement, or one with no routine, keeps its previous Value unchanged.
            if (!motionStatement.IsValid || motionStatement.Routine == null)
            {
                return;
            }

            var statementId = StatementIdentifier.For(motionStatement);

            var motionSummary = debugScope.TraceData.GetMotionSummary(statementId);
            // The timer is updated before formatting, so the elapsed time read below comes from
            // the current stopwatch.
            RefreshActiveTimer(motionSummary);

            Value = GetMotionValue(motionSummary);
        }

        private ContentValue GetMotionValue(MotionSummary motionSummary)
        {
            if (motionSummary == null)
            {
                return null;
            }

            var value = motionSummary.Clone();
            if (motionSummary.IsActive)
            {
                // An active motion shows the last duration plus the stopwatch's elapsed time. With
                // a last duration of 1.2 s, 0.3 s elapsed and 3 hits, it shows 1.5 s followed by
                // the average in parentheses; with one hit, the average is left out.
                var elapsedTime = activeStopwatch?.Elapsed ?? TimeSpan.Zero;
                return motionSummary.AverageDuration.HitCount > 1
                    ? new ContentValue((motionSummary.LastDuration + elapsedTime).FormatDefault() + " (" + motionSummary.AverageDuration.Time.FormatDefault() + ")", value)
                    : new ContentValue((motionSummary.LastDuration + elapsedTime).FormatDefault(), value);
            }

            // An active motion with the robot stopped shows a "..." placeholder, plus the average
            // when there is more than one hit.
            if (motionSummary.IsActiveWithRobotStopped)
            {
                return motionSummary.AverageDuration.HitCount > 1
                    ? new ContentValue("... (" + motionSummary.AverageDuration.Time.FormatDefault() + ")", value)
                    : new ContentValue("...", value);
            }

            // A finished motion shows the last duration, plus the average when there is more than
            // one hit.
            return motionSummary.AverageDuration.HitCount > 1
                ? new ContentValue(motionSummary.LastDuration.FormatDefault() + " (" + motionSummary.AverageDuration.Time.FormatDefault() + ")", value)
                : new ContentValue(motionSummary.LastDuration.FormatDefault(), value);
        }

        private void RefreshActiveTimer(MotionSummary motionSummary)
        {
            if (motionSummary == null || !motionSummary.IsActive)
            {
                RemoveActiveTimer();
                return;
            }

            EnsureActiveTimer();
        }

        private void EnsureActiveTimer()
        {
            if (activeStopwatch == null)
            {
                // Registration happens only when a new stopwatch is created, which matches the
                // single unregistration in RemoveActiveTimer.
                TreeRefreshTimer.RegisterCallback(StopwatchRefresh);

                activeStopwatch = new SimulationStopwatch(simulationControl);
            }

            // The stopwatch runs only in the Moving state, so pauses add no elapsed time while the
            // periodic redraw continues.
            if (debugScope.InterpreterState == InterpreterState.Moving)
            {
                activeStopwatch.Start();
            }
            else
            {
                activeStopwatch.Stop();
            }
        }

        private void RemoveActiveTimer()
        {
            if (activeStopwatch != null)
            {
                TreeRefreshTimer.UnregisterCallback(StopwatchRefresh);
            }

            activeStopwatch?.Dispose();
            activeStopwatch = null;
        }

        /// <summary>
        /// TreeRefreshTimer invokes this on the UI dispatcher on each of its ticks.
        /// </summary>
        private void StopwatchRefresh()
        {
            Refresh();
        }
    }
}
