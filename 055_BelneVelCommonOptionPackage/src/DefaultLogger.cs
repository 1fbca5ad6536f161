using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// The default logger writes directly into the output window.
    /// </summary>
    public class DefaultLogger : LoggingAbstraction
    {
        /// <summary>
        /// Writes an error into the output window.
        /// </summary>
        /// <param name="key">The related key.</param>
        /// <param name="parameters">The parameters.</param>
        public override void WriteError(string key, params object[] parameters)
        {
            // The output window receives the message first, so it still appears when debug logging
            // fails.
            OutputWindow.Error(key, parameters);
            // Formatting or debug logging errors are swallowed so that logging never raises an
            // exception to the caller.
            try { DebugLogger.WriteError("Debug", string.Format(key, parameters), 815); }
// ReSharper disable once EmptyGeneralCatchClause
            catch { }
        }
    }
}
