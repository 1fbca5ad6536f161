/*
 * Defines the exception raised for access-rights failures, built on the localizable exception
 * base. Each public constructor that takes a message builds a MessageInfo, chains to the protected
 * (MessageInfo, Exception) constructor and then raises the severity to Advanced; the parameterless
 * one keeps the base defaults. The constructors that take a key also point MessageResource at the
 * common resource set and copy the format arguments into Error.MessageArguments. IsLocalized is
 * true only when Error carries a non-empty message key, which those key-taking constructors
 * supply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.AtomsServices.AccessRights;

public class AccessRightsException : LocalizableException
{
    public AccessRightsException()
    {
    }

    /// <summary>
    /// The message-only form always tags the source as FrameworkException.
    /// </summary>
    public AccessRightsException(string message)
        : this(new MessageInfo { Message = message, Source = ExceptionSource.FrameworkException }, null)
    {
        SeverityLevelOfException = SeverityLevel.Advanced;
    }

    public AccessRightsException(ExceptionSource source, string message)
        : this(new MessageInfo { Message = message, Source = source }, null)
    {
        SeverityLevelOfException = SeverityLevel.Advanced;
    }

    public AccessRightsException(ExceptionSource source, string message, Exception innerException)
        : this(new MessageInfo { Message = message, Source = source }, innerException)
    {
        SeverityLevelOfException = SeverityLevel.Advanced;
    }

    public AccessRightsException(ExceptionSource source, string message, string messageKey, params object[] messageArgument)
        : this(new MessageInfo { Message = message, MessageKey = messageKey, MessageResource = CommonResource.ResourceManager.BaseName, Source = source }, null)
    {
        SeverityLevelOfException = SeverityLevel.Advanced;
        if (messageArgument != null && messageArgument.Length > 0)
        {
            // Null arguments become the text "null", so each placeholder keeps its position; for
            // example (5, null) gives ["5", "null"]. A null or empty array leaves MessageArguments
            // untouched.
            Error.MessageArguments = messageArgument.Select(o => o == null ? "null" : o.ToString()).ToList();
        }
    }

    public AccessRightsException(ExceptionSource source, string message, string messageKey, IEnumerable<string> messageArguments, Exception innerException)
        : this(new MessageInfo { Message = message, MessageKey = messageKey, MessageResource = CommonResource.ResourceManager.BaseName, Source = source }, innerException)
    {
        SeverityLevelOfException = SeverityLevel.Advanced;
        if (messageArguments != null)
        {
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not reach the exception.
            Error.MessageArguments = new List<string>(messageArguments);
        }
    }

    protected AccessRightsException(MessageInfo messageInfo) : base(messageInfo)
    {
    }

    protected AccessRightsException(MessageInfo messageInfo, Exception innerException) : base(messageInfo, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor; the stored state is restored by the base class.
    /// </summary>
    protected AccessRightsException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public bool IsLocalized => Error != null && !string.IsNullOrEmpty(Error.MessageKey);
}
