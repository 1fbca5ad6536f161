/*
 * Immutable event data for one timer change: the action, the timer index, its value and whether it
 * was running. ToString lists all four for logging.
 */
using System;

namespace BelneVel.KrlInterpreter
{
    public class TimerEventArgs : EventArgs
    {
        public TimerEventArgs(TimerAction action, int index, TimeSpan value, bool isTimerRunning)
        {
            Action = action;
            Index = index;
            Value = value;
            IsTimerRunning = isTimerRunning;
        }

        public TimerAction Action { get; }
        public int Index { get; }
        public TimeSpan Value { get; }
        public bool IsTimerRunning { get; }

        public override string ToString()
        {
            return $"Action: {Action}, Index: {Index}, Value: {Value}, IsTimerRunning: {IsTimerRunning}";
        }
    }
}
