/*
 * Declares the checks and operations that judge and carry out connecting, splitting and grouping
 * of signals. Each Can... query pairs with an action that takes the same arguments. The connect
 * members also fill the passed StringCollection with messages, and Save takes no arguments.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Judges and carries out connecting, splitting and grouping of signals for the signal connection service.
  /// </summary>
  public interface IConnectionAssistant
  {
    bool CanConnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages);

    bool Connect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages);

    void Disconnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination);

    bool CanSplit(ConnectableSignal signal, IecType dataType);

    bool Split(ConnectableSignal signal, IecType dataType);

    bool CanGroup(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType);

    bool GroupSignals(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType);

    /// <summary>
    /// Checks one source and destination pair, where CanConnect and Connect take whole collections.
    /// </summary>
    bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages);

    void Save();
  }
}
