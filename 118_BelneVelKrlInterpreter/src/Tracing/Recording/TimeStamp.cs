/*
 * An immutable pair of a stamp kind and the interpreter time at which it was taken, used to mark
 * start and stop points.
 */
namespace BelneVel.KrlInterpreter.Tracing.Recording
{
    internal readonly struct TimeStamp
    {
        public TimeStamp(TimeStampType type, InterpreterTimeSpan time)
        {
            this.Type = type;
            this.Time = time;
        }

        public TimeStampType Type { get; }

        public InterpreterTimeSpan Time { get; }

        public override string ToString()
        {
            return $"Type: {this.Type}, Time: {this.Time}";
        }
    }
}
