/*
 * Holds a trace's mode, state and file name; all three start as empty strings rather than null.
 */
namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    public class KRCTraceState
    {
        public KRCTraceState()
        {
            State = string.Empty;
            Mode = string.Empty;
            TraceFile = string.Empty;
        }
        public string Mode { get; set; }
        public string State { get; set; }
        public string TraceFile { get; set; }
    }
}
