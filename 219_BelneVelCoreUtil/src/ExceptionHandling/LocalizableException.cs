/*
 * An exception that carries a MessageInfo, together with a severity and a log level chosen by the
 * thrower. Message prefers the MessageInfo's text, and GetTranslatedErrorMessage formats the
 * resource text, falling back to Message. Binary serialization writes the MessageInfo and both
 * levels under their property names, and the protected constructor reads them back.
 */
namespace BelneVel.CoreUtil.ExceptionHandling
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// An exception whose message for the user is a <see cref="MessageInfo"/> (a resource key with
    /// arguments) that is translated when shown.
    /// </summary>
    [Serializable]
    public class LocalizableException : Exception
    {
        public LocalizableException()
            : this(new MessageInfo())
        {
        }

        public LocalizableException(MessageInfo error)
            : this(error, null)
        {
        }

        public LocalizableException(MessageInfo error, Exception innerException)
            : base(error?.Message ?? error?.MessageKey, innerException)
        {
            this.Error = error ?? throw new ArgumentNullException(nameof(error));
        }

        public LocalizableException(MessageInfo error, SeverityLevel severityLevel)
            : this(error)
        {
            this.SeverityLevelOfException = severityLevel;
        }

        public LocalizableException(MessageInfo error, SeverityLevel severityLevel, LogLevel logLevel)
            : this(error)
        {
            this.SeverityLevelOfException = severityLevel;
            this.LogLevelOfException = logLevel;
        }

        /// <summary>
        /// Reads the same names that GetObjectData writes, with the enums stored as integers.
        /// IsLocalized is not stored, so it is false after deserializing.
        /// </summary>
        protected LocalizableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.Error = (MessageInfo)info.GetValue(nameof(this.Error), typeof(MessageInfo));
            this.SeverityLevelOfException = (SeverityLevel)info.GetInt32(nameof(this.SeverityLevelOfException));
            this.LogLevelOfException = (LogLevel)info.GetInt32(nameof(this.LogLevelOfException));
        }

        public enum SeverityLevel
        {
            Default = 0,

            Error = 1,

            /// <summary>
            /// ERROR is an alias with the same value (1) as Error, so the two compare equal.
            /// </summary>
            ERROR = Error,

            Advanced = 2,
        }

        public enum LogLevel
        {
            Client = 0,

            Server = 1,

            Off = 2,

            Debug = 3,
        }

        public MessageInfo Error { get; }

        public SeverityLevel SeverityLevelOfException { get; set; }

        public LogLevel LogLevelOfException { get; set; }

        public bool IsLocalized { get; set; }

        /// <summary>
        /// When the MessageInfo has no text, this falls back to the base message, which is the key
        /// passed at construction.
        /// </summary>
        public override string Message => this.Error?.Message ?? base.Message;

        /// <summary>
        /// The message text from the resource table named in <see cref="Error"/>, formatted with its arguments.
        /// </summary>
        public string GetTranslatedErrorMessage()
        {
            // Arguments are turned into an object array for formatting; with no arguments, null is
            // passed. If MessageText.Format returns null, Message is used instead.
            return MessageText.Format(this.Error.MessageKey, this.Error.MessageResource, this.Error.MessageArguments?.Cast<object>().ToArray()) ?? this.Message;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(this.Error), this.Error);
            info.AddValue(nameof(this.SeverityLevelOfException), (int)this.SeverityLevelOfException);
            info.AddValue(nameof(this.LogLevelOfException), (int)this.LogLevelOfException);
        }
    }
}
