using System;

using BelneVel.Dtms.Base.ErrorHandling;
using BelneVel.Dtms.Common.ErrorHandling;

namespace BelneVel.Dtms.Profinet.ErrorHandling
{
    /// <summary>
    /// Represents occurrence of Communication fault.
    /// </summary>
    public class ProfinetCommunicationFaultException : DtmLocalizableException
    {
        #region Constructors

        /// <summary>
        ///Initializes a new instance of the <c>ProfinetCommunicationFaultException</c> class.
        /// </summary>
        public ProfinetCommunicationFaultException()
        {
        }

        /// <summary>
        ///Initializes a new instance of the <c>ProfinetCommunicationFaultException</c> class.
        /// </summary>
        /// <param name="messageInfo">Localizable message information</param>
        public ProfinetCommunicationFaultException(DtmMessageInfo messageInfo)
            : base(messageInfo)
        {
        }

        /// <summary>
        ///Initializes a new instance of the <c>ProfinetCommunicationFaultException</c> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception</param>
        /// <param name="inner">The inner exception that explains the reason for this exception</param>
        public ProfinetCommunicationFaultException(DtmMessageInfo message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <c>ProfinetCommunicationFaultException</c> class.
        /// </summary>
        /// <param name="messageInfo">Localizable message information</param>
        /// <param name="severityLevel">The severity level for this exception</param>
        /// <param name="logLevel">The log level for this exception</param>
        public ProfinetCommunicationFaultException(DtmMessageInfo messageInfo, SeverityLevel severityLevel, LogLevel logLevel)
            : base(messageInfo, severityLevel, logLevel)
        {
        }

        #endregion
    }
}
