namespace BelneVel.KrcOnline.UI
{
    /// <summary>
    /// Facade for string constants that specify which message log category a log message should belong to.
    /// </summary>
    public static class MessageLogCategory
    {
        /// <summary>
        /// Identifies the category for log messages that belong to the code generation workflow.
        /// </summary>
        public const string CodeGeneration = "CodeGeneration";

        /// <summary>
        /// Identifies the category for debug messages.
        /// </summary>
        public const string Debug = "Debug";
     
        /// <summary>
        /// Identifies the category for log messages that belong to the code generation workflow where the user can operate with the robot
        /// </summary>
        public const string Online = "Online";
    }
}
