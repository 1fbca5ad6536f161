using Syritia.Components;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes an error message.
    /// </summary>
    public interface IErrorMessage
    {
        /// <summary>
        /// Gets the message value or its resource key.
        /// </summary>
        string MessageResource { get; }

        /// <summary>
        /// Gets the parameters of the message.
        /// </summary>
        object[] Parameters { get; }

        /// <summary>
        /// Gets the severity level.
        /// </summary>
        MessageSeverity Severity { get; }
    }
}
