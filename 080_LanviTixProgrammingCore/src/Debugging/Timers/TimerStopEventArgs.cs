/*
 * Event data carrying a timer index and the statement it belongs to. ToString shows only the
 * index.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;

    public class TimerStopEventArgs : EventArgs
    {
        public TimerStopEventArgs(int index, StatementIdentifier statement)
        {
            this.Index = index;
            this.Statement = statement;
        }

        public int Index { get; }

        public StatementIdentifier Statement { get; }

        public override string ToString()
        {
            return $"Index: {this.Index}";
        }
    }
}
