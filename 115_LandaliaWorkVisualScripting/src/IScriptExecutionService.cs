/*
 * Script execution contract with events raised before a script starts and after it finishes, and a
 * flag telling whether a script is running. Engines can be created with or without
 * ScriptExecutionOptions, and Execute runs code, optionally with options, returning an int.
 */
using System;

using Landalia.WorkVisual.Scripting.Documentation;

namespace Landalia.WorkVisual.Scripting
{
  [GenerateApiDocumentation(false)]
  public interface IScriptExecutionService
  {
    event EventHandler<ScriptExecutionFinishedEventArgs> ScriptExecutionFinished;

    event EventHandler<ScriptExecutionEventArgs> ScriptExecutionStarting;

    bool IsExecuting { get; }

    IScriptEngine CreateEngine(ScriptExecutionOptions executionOptions);

    IScriptEngine CreateEngine();

    int Execute(string code);

    int Execute(string code, ScriptExecutionOptions executionOptions);
  }
}
