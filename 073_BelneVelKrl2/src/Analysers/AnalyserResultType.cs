namespace BelneVel.Krl2.Analysers
{
    using System;

    /// <summary>
    /// Defines the type of a result.
    /// </summary>
    [Flags]
    public enum AnalyserResultType
    {
        /// <summary>
        /// The result is an error.
        /// </summary>
        Error = 0x0001,

        /// <summary>
        /// The result is a warning.
        /// </summary>
        Warning = 0x0002,

        /// <summary>
        /// The result is an information.
        /// </summary>
        Information = 0x0004,

        /// <summary>
        /// The result is a suggestion.
        /// </summary>
        Suggestion = 0x0008,

        /// <summary>
        /// The result is unused.
        /// </summary>
        Unused = 0x0010,

        /// <summary>
        /// Type of the result is unknown.
        /// </summary>
        Unknown = 0x0020,

        /// <summary>
        /// The result is supressed or has been a false-positive.
        /// </summary>
        None = 0x0040,
        Info = Information,
        Critical = 0x0080,
        Style = 0x0100,
        Variable = 0x0200,
        Exception = 0x0400,
        // The option pages' names: Notification is the information severity; Secondary and Deprecated are
        // additional flags shown as transparent and red (Off = no additional flag).
        Notification = Information,
        Secondary = 0x0800,
        Deprecated = 0x1000,
        Transparent = Secondary,
        Red = Deprecated,
        Off = None
    }
}
