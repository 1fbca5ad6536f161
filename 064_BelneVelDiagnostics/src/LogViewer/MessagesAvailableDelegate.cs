namespace BelneVel.Diagnostics.LogViewer
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil;
    using BelneVel.Controls;
    using BelneVel.Contracts.Monitoring;

    /// <summary>
    /// Delegate to inform the external system about new messages
    /// </summary>
    /// <param name="result">The new messages to display</param>
    public delegate void MessagesAvailableDelegate(LogMessageResult result);

    /// <summary>
    /// Error class for most common exceptions in grpc. The errors should be
    /// shown to the user/developer.
    /// </summary>
    public enum ErrorClassification
    {
        /// <summary>
        /// Unknown error, unclassified and unformatted to be shown to the
        /// user.
        /// </summary>
        Default,

        /// <summary>
        /// The service to get the messages is not available.
        /// </summary>
        ServiceNotAvailable,

        /// <summary>
        /// The connection to the robot device is lost.
        /// </summary>
        ConnectionLost,

        /// <summary>
        /// No device is choosen.
        /// </summary>
        DeviceNotAvailable,

        /// <summary>
        /// No error happend.
        /// </summary>
        Empty
    }
}
