using System;

namespace DraneZa.Logger
{
    /// <summary>
    /// Represents a log level.
    /// </summary>
    public static class LogLevelHelper
    {
        /// <summary>
        /// Transforms the log level into a string.
        /// </summary>
        /// <param name="input">Log level to be transformed.</param>
        /// <returns>Log level as a string.</returns>
        public static string GetName(this LogLevel input)
        {
            switch (input)
            {
                case LogLevel.EDebug:
                    return "debug";
                case LogLevel.EInfo:
                    return "info";
                case LogLevel.EWarn:
                    return "warn";
                default:
                    // Every other value, including ones not defined in the enum, is reported as
                    // "error".
                    return "error";
            }
        }

        /// <summary>
        /// Transforms the passed string into a log level.
        /// </summary>
        /// <param name="input">Input for transforming.</param>
        /// <param name="value">String to be transformed into a log level.</param>
        /// <returns>Log level corresponding to the passed string or EError, if the string could not be resolved.</returns>
        public static LogLevel Parse(this LogLevel input, string value)
        {
            // The match is exact and case-sensitive. "Info", "error" or an unknown text all give
            // EError. The input value is not used.
            LogLevel loglvl = LogLevel.EError;
            switch (value)
            {
                case "debug":
                    loglvl = LogLevel.EDebug;
                    break;
                case "info":
                    loglvl = LogLevel.EInfo;
                    break;
                case "warn":
                    loglvl = LogLevel.EWarn;
                    break;
            }
            return loglvl;
        }
    }

    /// <summary>
    /// This class implements an exception that is to be thrown when internal error occurs
    /// </summary>
    [Serializable]
    public class InternalErrorException : ArgumentException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Exception text to be displayed.</param>
        public InternalErrorException(string message) : 
            base(message) {}
    }
}
