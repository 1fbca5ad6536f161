/*
 * Provides the wait-time text shown next to a statement, taken from the trace data's wait-time
 * summary for that statement. It recomputes its Value when traces are reset or a wait changes, and
 * unsubscribes from both events on dispose. CouldBeWaitTimeRelevant lets callers check beforehand
 * whether a statement is one of three wait-related types.
 */
namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    using System;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Debugging;
    using LanviTix.ProgrammingCore.Debugging.Timers;
    using LanviTix.ProgrammingCore.Tree;
    using LanviTix.Programming.Statements;
    using LanviTix.Programming.TechnologyCore.Statements;
    using TelveVo.Create3D;

    internal class WaitTimeContent : AdditionalNodeContent
    {
        private readonly IStatement statement;
        private readonly ITraceData traceData;

        public WaitTimeContent(IStatement statement, ITraceData traceData)
        {
            this.statement = statement;
            this.traceData = traceData;
            this.traceData.TracesReset += OnTracesReset;
            this.traceData.WaitChanged += OnWaitChanged;
            // Computes the initial value right away, so the content reflects any trace data
            // already recorded.
            Refresh();
        }

        /// <summary>
        /// A type check, so subclasses of these three statement types also count as relevant.
        /// </summary>
        public static bool CouldBeWaitTimeRelevant(IStatement toCheck)
        {
            if (toCheck is WaitForStatement ||
                toCheck is InlineFormMotionStatement ||
                toCheck is InlineFormStatement)
            {
                return true;
            }

            return false;
        }

        protected override void DisposeOverride()
        {
            traceData.TracesReset -= OnTracesReset;
            traceData.WaitChanged -= OnWaitChanged;
        }

        private void OnWaitChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnTracesReset(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Both trace events lead here, and the value is always rebuilt from the current summary
        /// rather than updated step by step.
        /// </summary>
        private void Refresh()
        {
            Value = GetWaitTimeValue();
        }

        /// <summary>
        /// Returns null when there is no summary or no recorded hits. Otherwise it returns
        /// formatted text that carries the summary along with it.
        /// </summary>
        private ContentValue GetWaitTimeValue()
        {
            var identifier = StatementIdentifier.For(statement);
            var waitTimeSummary = traceData.GetWaitTimeSummary(identifier);
            if (waitTimeSummary == null)
            {
                return null;
            }

            // With a HitCount of 3, for example, the text is the current simulated time followed
            // by the total simulated time in brackets. With a HitCount of 1, only the current time
            // is shown.
            switch (waitTimeSummary.HitCount)
            {
                case 0:
                    // Don't show anything if there has been no recorded hits
                    return null;
                case 1:
                    // Don't show additional information about the total simulation time for only a single hit
                    return new ContentValue(
                        waitTimeSummary.CurrentSimulatedTime.FormatDefault(),
                        waitTimeSummary);
                default:
                    // Additional information about the total simulation time if there has been more than a single hit
                    return new ContentValue(
                        waitTimeSummary.CurrentSimulatedTime.FormatDefault() +
                            " (" +
                            waitTimeSummary.SimulatedTime.Time.FormatDefault() +
                            ")",
                        waitTimeSummary);
            }
        }
    }
}
