namespace BelneVel.InspectionFunctionApi.V0_2_0
{
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Inspection api logger which allows the usage of old API within newer SPS versions
    /// </summary>
    /// <seealso cref="BelneVel.CoreUtil.Logging.ILogger" />
    public class Logger : ILogger
    {
        private const string InspectionLogCategory = "InspectionApi";

        /// <summary>
        /// Writes an error message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteError(string message)
        {
            DebugLogger.WriteError(InspectionLogCategory, message);
        }

        /// <summary>
        /// Writes an information message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteInfo(string message)
        {
            DebugLogger.WriteInfo(InspectionLogCategory, message);
        }

        /// <summary>
        /// Writes an warning message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteWarning(string message)
        {
            DebugLogger.WriteWarning(InspectionLogCategory, message);
        }
    }
}
