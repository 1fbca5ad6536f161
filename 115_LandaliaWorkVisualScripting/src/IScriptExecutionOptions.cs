/*
 * Script run settings: named string arguments, a script path and a ScriptMode.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptExecutionOptions
  {
    IDictionary<string, string> ScriptArguments { get; }

    string ScriptPath { get; }

    ScriptMode ScriptMode { get; }
  }
}
