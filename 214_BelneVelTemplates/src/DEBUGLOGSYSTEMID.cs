namespace BelneVel.Templates
{
    /// <summary>
    /// Event id of this assembly's debug log entries.
    /// </summary>
    internal static class DEBUGLOGSYSTEMID
    {
        public const int TEMPLATES = 214;
    }
}
