namespace EcMasterDotNet
{
    /// <summary>
    /// The log levels of the native master's log messages, numbered as <see cref="DN_EC_LOG_LEVEL"/>.
    /// </summary>
    internal enum EcLogMsg : uint
    {
        EC_LOG_LEVEL_UNDEFINED = DN_EC_LOG_LEVEL.UNDEFINED,
        EC_LOG_LEVEL_CRITICAL = DN_EC_LOG_LEVEL.CRITICAL,
        EC_LOG_LEVEL_ERROR = DN_EC_LOG_LEVEL.ERROR,
        EC_LOG_LEVEL_WARNING = DN_EC_LOG_LEVEL.WARNING,
        EC_LOG_LEVEL_INFO = DN_EC_LOG_LEVEL.INFO,
        EC_LOG_LEVEL_VERBOSE = DN_EC_LOG_LEVEL.VERBOSE,
    }
}
