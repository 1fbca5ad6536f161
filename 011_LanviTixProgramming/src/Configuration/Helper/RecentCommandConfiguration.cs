/*
 * Stores statement-command data in the programming configuration section of the application
 * settings. There are two kinds: an ordered list of recently used commands, kept as one identifier
 * string joined by semicolons, and a usage count per identifier. Loading maps identifiers back to
 * commands through the statement command manager and drops any it cannot resolve. Saving writes
 * the values and passes the section to RefreshSection. A missing section or element reads as
 * empty.
 */
using LanviTix.ProgrammingCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.Programming.Configuration.Helper
{
    [Export(typeof(IRecentCommandConfiguration))]
    public class RecentCommandConfiguration : IRecentCommandConfiguration
    {
        private readonly IApplicationSettingService applicationSettingService;

        private readonly IStatementCommandManager statementCommandManager;

        private readonly char separator = ';';

        [ImportingConstructor]
        public RecentCommandConfiguration([Import] IStatementCommandManager statementCommandManager, [Import] IApplicationSettingService applicationSettingService)
        {
            this.statementCommandManager = statementCommandManager;
            this.applicationSettingService = applicationSettingService;
        }

        /// <summary>
        /// Runs lazily as an iterator, so settings are read only when enumeration starts and again
        /// on each new enumeration. Example: "A;B;X" with X unknown yields the commands for A and
        /// B, in that order.
        /// </summary>
        public IEnumerable<IStatementCommand> LoadRecentCommands()
        {
            string[] commandIdentifiers = applicationSettingService.GetSection<IProgrammingConfigurationSection>()?.StatementsElement?.RecentCommands?.Split(new char[1] { separator }) ?? Array.Empty<string>();
            foreach (string commandIdentifier in commandIdentifiers)
            {
                IStatementCommand command = statementCommandManager.GetCommand(commandIdentifier);
                if (command != null)
                {
                    yield return command;
                }
            }
        }

        public void SaveRecentCommands(IEnumerable<IStatementCommand> recentCommandIdentifiers)
        {
            IProgrammingConfigurationSection section = applicationSettingService.GetSection<IProgrammingConfigurationSection>();
            string joinedIdentifiers = string.Join(separator.ToString(), recentCommandIdentifiers.Select((IStatementCommand x) => x.Identifier));
            string recentCommands = section?.StatementsElement?.RecentCommands;
            // Refreshing is skipped when the joined string equals the stored one; a missing stored
            // value never compares equal, so saving goes ahead.
            if (joinedIdentifiers.Equals(recentCommands))
            {
                return;
            }
            // When the section or statements element is missing, new instances are used before the
            // joined string is assigned.
            IProgrammingConfigurationSection programmingConfigurationSection = section ?? new ProgrammingConfigurationSection();
            StatementsElement statementsElement = programmingConfigurationSection.StatementsElement ?? new StatementsElement();
            statementsElement.RecentCommands = joinedIdentifiers;
            applicationSettingService.RefreshSection(programmingConfigurationSection);
        }

        /// <summary>
        /// When an identifier appears more than once, its first count is kept and later ones are
        /// ignored; a missing collection gives an empty dictionary.
        /// </summary>
        public IDictionary<string, int> LoadUsageStatistic()
        {
            StatementStatisticCollection statementStatisticCollection = applicationSettingService.GetSection<IProgrammingConfigurationSection>()?.StatementsElement?.UsageStatistic;
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            if (statementStatisticCollection != null)
            {
                foreach (StatementStatisticElement item in statementStatisticCollection.OfType<StatementStatisticElement>())
                {
                    if (!dictionary.ContainsKey(item.Identifier))
                    {
                        dictionary.Add(item.Identifier, item.Count);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Does nothing when the section has no usage collection. Otherwise every stored entry is
        /// replaced by the given dictionary, so identifiers absent from commandUsages are dropped
        /// before the section is refreshed.
        /// </summary>
        public void SaveUsageStatistic(IDictionary<string, int> commandUsages)
        {
            IProgrammingConfigurationSection section = applicationSettingService.GetSection<IProgrammingConfigurationSection>();
            StatementStatisticCollection statementStatisticCollection = section?.StatementsElement?.UsageStatistic;
            if (statementStatisticCollection == null)
            {
                return;
            }
            statementStatisticCollection.Clear();
            foreach (KeyValuePair<string, int> commandUsage in commandUsages)
            {
                StatementStatisticElement statementStatisticElement = new StatementStatisticElement();
                statementStatisticElement.Identifier = commandUsage.Key;
                statementStatisticElement.Count = commandUsage.Value;
                statementStatisticCollection.Add(statementStatisticElement);
            }
            applicationSettingService.RefreshSection(section);
        }
    }
}
