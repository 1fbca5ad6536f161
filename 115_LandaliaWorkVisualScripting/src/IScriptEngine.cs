/*
 * Tests whether a code string forms a complete submission, and runs a submission, returning its
 * outcome.
 */
namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptEngine
  {
    bool IsCompleteSubmission(string code);

    IScriptSubmissionExecution ExecuteSubmission(string code);
  }
}
