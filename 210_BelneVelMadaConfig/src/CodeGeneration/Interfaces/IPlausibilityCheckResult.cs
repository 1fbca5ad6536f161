/*
 * A plausibility check result that is also a list of child results, so results form a tree. Each
 * result carries error flags, a name and a formatted message, and it can write itself to a logger.
 */
using BelneVel.CoreUtil.Logging;
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IPlausibilityCheckResult : IList<IPlausibilityCheckResult>
  {
    bool HasErrors { get; set; }
    bool HasUnresolvedErrors { get; set; }
    bool HasSubResults { get; set; }
    string ResultName { get; set; }

    void SetMessage(string message, params object[] parameters);
    void WriteLog(IMessageLogger messageLogger);
  }
}
