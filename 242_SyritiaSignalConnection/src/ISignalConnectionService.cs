/*
 * Declares the service the connection tool works through: signal providers and their pairings,
 * lookup of connectable signals, connecting and disconnecting, grouping and splitting, loading and
 * saving the connection list, and validation. The Can... members take the same arguments as the
 * acting members that follow them. The connect checks collect reasons in the passed
 * StringCollection. Signals come in as IEnumerable here, where IConnectionAssistant takes
 * ReadOnlyCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syritia.Components;

namespace Syritia.SignalConnection
{
  public interface ISignalConnectionService
  {
    event EventHandler<EventArgs> ConnectionsLoaded;

    IConnectionList Connections { get; }

    IMessageLog2 MessageLog { get; }

    IMessageLog2 MessageLogGeneral { get; }

    string MessageLogSystemName { get; }

    IMessageLogs2 MessageLogs { get; }

    ReadOnlyCollection<ISignalProvider> SignalProviders { get; }

    ISignalProvider GetSignalProvider(string signalProviderSystemName);

    /// <summary>
    /// The overload in the other direction: it takes a provider object and answers with a string.
    /// </summary>
    string GetSignalProvider(ISignalProvider signalProvider);

    /// <summary>
    /// Besides the list, it hands back a default provider through the out parameter.
    /// </summary>
    IList<ISignalProvider> GetSignalProviderCombinations(ISignalProvider signalProvider, out ISignalProvider defaultProvider);

    IOType GetSignalTypeFilterLeft(ISignalProvider leftProvider, ISignalProvider rightProvider);

    IOType GetSignalTypeFilterRight(ISignalProvider leftProvider, ISignalProvider rightProvider);

    void SetDefaultSignalProvider(ISignalProvider signalProviderSource, ISignalProvider signalProviderDefault);

    ConnectableSignal GetConnectableSignal(string signalSystemName, string signalProviderSystemName);

    IList<ConnectableSignal> GetConnectableSignalsFromOriginalSignals(IEnumerable<IIOSignal> signals);

    bool CanConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages);

    bool ConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages);

    bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages);

    void Disconnect(IEnumerable<IConnection> connections);

    void DisconnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination);

    bool CanGroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType);

    /// <summary>
    /// Grouping yields one signal from many, and UngroupSignal goes back from one to a sequence;
    /// SplitSignal and UnsplitSignal mirror this.
    /// </summary>
    ConnectableSignal GroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType);

    ConnectableSignal GroupSignalsTemporarily(IEnumerable<ConnectableSignal> signals, IecType dataType);

    IEnumerable<ConnectableSignal> UngroupSignal(ConnectableSignal signal);

    bool CanSplitSignal(ConnectableSignal signal, IecType dataType);

    int GetSplitCount(IecType dataType, IecType splitType);

    IEnumerable<ConnectableSignal> GetSplitSignalMembers(ConnectableSignal signal);

    IEnumerable<ConnectableSignal> SplitSignal(ConnectableSignal signal, IecType dataType);

    IEnumerable<ConnectableSignal> SplitSignalTemporarily(ConnectableSignal signal, IecType dataType);

    ConnectableSignal UnsplitSignal(ConnectableSignal signal);

    bool LoadConnections(IConnectionList connectionList);

    IConnectionList SaveConnections();

    /// <summary>
    /// Answers with a count, where the group and split validations below answer only with a flag.
    /// </summary>
    int ValidateConnections(IConnectionList connectionList);

    int ValidateConnections();

    bool ValidateGroupInformation();

    bool ValidateSplitInformation();
  }
}
