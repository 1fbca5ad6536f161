namespace BelneVel.ProjectAnalysis
{
    using System.Collections.Generic;

    /// <summary>
    /// Store the analyzer results to ignore
    /// </summary>
    public class IgnoredResults
    {
        #region Fields

        /// <summary>
        /// Static, so ignored ids are shared across the process; only the keys are used.
        /// </summary>
        private static readonly Dictionary<string, string> Ignored = new Dictionary<string, string>();

        #endregion

        #region Methods

        /// <summary>
        /// Clear all ignored results
        /// </summary>
        public static void Clear()
        {
            Ignored.Clear();
        }

        /// <summary>
        /// Check if result is ignored
        /// </summary>
        public static bool IsIgnored(string resultsId)
        {
            return Ignored.ContainsKey(resultsId);
        }

        /// <summary>
        /// Ignore check result with given id
        /// </summary>
        public static void Ignore(string resultsId)
        {
            // Ignoring an id twice is a no-op rather than an error.
            if (!Ignored.ContainsKey(resultsId))
            {
                Ignored.Add(resultsId, null);
            }
        }

        #endregion
    }
}
