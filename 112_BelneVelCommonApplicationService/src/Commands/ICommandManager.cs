using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.Commands {
  /// <summary>
  /// Access type for the Common Command Manager containing all visible command infos
  /// </summary>
  public interface ICommandManager {
    ICommandInfo GetCommandInfo(string commandName);

    IEnumerable<ICommandInfo> CommandInfos{
      get;
    }

    /// <summary>
    /// Lets callers test for a name before calling GetCommandInfo with it.
    /// </summary>
    bool ContainsCommand(string commandName);
  }
}
