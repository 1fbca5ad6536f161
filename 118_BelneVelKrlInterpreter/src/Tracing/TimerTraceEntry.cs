/*
 * Immutable trace record of one timer action, holding the same four values as TimerEventArgs.
 * ToString turns it into a short sentence.
 */
using System;

namespace BelneVel.KrlInterpreter.Tracing
{
    public class TimerTraceEntry
    {
        public TimerTraceEntry(TimerAction action, int index, TimeSpan value, bool isTimerRunning)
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
            if (Action == TimerAction.Start)
            {
                return $"Timer {Index} start (Value={Value})";
            }
            else if (Action == TimerAction.Stop)
            {
                return $"Timer {Index} stop (Value={Value})";
            }
            else
            {
                // Every action other than Start and Stop is described as setting the timer's
                // value, worded by whether the timer was running. Example: "Set active timer 2 to
                // 00:00:01.5000000".
                if (IsTimerRunning)
                {
                    return $"Set active timer {Index} to {Value}";

                }
                else
                {
                    return $"Set inactive timer {Index} to {Value}";
                }
            }            
        }
    }
}
