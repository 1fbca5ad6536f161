/*
 * Groups statement-related settings: an optional recentCommands string attribute and an optional
 * nested usageStatistic collection of per-command counts, both read and written through the base
 * indexer.
 */
using System.Configuration;

namespace LanviTix.Programming.Configuration
{
    public class StatementsElement : ConfigurationElement
    {
        [ConfigurationProperty("recentCommands", IsRequired = false)]
        public string RecentCommands
        {
            get => (string)this["recentCommands"];
            set => this["recentCommands"] = value;
        }

        /// <summary>
        /// This collection saves which commands are used by users.
        /// </summary>
        [ConfigurationProperty("usageStatistic", IsRequired = false, IsDefaultCollection = false)]
        public StatementStatisticCollection UsageStatistic
        {
            get => (StatementStatisticCollection)this["usageStatistic"];
            set => this["usageStatistic"] = value;
        }
    }
}
