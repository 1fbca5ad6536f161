using System;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Grouping.Interfaces
{
   public interface IRecentCommandManager : IDisposable
   {
      /// <summary>
      /// returns the usage count for the given command in this session
      /// </summary>
      int GetSessionUsageCount(IStatementCommand command);

      /// <summary>
      /// returns the total usage count for the given command
      /// </summary>
      int GetTotalUsageCount(IStatementCommand command);
   }
}
