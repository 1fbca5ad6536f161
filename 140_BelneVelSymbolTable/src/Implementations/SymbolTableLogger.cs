/*
 * Forwards error, info and warning messages to the shared DebugLogger, tagging each one with a
 * fixed symbol-table category and passing 0 as the last argument.
 */
using JetBrains.Annotations;

using BelneVel.CoreUtil.Logging;
using BelneVel.SymbolTable.Interfaces;

namespace BelneVel.SymbolTable.Implementations
{
  public class SymbolTableLogger : ISymbolTableLogger, ILogger
  {
    private const string LogCategory = "SymbolTable";

    public void WriteError(string message)
    {
      DebugLogger.WriteError(LogCategory, message, 0);
    }

    public void WriteInfo(string message)
    {
      DebugLogger.WriteInfo(LogCategory, message, 0);
    }

    public void WriteWarning(string message)
    {
      DebugLogger.WriteWarning(LogCategory, message, 0);
    }
  }
}
