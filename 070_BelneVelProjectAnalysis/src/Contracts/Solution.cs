/*
 * Pairs a display text with a Solve delegate and an optional tag, describing one action offered
 * for an analyzer result; disposing clears the delegate and the tag once.
 */
using System;

namespace BelneVel.ProjectAnalysis.Contracts
{
  public class Solution : IDisposable
  {
    #region Public Constructors

    public Solution(string text, Func<object, bool> solveResult, object tag)
    {
      Text = text;
      Solve = solveResult;
      Tag = tag;
    }

    public Solution(string text, Func<object, bool> solveResult)
      : this(text, solveResult, null)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Neither constructor assigns this, so it stays null unless a caller sets it.
    /// </summary>
    public string Key { get; set; }

    public Func<object, bool> Solve { get; set; }

    public object Tag { get; set; }

    public string Text { get; set; }

    #endregion Public Properties

    #region Public Methods

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// After disposal Solve is null, so invoking it throws; Text and Key keep their values.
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

        Tag = null;
        Solve = null;
      }
    }

    #endregion Private Methods

    #region Private Members

    private bool disposed;

    #endregion Private Members
  }
}
