/*
 * Maps integer codes to messages, either all pairs at once or one message by code through a Try
 * pattern.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptExecutorReturnCodes
  {
    IEnumerable<KeyValuePair<int, string>> GetAll();

    bool TryGetMessage(int code, out string message);
  }
}
