/*
 * An enumerable set of ISignal bounded by From and To; both Can methods return an ICanEditAnswer
 * for a proposed name and start-to-end range.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  public interface ISignals : IEnumerable<ISignal>
  {
    int From { get; }

    int To { get; }

    ICanEditAnswer CanChangeSignal(string signalName, int signalStart, int signalEnd);

    ISignal AddSignal(string signalName, int signalStart, int signalEnd);

    /// <summary>
    /// Same as the three-argument overload, but also takes a scope string.
    /// </summary>
    ISignal AddSignal(string signalName, int signalStart, int signalEnd, string scope);

    ICanEditAnswer CanAddSignal(string signalName, int signalStart, int signalEnd);

    ISignal GetSignal(string signalName);
  }
}
