namespace BelneVel.Common.ApplicationServices.CodeEdit {
  /// <summary>
  /// Enables write access to code files (e.g. Kernel source files) by providing methods for
  /// inserting, replacing and deleting code lines of a particular code text document.
  /// Line numbers used as targets are usually editor line numbers (which are one based).
  /// </summary>
  public interface ICodeWrite : ICodeRead, System.IDisposable {
    void InsertLines(int afterLine, string lines);

    /// <summary>
    /// Start line plus count, so ReplaceLines(3, 2, text) covers lines 3 and 4 in one-based editor
    /// numbering.
    /// </summary>
    void ReplaceLines(int startLine, int numberOfLines, string lines);

    void DeleteLines(int startLine, int numberOfLines);

    void Redeclare(string variableName, string variableType, string variableValue);
  }
}
