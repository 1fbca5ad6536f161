using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.SignalConnection;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The signal connection service a signal provider needs at start; the tests of a provider use none of it
    /// (the shipped service needs the connection tool of the I/O mapping window).
    /// </summary>
    [SyritiaComponentService(typeof(ISignalConnectionService))]
    public class SignalConnectionServiceFake : SyritiaComponent, ISignalConnectionService
    {
        public event EventHandler<EventArgs> ConnectionsLoaded { add { } remove { } }
        public IConnectionList Connections => throw new NotSupportedException();
        public IMessageLog2 MessageLog => throw new NotSupportedException();
        public IMessageLog2 MessageLogGeneral => throw new NotSupportedException();
        public string MessageLogSystemName => "Test";
        public IMessageLogs2 MessageLogs => throw new NotSupportedException();
        public ReadOnlyCollection<ISignalProvider> SignalProviders => throw new NotSupportedException();
        public ISignalProvider GetSignalProvider(string signalProviderSystemName) => throw new NotSupportedException();
        public string GetSignalProvider(ISignalProvider signalProvider) => throw new NotSupportedException();
        public IList<ISignalProvider> GetSignalProviderCombinations(ISignalProvider signalProvider, out ISignalProvider defaultProvider) => throw new NotSupportedException();
        public IOType GetSignalTypeFilterLeft(ISignalProvider leftProvider, ISignalProvider rightProvider) => throw new NotSupportedException();
        public IOType GetSignalTypeFilterRight(ISignalProvider leftProvider, ISignalProvider rightProvider) => throw new NotSupportedException();
        public void SetDefaultSignalProvider(ISignalProvider signalProviderSource, ISignalProvider signalProviderDefault) => throw new NotSupportedException();
        public ConnectableSignal GetConnectableSignal(string signalSystemName, string signalProviderSystemName) => throw new NotSupportedException();
        public IList<ConnectableSignal> GetConnectableSignalsFromOriginalSignals(IEnumerable<IIOSignal> signals) => throw new NotSupportedException();
        public bool CanConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages) => throw new NotSupportedException();
        public bool ConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages) => throw new NotSupportedException();
        public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages) => throw new NotSupportedException();
        public void Disconnect(IEnumerable<IConnection> connections) => throw new NotSupportedException();
        public void DisconnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination) => throw new NotSupportedException();
        public bool CanGroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType) => throw new NotSupportedException();
        public ConnectableSignal GroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType) => throw new NotSupportedException();
        public ConnectableSignal GroupSignalsTemporarily(IEnumerable<ConnectableSignal> signals, IecType dataType) => throw new NotSupportedException();
        public IEnumerable<ConnectableSignal> UngroupSignal(ConnectableSignal signal) => throw new NotSupportedException();
        public bool CanSplitSignal(ConnectableSignal signal, IecType dataType) => throw new NotSupportedException();
        public int GetSplitCount(IecType dataType, IecType splitType) => throw new NotSupportedException();
        public IEnumerable<ConnectableSignal> GetSplitSignalMembers(ConnectableSignal signal) => throw new NotSupportedException();
        public IEnumerable<ConnectableSignal> SplitSignal(ConnectableSignal signal, IecType dataType) => throw new NotSupportedException();
        public IEnumerable<ConnectableSignal> SplitSignalTemporarily(ConnectableSignal signal, IecType dataType) => throw new NotSupportedException();
        public ConnectableSignal UnsplitSignal(ConnectableSignal signal) => throw new NotSupportedException();
        public bool LoadConnections(IConnectionList connectionList) => throw new NotSupportedException();
        public IConnectionList SaveConnections() => throw new NotSupportedException();
        public int ValidateConnections(IConnectionList connectionList) => throw new NotSupportedException();
        public int ValidateConnections() => throw new NotSupportedException();
        public bool ValidateGroupInformation() => throw new NotSupportedException();
        public bool ValidateSplitInformation() => throw new NotSupportedException();
    }
}
