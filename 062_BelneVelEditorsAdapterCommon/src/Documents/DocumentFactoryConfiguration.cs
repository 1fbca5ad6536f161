/*
 * Loads, at construction time, the document types the factory may open. The section's
 * space-separated SupportedDocumentTypes string is split, lowercased and deduplicated. A missing
 * section yields an empty list, and any exception while reading is logged and also leaves the list
 * empty, so construction does not fail on bad configuration.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using Syritia.Components;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    public class DocumentFactoryConfiguration : IDocumentFactoryConfiguration
    {
        private readonly ISyritiaConfigurationService configurationService;

        public DocumentFactoryConfiguration(ISyritiaConfigurationService configurationService)
        {
            SupportedDocumentTypes = new List<string>();
            this.configurationService = configurationService;

            ReadDocumentProviderConfigiration();
        }

        public IList<string> SupportedDocumentTypes { get; private set; }

        internal static IList<string> SplitTypes(string typesSting)
        {
            var supportedTypes = new List<string>();
            // For example, " .SRC  .dat .src" becomes [".src", ".dat"]: empty entries from
            // repeated spaces are dropped, entries are lowercased, and later duplicates are
            // skipped, so the first-seen order is kept.
            foreach (string shortcut in typesSting.Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries)
                                                  .Select(t => t.ToLowerInvariant()))
            {
                string type = shortcut.Trim(' ');
                if (supportedTypes.Contains(type))
                {
                    continue;
                }

                supportedTypes.Add(type);
            }
            return supportedTypes;
        }

        private void ReadDocumentProviderConfigiration()
        {
            try
            {
                // The cast expects the service to return this section type; any other type throws
                // InvalidCastException, which the catch below logs.
                var configuration =
                    (DocumentFactoryConfigurationSection) configurationService.ReadConfiguration(
                        DocumentFactoryConfigurationSection.SectionName);
                SupportedDocumentTypes = SplitTypes(configuration == null ? string.Empty : configuration.SupportedDocumentTypes);
            }
            catch (System.Exception ex)
            {
                SupportedDocumentTypes = new List<string>();
                DebugLogger.WriteError(ex);
            }
        }
    }
}
