/*
 * Shows the measured time of a timer-stop inline-form statement. Update reads the statement's
 * properties to decide whether it is a timer statement, whether its action is a stop, and which
 * timer number it uses. Refresh then sets Value from the trace data's timer summary, or clears it
 * for anything other than a timer stop. Changes to the relevant properties rerun both methods,
 * trace resets rerun Refresh, and a timer-stopped event reruns Refresh only for the matching timer
 * number.
 */
using System;
using BelneVel.KrlController.Core;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Debugging.Timers;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class TimerContent : AdditionalNodeContent
    {
        private readonly InlineFormStatement inlineFormStatement;
        private readonly PropertyMonitor monitor;
        private readonly ITraceData traceData;

        public TimerContent(InlineFormStatement inlineFormStatement, ITraceData traceData)
        {
            this.inlineFormStatement = inlineFormStatement;
            this.traceData = traceData;

            monitor = new PropertyMonitor(inlineFormStatement);
            monitor.PropertyChanged += OnStatementPropertyChanged;

            this.traceData.TracesReset += OnTracesReset;
            this.traceData.TimerStopped += OnTimerStopped;

            // Update must run first, because Refresh reads IsTimerStop and TimerNumber.
            Update();
            Refresh();
        }

        public bool IsTimerStop { get; private set; }

        public bool IsTimerStatement { get; private set; }

        /// <summary>
        /// -1 when the statement is not a timer statement or no inline form is present.
        /// </summary>
        public int TimerNumber { get; private set; }

        protected override void DisposeOverride()
        {
            traceData.TracesReset -= OnTracesReset;
            traceData.TimerStopped -= OnTimerStopped;

            monitor.PropertyChanged -= OnStatementPropertyChanged;
            monitor.Dispose();
        }

        private void OnTimerStopped(object sender, TimerStopEventArgs e)
        {
            // Stop events for other timer numbers are ignored.
            if (e.Index == TimerNumber)
            {
                Refresh();
            }
        }

        private void OnTracesReset(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnStatementPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Property names are compared case-insensitively, and only these three affect the
            // derived flags.
            if (string.Equals(e.Property.Name, "TimerAction", StringComparison.InvariantCultureIgnoreCase) || string.Equals(e.Property.Name, "InlineFormIdentifier", StringComparison.InvariantCultureIgnoreCase) || string.Equals(e.Property.Name, "TimerNumber", StringComparison.InvariantCultureIgnoreCase))
            {
                Update();
                Refresh();
            }
        }

        private void Update()
        {
            IsTimerStatement = string.Equals("BasisTech/TIMER", inlineFormStatement.InlineFormIdentifier, StringComparison.InvariantCultureIgnoreCase);
            // A missing action property defaults to an empty string, which never equals
            // "#TimerStop", so the statement does not count as a stop.
            IsTimerStop = IsTimerStatement && string.Equals("#TimerStop", inlineFormStatement.GetPropertyValue("TimerAction", string.Empty), StringComparison.InvariantCultureIgnoreCase);

            // Yields -1 for non-timer statements and when InlineForm is null.
            TimerNumber = IsTimerStatement
                ? inlineFormStatement.InlineForm?.GetParameterValue("TimerNumber", _ => -1) ?? -1
                : -1;
        }

        private void Refresh()
        {
            // Any statement that is not a timer stop clears the displayed value.
            if (!IsTimerStop)
            {
                Value = null;
                return;
            }

            Value = GetTimerValue();
        }

        private ContentValue GetTimerValue()
        {
            var statementId = StatementIdentifier.For(inlineFormStatement);
            var timerSummary = traceData.GetTimerSummary(statementId, TimerNumber);
            // Zero hits shows the "-.--" placeholder and one hit shows only the current time;
            // with, say, 3 hits, the current time is followed by the summary's calculated time in
            // parentheses.
            switch (timerSummary.HitCount)
            {
                case 0:
                    return new ContentValue("-.--", timerSummary);

                case 1:
                    return new ContentValue(timerSummary.CurrentCalculatedTime.FormatDefault(false, false), timerSummary);

                default:
                    return new ContentValue(timerSummary.CurrentCalculatedTime.FormatDefault(false, false) + " (" + timerSummary.CalculatedTime.Time.FormatDefault() + ")", timerSummary);
            }
        }
    }
}
