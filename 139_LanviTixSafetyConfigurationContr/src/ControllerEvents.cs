using JetBrains.Annotations;
using System;

namespace LanviTix.SafetyConfiguration.Contracts
{
    /// <summary>
    /// Event args for the event raised when the robot mastering has changed.
    /// </summary>
    public class MasteringChangedEventArg
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MasteringChangedEventArg"/>.
        /// </summary>
        /// <param name="controllerId">The id of the concerned controller.</param>
        public MasteringChangedEventArg([NotNull]string controllerId)
        {
            // The [NotNull] annotation is only a static-analysis hint; the constructor itself does
            // not reject null.
            ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the id of the controller to which the event belongs.
        /// </summary>
        public string ControllerId { get; }
    }

    /// <summary>
    /// Exception that is thrown if something is not supported by the installed option.
    /// </summary>
    public class NotSupportedByOptionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the exception.
        /// </summary>
        /// <param name="message">The message that contains information about the exception.</param>
        public NotSupportedByOptionException(string message) : base(message)
        {

        }
    }
}
