/*
 * Declares loading and saving of recently used statement commands and of per-key integer usage
 * counts, as two load/save pairs.
 */
using System.Collections.Generic;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Configuration.Helper
{
   public interface IRecentCommandConfiguration
   {
      IEnumerable<IStatementCommand> LoadRecentCommands();

      void SaveRecentCommands(IEnumerable<IStatementCommand> recentCommandIdentifiers);

      IDictionary<string, int> LoadUsageStatistic();

      void SaveUsageStatistic(IDictionary<string, int> commandUsages);
   }
}
