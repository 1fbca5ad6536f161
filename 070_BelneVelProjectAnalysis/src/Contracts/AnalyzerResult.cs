/*
 * Represents one finding of an IProjectAnalyzer: a message, a severity, a per-analyzer id and a
 * list of Solution actions the user may pick. The static Error, Warning and Info helpers all go
 * through one of two Create overloads. These copy the caller's solutions in order, then append one
 * last solution that records the result's Id as ignored. Disposing a result disposes its
 * solutions, empties the list and drops the source reference.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Resources = BelneVel.ProjectAnalysis.Properties.Resources;

namespace BelneVel.ProjectAnalysis.Contracts
{
  public class AnalyzerResult : IDisposable
  {
    #region Public Constructors

    /// <summary>
    /// Rejects a null source or message with ArgumentNullException, but stores id as given; a null
    /// id is formatted as an empty string, so Id then ends in a bare "#".
    /// </summary>
    public AnalyzerResult([NotNull] IProjectAnalyzer source, string id, ResultType type, [NotNull] string message)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      if (message == null)
      {
        throw new ArgumentNullException("message");
      }

      this.id = id;
      Source = source;
      Message = message;
      ResultType = type;
    }

    #endregion Public Constructors

    #region Public Properties

    public string Id
    {
      get
      {
        // Joins the analyzer's Name and the local id, e.g. Name "Naming" and id "N001" give
        // "Naming#N001". This is the key the ignore solution records, so two analyzers can reuse
        // the same local id without clashing.
        return string.Format("{0}#{1}", SourceId, id);
      }
    }

    public string Message { get; set; }

    public ResultType ResultType { get; set; }

    /// <summary>
    /// Exposes the live backing list, so callers can add or remove solutions after construction;
    /// Create appends the ignore entry last.
    /// </summary>
    public IList<Solution> Solutions
    {
      get
      {
        return solutions;
      }
    }

    public IProjectAnalyzer Source { get; set; }

    public string SourceId
    {
      get
      {
        // Reads through Source, so once Dispose has set it to null, SourceId and Id throw
        // NullReferenceException.
        return Source.Name;
      }
    }

    public object Tag { get; set; }

    #endregion Public Properties

    #region Public Methods

    public static AnalyzerResult Error(IProjectAnalyzer source, string id, string message, params Solution[] solutions)
    {
      return Create(source, id, ResultType.Error, message, solutions);
    }

    /// <summary>
    /// An error that offers no solution (only the ignore entry).
    /// </summary>
    public static AnalyzerResult Error(IProjectAnalyzer source, string id, string message)
    {
      return Create(source, id, ResultType.Error, message, new Solution[0]);
    }

    public static AnalyzerResult Error(IProjectAnalyzer source, string id, string message, params IEnumerable<Solution>[] solutions)
    {
      return Create(source, id, ResultType.Error, message, solutions);
    }

    public static AnalyzerResult Info(IProjectAnalyzer source, string id, string message, params IEnumerable<Solution>[] solutions)
    {
      return Create(source, id, ResultType.Info, message, solutions);
    }

    public static AnalyzerResult Info(IProjectAnalyzer source, string id, string message, params Solution[] solutions)
    {
      return Create(source, id, ResultType.Info, message, solutions);
    }

    public static AnalyzerResult Warning(IProjectAnalyzer source, string id, string message, params Solution[] solutions)
    {
      return Create(source, id, ResultType.Warning, message, solutions);
    }

    public static AnalyzerResult Warning(IProjectAnalyzer source, string id, string message, params IEnumerable<Solution>[] solutions)
    {
      return Create(source, id, ResultType.Warning, message, solutions);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// A null array is treated like an empty one, so every result built here offers at least the
    /// ignore solution, placed after the caller's solutions.
    /// </summary>
    private static AnalyzerResult Create(IProjectAnalyzer source, string id, ResultType type, string message, params Solution[] solutions)
    {
      var result = new AnalyzerResult(source, id, type, message);

      if (solutions != null)
      {
        foreach (var solution in solutions)
        {
          result.solutions.Add(solution);
        }
      }
      // The lambda captures result and reads Id only when the solution is invoked; it returns true
      // to report success and carries a null tag.
      result.solutions.Add(new Solution(Resources.IgnoreResult, _ =>
        {
          IgnoredResults.Ignore(result.Id);
          return true;
        }, null));
      return result;
    }

    /// <summary>
    /// Flattens each sequence in turn, e.g. sequences [a, b] and [c] yield a, b, c followed by the
    /// ignore entry.
    /// </summary>
    private static AnalyzerResult Create(IProjectAnalyzer source, string id, ResultType type, string message, params IEnumerable<Solution>[] solutions)
    {
      var result = new AnalyzerResult(source, id, type, message);

      if (solutions != null)
      {
        foreach (var solutionSource in solutions)
        {
          foreach (var solution in solutionSource)
          {
            result.solutions.Add(solution);
          }
        }
      }
      result.solutions.Add(new Solution(Resources.IgnoreResult, _ =>
      {
        IgnoredResults.Ignore(result.Id);
        return true;
      }, null));
      return result;
    }

    /// <summary>
    /// Runs only for explicit disposal, and the disposed flag makes a second call a no-op. Each
    /// solution is disposed before the list is cleared, so none keeps its Solve delegate.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (disposed)
        {
          return;
        }
        disposed = true;

        foreach (var solution in Solutions)
        {
          solution.Dispose();
        }

        solutions.Clear();

        Source = null;
      }
    }

    #endregion Private Methods

    #region Private Members

    private readonly string id;
    /// <summary>
    /// Owned by the result: Dispose disposes every entry in it.
    /// </summary>
    private readonly List<Solution> solutions = new List<Solution>();
    private bool disposed;

    #endregion Private Members
  }
}
