namespace DraneZa.Logger
{
    /// <summary>
    /// Log levels in ascending severity (AbstractLogger.ProcessMessage compares the numeric values).
    /// </summary>
    public enum LogLevel
    {
        EDebug,
        EInfo,
        MessageBox,
        EWarn,
        EError,
        Fatal,
        Initialization,
        LogException,
        Debug = EDebug,
        Warning = EWarn,
        Error = EError
    }
}
