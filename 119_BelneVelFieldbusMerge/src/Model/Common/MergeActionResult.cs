/*
 * Outcome of a merge action, whose state starts as Pending and changes only inside this assembly.
 */
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common
{
  public class MergeActionResult
  {
    public MergeActionResult()
    {
      MergeActionState = MergeActionState.Pending;
    }

    public string ErrorMessage { get; }
    public MergeActionState MergeActionState { get; internal set; }
  }
}
