/*
 * Forwards error, info and warning messages to DebugLogger under the fixed OptionHandling
 * category, serving both IOptionHandlingLogger and ILogger callers.
 */
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.Logging
{
    public class OptionHandlingLogger : IOptionHandlingLogger, ILogger
    {
        /// <summary>
        /// Every message from this logger carries this category.
        /// </summary>
        private const string LogCategory = "OptionHandling";

        public void WriteError(string message)
        {
            DebugLogger.WriteError(LogCategory, message);
        }

        public void WriteInfo(string message)
        {
            DebugLogger.WriteInfo(LogCategory, message);
        }

        public void WriteWarning(string message)
        {
            DebugLogger.WriteWarning(LogCategory, message);
        }
    }
}
