/*
 * Declares queries for code analysis results by file path, optionally filtered by severity.
 * Because the paths are params, callers can pass any number of them.
 */
namespace BelneVel.Common.ApplicationServices.CodeEdit {
  public interface ICodeAnalysisResultsProvider {
    bool HasResults(Severity severity, params string[] paths);

    System.Collections.Generic.IEnumerable<ICodeAnalysisResult> GetResults(params string[] paths);

    System.Collections.Generic.IEnumerable<ICodeAnalysisResult> GetResults(
      Severity severity,
      params string[] paths);
  }
}
