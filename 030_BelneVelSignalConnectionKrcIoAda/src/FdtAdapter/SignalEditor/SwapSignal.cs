/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  public class SwapSignal
  {
    public SwapSignal()
    {
    }
  }
}
