/*
 * Holds the trace entry of one call-stack step and the start/stop stamps of the periods in which
 * the interpreter was executing that step directly, and adds these periods up into its time.
 * Instances are reset and reused between steps.
 */
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Tracing.Recording
{
    internal class ActiveRecord
    {
        private readonly List<TimeStamp> stamps;

        public ActiveRecord()
        {
            this.stamps = new List<TimeStamp>(3);
            this.Entry = null;
        }

        public TraceEntry Entry { get; private set; }

        public bool IsActiveWait { get; set; }

        public void Reset()
        {
            this.Entry = null;
            this.stamps.Clear();
            this.IsActiveWait = false;
        }

        public void StartDirectInterpretation(InterpreterTimeSpan time)
        {
            // A start is recorded only when no period is open, so the stamps alternate Start,
            // Stop, Start and so on.
            if (this.stamps.Count == 0 || this.stamps[this.stamps.Count - 1].Type == TimeStampType.StopDirectInterpretation)
            {
                this.stamps.Add(new TimeStamp(TimeStampType.StartDirectInterpretation, time));
            }
        }

        public void StopDirectInterpretation(InterpreterTimeSpan time)
        {
            if (this.stamps.Count > 0)
            {
                // A stop is recorded only when a period is open, so repeated stops add nothing.
                if (this.stamps[this.stamps.Count - 1].Type == TimeStampType.StartDirectInterpretation)
                {
                    this.stamps.Add(new TimeStamp(TimeStampType.StopDirectInterpretation, time));
                }
            }
        }

        public InterpreterTimeSpan GetTime()
        {
            var timeSpan = new InterpreterTimeSpan();
            for (var index = 0; index < this.stamps.Count; index += 2)
            {
                // Sums each Start/Stop pair; e.g. stamps at 10, 15, 30 and 32 give 5 + 2 = 7.
                timeSpan += this.stamps[index + 1].Time - this.stamps[index].Time;
            }

            return timeSpan;
        }

        public void Set(TraceEntry entry)
        {
            this.Entry = entry;
        }
    }
}
