/*
 * Outcome of one submitted code string: whether it ran, the compiler diagnostics listed as errors,
 * and any exception and return value, each with a formatted string form.
 */
using System;
using System.Collections.Generic;

using Microsoft.CodeAnalysis;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptSubmissionExecution
  {
    string Code { get; }

    bool Executed { get; }

    IList<Diagnostic> Errors { get; }

    Exception Exception { get; }

    string FormattedException { get; }

    bool HasReturnValue { get; }

    object ReturnValue { get; }

    string FormattedReturnValue { get; }
  }
}
