/*
 * Writes log book entries. The error, info and warning shortcuts take a module name and a message
 * key with format parameters, one overload takes plain error text, and Write sets the source
 * category and severity explicitly.
 */
namespace BelneVel.Common.ApplicationServices.Messaging {
  public interface ILogBookService {
    void WriteError(string moduleName, string messageKey, params object[] parameters);

    void WriteInfo(string moduleName, string messageKey, params object[] parameters);

    void WriteWarning(string moduleName, string messageKey, params object[] parameters);

    void WriteError(string message);

    void Write(LogSource logCategory, LogSeverity severity, string moduleName, string messageKey, params object[] parameters);
  }
}
