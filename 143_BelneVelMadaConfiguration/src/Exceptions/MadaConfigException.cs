/*
 * Base exception for this configuration library, built on a localizable exception that carries a
 * message record. The public constructors fill in that record (message, source, an optional
 * resource key and arguments) and mark the error as Error severity. Localized variants point at
 * one fixed resource set, and the IsLocalized property reports whether a resource key was
 * supplied.
 */
namespace BelneVel.MadaConfiguration.Exceptions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using CoreUtil.ExceptionHandling;

    public class MadaConfigException : LocalizableException
    {
        /// <summary>
        /// Unlike the public overloads that take a message, this constructor does not set
        /// SeverityLevelOfException.
        /// </summary>
        public MadaConfigException()
        {
        }

        /// <summary>
        /// With no source given, the record is tagged ExceptionSource.Undefined.
        /// </summary>
        public MadaConfigException(string message) : this(new MessageInfo { Message = message, Source = ExceptionSource.Undefined }, null)
        {
            SeverityLevelOfException = SeverityLevel.Error;
        }

        public MadaConfigException(ExceptionSource source, string message) : this(new MessageInfo { Message = message, Source = source }, null)
        {
            SeverityLevelOfException = SeverityLevel.Error;
        }

        public MadaConfigException(ExceptionSource source, string message, Exception innerException) : this(new MessageInfo { Message = message, Source = source }, innerException)
        {
            SeverityLevelOfException = SeverityLevel.Error;
        }

        /// <summary>
        /// Use this overload for localizable errors; the key is looked up in the
        /// BelneVel.MadaConfiguration.Resources resource set.
        /// </summary>
        public MadaConfigException(ExceptionSource source, string message, string messageKey, params object[] messageArgument) : this(new MessageInfo { Message = message, MessageKey = messageKey, MessageResource = "BelneVel.MadaConfiguration.Resources", Source = source }, null)
        {
            SeverityLevelOfException = SeverityLevel.Error;

            // An empty or null argument array leaves MessageArguments untouched. Each argument is
            // turned into text, and null becomes the word "null". For example, arguments (5, null)
            // give ["5", "null"].
            if (messageArgument != null && messageArgument.Length > 0)
            {
                Error.MessageArguments = messageArgument.Select(o => o == null ? "null" : o.ToString()).ToList();
            }
        }

        public MadaConfigException(ExceptionSource source, string message, string messageKey, IEnumerable<string> messageArguments, Exception innerException) : this(new MessageInfo { Message = message, MessageKey = messageKey, MessageResource = "BelneVel.MadaConfiguration.Resources", Source = source }, innerException)
        {
            SeverityLevelOfException = SeverityLevel.Error;

            // The arguments are copied into a new list, so later changes to the caller's sequence
            // do not affect the error.
            if (messageArguments != null)
            {
                Error.MessageArguments = new List<string>(messageArguments);
            }
        }

        protected MadaConfigException(MessageInfo messageInfo) : base(messageInfo)
        {
        }

        protected MadaConfigException(MessageInfo messageInfo, Exception innerException) : base(messageInfo, innerException)
        {
        }

        protected MadaConfigException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// True only when a message record exists and its resource key is non-empty. Exceptions
        /// built from the plain message overloads report false.
        /// </summary>
        public bool IsLocalized
        {
            get { return Error != null && !string.IsNullOrEmpty(Error.MessageKey); }
        }
    }
}
