/*
 * Wraps one interpreter position and its index in the call stack for display. Both text properties
 * fall back, to "<unknown>" or an empty string, when the position is null,
 * InterpreterPosition.None, or has no file.
 */
namespace BelneVel.Debugging
{
    public class InterpreterPositionViewModel
    {
        public InterpreterPositionViewModel(InterpreterPosition position, int indexInCallstack)
        {
            Position = position;
            IndexInCallstack = indexInCallstack;
        }

        public string FormattedPosition =>
            Position == null || Position == InterpreterPosition.None || Position.File == null
                ? "<unknown>"
                : $"{Position.File.Path}:{Position.Line}";

        public string LocalPath =>
            Position == null || Position == InterpreterPosition.None || Position.File == null
                ? string.Empty
                :Position.File.LocalPath;

        public InterpreterPosition Position { get; private set; }
        public int IndexInCallstack { get; set; }
    }
}
