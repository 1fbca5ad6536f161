using System;
using Landalia.Logging;
namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Represents message triggered on ptp, lin, circ or gripper action at a specified KRL-Null-Position (given by relative time on the given and configured velocity).
    /// </summary>
    public class MotionMessage
    {
        /// <summary>
        /// Index is the number of the KRL message; text is stored as given and may be null.
        /// </summary>
        public MotionMessage(int index, MessageSeverity severity, string text)
        {
            Index = index;
            Severity = severity;
            Text = text;
        }

        /// <summary>
        /// Gets the index of the KRL-message.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets the severity of the KRL-message.
        /// </summary>
        public MessageSeverity Severity { get; }

        /// <summary>
        /// Gets the text of the KRL-message.
        /// </summary>
        public string Text { get; }
    }
}
