namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using System;

    using CoreUtil.ExtensionMethods;
    using CoreUtil.Logging;

    using JetBrains.Annotations;

    using InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// This class write log entries to the console and the debug log.
    /// </summary>
    public class Logger : IInspectionLogger
    {
        /// <summary>
        /// Head category of the debug log.
        /// </summary>
        private const string HeadCategory = "Inspection";

        /// <summary>
        /// Sub category to the console log is written.
        /// </summary>
        private readonly string subCategory;

        /// <summary>
        /// Category to the debug log is written.
        /// </summary>
        private readonly string logCategory;

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        public Logger()
        {
            // With no sub category the debug log category is just the head category and the
            // console line carries no prefix.
            this.subCategory = string.Empty;
            this.logCategory = HeadCategory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        /// <param name="subCategory">The sub category.</param>
        public Logger(string subCategory)
        {
            // A null sub category is treated as empty so the console prefix check can read its
            // length; the log category then becomes "Inspection." with a trailing dot.
            if (subCategory == null)
            {
                subCategory = string.Empty;
            }

            this.subCategory = subCategory;
            this.logCategory = "{0}.{1}".FormatInvariant(HeadCategory, subCategory);
        }

        /// <summary>
        /// Writes a error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteError(string message)
        {
            // The colour is global console state; it is reset right after the line so later output
            // is not red.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Out.WriteLine(PrepareConsoleOutput(message, this.subCategory));
            Console.ResetColor();

            DebugLogger.WriteError(this.logCategory, message);
        }

        /// <summary>
        /// Writes a info message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteInfo(string message)
        {
            Console.Out.WriteLine(PrepareConsoleOutput(message, this.subCategory));

            DebugLogger.WriteInfo(this.logCategory, message);
        }

        /// <summary>
        /// Writes a warning message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteWarning(string message)
        {
            // Warnings use the default console colour, unlike errors.
            Console.Out.WriteLine(PrepareConsoleOutput(message, this.subCategory));

            DebugLogger.WriteWarning(this.logCategory, message);
        }

        /// <summary>
        /// Writes the message of the exception with the title or configuration.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="title">The title or configuration.</param>
        public void WriteError(Exception exception, string title)
        {
            // The title goes on its own line above the invariant text of the exception.
            this.WriteError(
                "{0}{1}{2}".FormatInvariant(
                    title,
                    Environment.NewLine,
                    exception.ToInvariantString()));
        }

        /// <summary>
        /// Prepares the console output.
        /// </summary>
        /// <param name="message">The message to write.</param>
        /// <param name="subcategory">The subcategory.</param>
        /// <returns>The composed console output.</returns>
        [NotNull]
        private static string PrepareConsoleOutput([NotNull]string message, [NotNull]string subcategory)
        {
            // The sub category and its trailing space appear only when it is not empty. The hour
            // format is 12-hour without AM/PM, so 14:05:09.37 prints as "02:05:09:37".
            return "{0} {1}{2}{3}".FormatInvariant(
                DateTime.Now.ToString("hh:mm:ss:ff"),
                subcategory,
                subcategory.Length > 0 ? " " : string.Empty,
                message);
        }
    }
}
