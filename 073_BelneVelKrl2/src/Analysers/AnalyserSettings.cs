using System.Collections.Generic;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// A simple <see cref="IAnalyserSettings"/> implementation.
    /// </summary>
    /// <seealso cref="IAnalyserSettings" />
    public class AnalyserSettings : IAnalyserSettings
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        /// <summary>User data key of a result's line where a suppression comment goes.</summary>
        public const string SuppressCommentLine = nameof(SuppressCommentLine);

        /// <summary>Header parameter that turns the editor's settings on.</summary>
        public const string EditorSettings = nameof(EditorSettings);

        protected Dictionary<string, IDictionary<string, IAnalyserSetting>> Settings { get; } =
            new Dictionary<string, IDictionary<string, IAnalyserSetting>>();

        /// <summary>
        /// Gets the settings for the analyser with the specified identifier.
        /// </summary>
        /// <param name="id">The analyser identifier.</param>
        /// <returns>The settings or <code>null</code> if there are no settings for the specified analyses.</returns>
        public virtual IDictionary<string, IAnalyserSetting> this[string id]
        {
            get
            {
                // Returns null for an unknown id rather than throwing; a null id still makes
                // TryGetValue throw.
                if (this.Settings.TryGetValue(id, out var settings))
                {
                    return settings;
                }

                return null;
            }
        }

        /// <summary>
        /// Determines whether settings for the specified analyser identifier are available.
        /// </summary>
        /// <param name="analyserId">The analyser identifier.</param>
        public virtual bool Contains(string analyserId)
        {
            // Null, empty or whitespace ids give false before the lookup, so this never throws on
            // them.
            return !string.IsNullOrWhiteSpace(analyserId) && this.Settings.ContainsKey(analyserId);
        }
    }
}
