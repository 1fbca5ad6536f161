using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    /// <summary>
    /// Forwards the logging calls to <see cref="DebugLogger" />. Only one instance of this class should exist.
    /// </summary>
    /// <seealso cref="BelneVel.CoreUtil.Logging.ILogger" />
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IInspectionLogger" />
    public class InspectionLogger : IInspectionLogger, ILogger
    {
        /// <summary>
        /// Every message from this class goes under this one category.
        /// </summary>
        private const string LogCategory = "Inspection";

        /// <summary>Writes the error.</summary>
        /// <param name="message">The message.</param>
        public void WriteError(string message)
        {
            DebugLogger.WriteError(LogCategory, message);
        }

        /// <summary>Logs the exception and the title.</summary>
        /// <param name="exception">The exception.</param>
        /// <param name="title">The title.</param>
        public void WriteError(Exception exception, string title)
        {
            DebugLogger.WriteError(LogCategory, exception, title);
        }

        /// <summary>Writes the info.</summary>
        /// <param name="message">The message.</param>
        public void WriteInfo(string message)
        {
            DebugLogger.WriteInfo(LogCategory, message);
        }

        /// <summary>Writes the warning.</summary>
        /// <param name="message">The message.</param>
        public void WriteWarning(string message)
        {
            DebugLogger.WriteWarning(LogCategory, message);
        }
    }
}
