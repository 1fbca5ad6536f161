namespace BelneVel.CatalogGeneratorConsole.ErrorHandling
{
    using System;
    using System.Diagnostics;

    using BelneVel.CoreUtil.ExceptionHandling;

    /// <summary>
    /// Exception for the CatalogGenerator
    /// </summary>
    [DebuggerNonUserCode]
    public class CatalogGeneratorException : LocalizableException
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the CatalogGeneratorException class
        /// </summary>
        public CatalogGeneratorException()
        {   
        }

        /// <summary>
        /// Initializes a new instance of the CatalogGeneratorException class
        /// </summary>
        /// <param name="messageInfo">Message Information</param>
        public CatalogGeneratorException(MessageInfo messageInfo) : base(messageInfo)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CatalogGeneratorException class
        /// </summary>
        /// <param name="messageInfo">Message Information</param>
        /// <param name="inner">The inner exception</param>
        public CatalogGeneratorException(MessageInfo messageInfo, Exception inner) : base(messageInfo, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CatalogGeneratorException class
        /// </summary>
        /// <param name="messageInfo">Message Information</param>
        /// <param name="severityLevel">Severity level of the error</param>
        /// <param name="logLevel">Log level of the error</param>
        public CatalogGeneratorException(MessageInfo messageInfo, SeverityLevel severityLevel, LogLevel logLevel) : base(messageInfo, severityLevel, logLevel)
        {
        }

        #endregion constructors
    }
}
