/*
 * Pairs one motion trace entry with one trigger entry from the interpreter's tracing types,
 * holding both exactly as given.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using BelneVel.KrlInterpreter.Tracing;

    internal class MotionTriggerPair
    {
        public MotionTriggerPair(MotionTraceEntry motion, MotionTriggerEntry trigger)
        {
            this.Motion = motion;
            this.Trigger = trigger;
        }

        public MotionTraceEntry Motion { get; }

        public MotionTriggerEntry Trigger { get; }
    }
}
