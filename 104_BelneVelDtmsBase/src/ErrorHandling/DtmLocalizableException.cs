namespace BelneVel.Dtms.Base.ErrorHandling
{
    using System;

    using BelneVel.Dtms.Common.ErrorHandling;

    /// <summary>
    /// A DTM exception whose text is looked up by the UI from the message information it carries.
    /// </summary>
    [Serializable]
    public class DtmLocalizableException : Exception
    {
        public DtmLocalizableException()
            : this(new DtmMessageInfo())
        {
        }

        public DtmLocalizableException(DtmMessageInfo messageInfo)
            : base(messageInfo.MessageKey)
        {
            this.MessageInfo = messageInfo;
        }

        public DtmLocalizableException(DtmMessageInfo messageInfo, Exception innerException)
            : base(messageInfo.MessageKey, innerException)
        {
            this.MessageInfo = messageInfo;
        }

        public DtmLocalizableException(DtmMessageInfo messageInfo, SeverityLevel severityLevel, LogLevel logLevel)
            : this(messageInfo)
        {
            this.SeverityLevelOfException = severityLevel;
            this.LogLevelOfException = logLevel;
        }

        /// <summary>
        /// How the message is shown to the user.
        /// </summary>
        public enum SeverityLevel
        {
            Default = 0,

            Error = 1,

            Advanced = 2,
        }

        /// <summary>
        /// Where the exception is logged.
        /// </summary>
        public enum LogLevel
        {
            Client = 0,

            Server = 1,

            Off = 2,
        }

        public DtmMessageInfo MessageInfo { get; private set; }

        public SeverityLevel SeverityLevelOfException { get; private set; }

        public LogLevel LogLevelOfException { get; private set; }
    }
}
