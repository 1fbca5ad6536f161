/*
 * A named region with separate input and output ISignals sets, a settable File and a settable
 * overlap flag.
 */
namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  public interface IRegion
  {
    string File { get; set; }

    ISignals Inputs { get; }

    string Name { get; }

    ISignals Outputs { get; }

    bool SignalsMayOverlapInRegion { get; set; }
  }
}
