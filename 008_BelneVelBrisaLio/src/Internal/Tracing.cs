namespace BelneVel.BrisaLio.Internal
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Defines the Tracing class.
    /// </summary>
    public static class Tracing
    {
        /// <summary>
        /// TraceSwitch levels are cumulative: Verbose also passes the Info, Warning and Error
        /// checks.
        /// </summary>
        private static TraceSwitch brisaLioSwitch = new TraceSwitch("BelneVel.BrisaLio", "BrisaLio");

        private static TraceSwitch exceptionSwitch = new TraceSwitch("Syritia.Exceptions", "Exception");
        private static TraceSwitch errorsAsMessageBox = new TraceSwitch("Syritia.ErrorsAsMessageBox", "ErrorsAsMessageBox");

        /// <summary>
        /// Gets a TraceIndent object with the default message.
        /// </summary>
        /// <returns>The TraceIndent.</returns>
        public static TraceIndent Indent()
        {
            return new TraceIndent();
        }

        /// <summary>
        /// Gets a TraceIndent object with the given format message.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        /// <returns>The TraceIndent.</returns>
        public static TraceIndent Indent(string format, params object[] args)
        {
            return new TraceIndent(format, args);
        }

        /// <summary>
        /// Writes a verbose message to the trace listeners in the Listeners collection using the specified message.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        public static void BrisaLioVerboseLine(string format, params object[] args)
        {
            // The message is formatted before the switch is checked, so a malformed format throws
            // even when tracing is off.
            Trace.WriteLineIf(brisaLioSwitch.TraceVerbose, string.Format(CultureInfo.InvariantCulture, format, args), "BrisaLio");
        }

        /// <summary>
        /// Writes an information message to the trace listeners in the Listeners collection using the specified message.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        public static void BrisaLioInfoLine(string format, params object[] args)
        {
            Trace.WriteLineIf(brisaLioSwitch.TraceInfo, string.Format(CultureInfo.InvariantCulture, format, args), "BrisaLio");
        }

        /// <summary>
        /// Writes a warning message to the trace listeners in the Listeners collection using the specified message.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        public static void BrisaLioWarningLine(string format, params object[] args)
        {
            Trace.WriteLineIf(brisaLioSwitch.TraceWarning, string.Format(CultureInfo.InvariantCulture, format, args), "BrisaLio WARNING");
        }

        /// <summary>
        /// Writes an error message to the trace listeners in the Listeners collection using the specified message.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        public static void BrisaLioErrorLine(string format, params object[] args)
        {
            // The second switch turns errors into an assertion failure as well as a trace line.
            if (errorsAsMessageBox.TraceError)
            {
                // The assert fails, and so reports the message, only when the BrisaLio switch also
                // traces errors.
                Trace.Assert(!brisaLioSwitch.TraceError,"SyritiaComponentFramework Error.",string.Format(CultureInfo.InvariantCulture, format, args));
            }
            Trace.WriteLineIf(brisaLioSwitch.TraceError, string.Format(CultureInfo.InvariantCulture, format, args), "BrisaLio ERROR");
        }

        /// <summary>
        /// Writes a exception message to the trace listeners in the Listeners collection using the specified message.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        public static void ExceptionCreatedLine(string format, params object[] args)
        {
            // Verbose adds the stack trace. Warning and Info write only the message, and Error or
            // Off write nothing.
            if (exceptionSwitch.TraceVerbose)
            {
                // StackTrace(3) skips this method and its two nearest callers, so the trace starts
                // further up the call chain.
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args) + "\n" + new StackTrace(3).ToString(), "EXCEPTION");
            }
            else if (exceptionSwitch.TraceWarning)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args), "EXCEPTION");
            }
        }
    }
}
