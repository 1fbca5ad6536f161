using System;
using System.Collections.Generic;
using System.Linq;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The connections of a project: each joins a signal (From) to another (To), both named by their system name and
  /// their provider's. The signals themselves are looked up through the connection service's providers.
  /// </summary>
  public class ConnectionList : IConnectionList
  {
    private readonly ISignalConnectionService signalConnectionService;
    private readonly List<IConnection> connections = new List<IConnection>();

    /// <summary>
    /// Initializes an empty list whose signals are looked up through the given service.
    /// </summary>
    /// <param name="signalConnectionService">The service whose providers give the signals.</param>
    public ConnectionList(ISignalConnectionService signalConnectionService)
    {
      this.signalConnectionService = signalConnectionService;
    }

    /// <summary>Gets all connections.</summary>
    public IEnumerable<IConnection> AllConnections
    {
      get { return this.connections.AsReadOnly(); }
    }

    /// <summary>
    /// Gets or sets the connections in their stored form (the connection list file).
    /// </summary>
    public List<Connection> SerializableConnections
    {
      get
      {
        return this.connections.Select(c => c as Connection ?? new Connection { From = c.From, To = c.To, Error = c.Error }).ToList();
      }

      set
      {
        this.connections.Clear();
        if (value != null)
        {
          this.connections.AddRange(value.Where(c => c != null && c.From != null && c.To != null));
        }
      }
    }

    /// <summary>Adds a connection.</summary>
    public void AddConnection(IConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      this.connections.Add(connection);
    }

    /// <summary>Removes a connection (the same object, or one joining the same two signals).</summary>
    public void RemoveConnection(IConnection connection)
    {
      if (!this.connections.Remove(connection) && connection != null)
      {
        this.connections.RemoveAll(c => Same(c.From, connection.From) && Same(c.To, connection.To));
      }
    }

    /// <summary>The connections from or to a signal.</summary>
    public IList<IConnection> GetConnections(ConnectableSignal signal)
    {
      if (signal == null)
      {
        return new List<IConnection>();
      }

      return this.connections.Where(c => Names(c.From, signal) || Names(c.To, signal)).ToList();
    }

    /// <summary>The connections of a provider's signals: those from them, those to them, or both.</summary>
    public IList<IConnection> GetConnections(ISignalProvider provider, ConnectionFilter filter)
    {
      if (provider == null)
      {
        throw new ArgumentNullException("provider");
      }

      string name = provider.SystemName;
      switch (filter)
      {
        case ConnectionFilter.OnlyFrom:
          return this.connections.Where(c => IsProvider(c.From, name)).ToList();
        case ConnectionFilter.OnlyTo:
          return this.connections.Where(c => IsProvider(c.To, name)).ToList();
        default:
          return this.connections.Where(c => IsProvider(c.From, name) || IsProvider(c.To, name)).ToList();
      }
    }

    /// <summary>The connections from or to a provider's signals.</summary>
    public IList<IConnection> GetConnections(ISignalProvider provider)
    {
      return this.GetConnections(provider, ConnectionFilter.All);
    }

    /// <summary>The signal one end of a connection names, or null when its provider or the signal is missing.</summary>
    public IIOSignal GetSignal(ConnectedSignal signal)
    {
      if (signal == null || this.signalConnectionService == null)
      {
        return null;
      }

      ISignalProvider provider = this.signalConnectionService.GetSignalProvider(signal.SignalProviderSystemName);
      return provider == null ? null : provider.GetIOSignal(signal.SignalSystemName);
    }

    /// <summary>Whether a signal has a connection.</summary>
    public bool IsSignalConnected(ConnectableSignal signal)
    {
      return this.ConnectionCount(signal) > 0;
    }

    /// <summary>The number of connections from or to a signal.</summary>
    public int ConnectionCount(ConnectableSignal signal)
    {
      return this.GetConnections(signal).Count;
    }

    /// <summary>Removes the repeats of a connection: the first of the connections joining the same two signals stays.</summary>
    public void CleanDoubleConnections()
    {
      for (int i = this.connections.Count - 1; i > 0; i--)
      {
        IConnection connection = this.connections[i];
        for (int j = 0; j < i; j++)
        {
          if (Same(this.connections[j].From, connection.From) && Same(this.connections[j].To, connection.To))
          {
            this.connections.RemoveAt(i);
            break;
          }
        }
      }
    }

    internal static bool Same(ConnectedSignal a, ConnectedSignal b)
    {
      return a != null && b != null
        && string.Equals(a.SignalSystemName, b.SignalSystemName, StringComparison.OrdinalIgnoreCase)
        && string.Equals(a.SignalProviderSystemName, b.SignalProviderSystemName, StringComparison.OrdinalIgnoreCase);
    }

    internal static bool Names(ConnectedSignal end, ConnectableSignal signal)
    {
      return end != null
        && string.Equals(end.SignalSystemName, signal.SystemName, StringComparison.OrdinalIgnoreCase)
        && string.Equals(end.SignalProviderSystemName, signal.SignalProviderSystemName, StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsProvider(ConnectedSignal end, string providerSystemName)
    {
      return end != null && string.Equals(end.SignalProviderSystemName, providerSystemName, StringComparison.OrdinalIgnoreCase);
    }
  }
}
