using Landalia.Logging;
namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Represents events triggered on ptp, lin, circ or gripper action at a specified KRL-Null-Position (given by relative time on the given and configured velocity).
    /// </summary>
    public class MotionEvent
    {
        /// <summary>
        /// relativeTime is in seconds, while the event args take time in milliseconds.
        /// </summary>
        public MotionEvent(int eventId, double relativeTime)
        {
            EventId = eventId;
            RelativeTime = relativeTime;
        }

        /// <summary>
        /// Gets the ID of the KRL-Event.
        /// </summary>
        public int EventId { get; }

        /// <summary>
        /// Gets the relative Time of the event in seconds.
        /// </summary>
        public double RelativeTime { get; }
    }
}
