namespace BelneVel.Inspection.VersionIndependent
{
    /// <summary>
    /// The categories of the messages the inspection writes to the message window.
    /// </summary>
    public static class MessageCategories
    {
        /// <summary>
        /// The general category of the message window.
        /// </summary>
        public const string General = "General";
    }
}
