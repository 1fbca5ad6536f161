namespace BelneVel.CoreUtil.Logging
{
    /// <summary>
    /// Event ids that group developer log entries (see <see cref="DebugLogger.WriteError(string, int)"/>).
    /// </summary>
    public static class LogCategories
    {
        public const int Exceptions = 1;
    }
}
