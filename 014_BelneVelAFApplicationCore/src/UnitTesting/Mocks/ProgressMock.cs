/*
 * Do-nothing progress reporter for unit tests: CancelRequested always returns false, so code under
 * test never sees a cancellation.
 */
namespace BelneVel.AFApplicationCore.UnitTesting.Mocks
{
  using Syritia.Components;

  public class ProgressMock : ComponentBase, IProgress
  {
    public void Begin(string name, int maxSteps)
    {
    }

    public bool CancelRequested()
    {
      return false;
    }

    /// <summary>
    /// Each call returns a new, unrelated instance that is not linked to its parent.
    /// </summary>
    public IProgress CreateSubProgress()
    {
      return new ProgressMock();
    }

    public void EnableCancellation(bool enable)
    {
    }

    public void End()
    {
    }

    public void Progress(float stepsCompleted)
    {
    }

    public void Progress(float stepsCompleted, string message)
    {
    }
  }
}
