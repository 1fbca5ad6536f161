/*
 * Writes error, info and warning messages to the "AllMessages" channel, resolving the text from
 * this module's resource set.
 */
namespace BelneVel.Diff.Extensions {
    using System.Linq.Expressions;

    using BelneVel.CoreUtil.Logging;

    public static class MessageLoggerExtensions {
        private const string BelnevelDiffResources = "BelneVel.Diff.Resources";
        /// <summary>
        /// The expression names the resource entry for the message, and args are passed along for
        /// formatting.
        /// </summary>
        public static void WriteDiffError<T>(Expression<System.Func<T>> resourceExpression, params object[] args) {
            MessageLogger.WriteError("AllMessages", BelnevelDiffResources, resourceExpression, args);
        }

        public static void WriteDiffInfo<T>(Expression<System.Func<T>> resourceExpression, params object[] args) {
            MessageLogger.WriteInfo("AllMessages", BelnevelDiffResources, resourceExpression, args);
        }

        public static void WriteDiffWarning<T>(Expression<System.Func<T>> resourceExpression, params object[] args) {
            MessageLogger.WriteWarning("AllMessages", BelnevelDiffResources, resourceExpression, args);
        }
    }
}
