namespace Syritia.Components
{
    /// <summary>
    /// Severity of a message in the message logs. Each name has its own value, so callers may switch on any of them.
    /// </summary>
    public enum MessageSeverity
    {
        None = 0,
        Message,
        Information,
        Warning,
        Error,
        Caution,
        Question,
        NoHandling,
        MaxMessageSeverity,
        Attention,
        Confirmation,
        Critical,
        Debug,
        Diagnostics,
        ErrorRTF,
        Fatal,
        FatalError,
        Hint,
        Info,
        Low,
        Mandatory,
        Note,
        SchemaError,
        SchemaWarning,
        Sender,
        Serious,
        Severe,
        StopError,
        Success,
        Verbose,
        WarningRTF,
        Silent,
    }
}
