namespace BelneVel.SymbolTable.Interfaces
{
  /// <summary>
  /// Writes the messages of the symbol table component (merge steps and editors) to the log.
  /// </summary>
  public interface ISymbolTableLogger
  {
    void WriteError(string message);

    void WriteInfo(string message);

    void WriteWarning(string message);
  }
}
