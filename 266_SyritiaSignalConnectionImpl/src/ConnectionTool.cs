using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Syritia.Components;
using Syritia.SignalConnection;

namespace Syritia.SignalConnectionImpl
{
  /// <summary>
  /// The connection service of the I/O mapping (component "Syritia.SignalConnection.ConnectionTool"): it holds the
  /// project's connections, signal groups and split signals over the signals of the configured signal providers
  /// (section "Syritia.SignalConnection.SignalProviders"), and asks each connection assistant (the providers and the
  /// other components of the program that are one) whether a connection, group or split may be made.
  /// </summary>
  public class ConnectionTool : SyritiaComponent, ISignalConnectionService, IConnectionToolPersistence
  {
    /// <summary>The configuration section naming the signal providers' components.</summary>
    public const string SignalProvidersSection = "Syritia.SignalConnection.SignalProviders";

    private const string MessageLogName = "SignalConnection";
    private const string GeneralMessageLogName = "General";

    private readonly List<GroupSignal> groups = new List<GroupSignal>();
    private readonly List<SplitSignal> splits = new List<SplitSignal>();
    private readonly Dictionary<string, string> defaultProviders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private ConnectionList connections;
    private List<ISignalProvider> providers;
    private Dictionary<string, ISignalProvider> providersByName;
    private bool connectionListChanged;
    private bool groupInfoChanged;
    private bool splitInfoChanged;

    /// <summary>Raised after a project's connections are loaded.</summary>
    public event EventHandler<EventArgs> ConnectionsLoaded;

    /// <summary>Raised when the connections, groups or splits become changed or saved.</summary>
    public event EventHandler ModificationChanged;

    /// <summary>Gets the connections of the project.</summary>
    public IConnectionList Connections
    {
      get { return this.connections ?? (this.connections = new ConnectionList(this)); }
    }

    public IMessageLog2 MessageLog
    {
      get { return this.GetMessageLog(MessageLogName); }
    }

    public IMessageLog2 MessageLogGeneral
    {
      get { return this.GetMessageLog(GeneralMessageLogName); }
    }

    public string MessageLogSystemName
    {
      get { return MessageLogName; }
    }

    public IMessageLogs2 MessageLogs
    {
      get { return this.GetService<IMessageLogs2>(); }
    }

    /// <summary>Gets the configured signal providers, in the order of the configuration.</summary>
    public ReadOnlyCollection<ISignalProvider> SignalProviders
    {
      get { return this.Providers.AsReadOnly(); }
    }

    public bool ConnectionListChanged
    {
      get { return this.connectionListChanged; }
      set { this.SetChanged(ref this.connectionListChanged, value); }
    }

    public bool GroupInfoChanged
    {
      get { return this.groupInfoChanged; }
      set { this.SetChanged(ref this.groupInfoChanged, value); }
    }

    public bool SplitInfoChanged
    {
      get { return this.splitInfoChanged; }
      set { this.SetChanged(ref this.splitInfoChanged, value); }
    }

    /// <summary>
    /// Gets the connection assistants (read by the signal connection service of 069): the providers that are
    /// assistants and the other components of the program that are (e.g. the general signal adapter).
    /// </summary>
    protected ReadOnlyCollection<IConnectionAssistant> ConnectionAssistants
    {
      get
      {
        IEnumerable<object> components = this.Container == null ? Enumerable.Empty<object>() : this.Container.Components.Cast<object>();
        return this.Providers.Cast<object>().Concat(components).OfType<IConnectionAssistant>().Distinct().ToList().AsReadOnly();
      }
    }

    private List<ISignalProvider> Providers
    {
      get
      {
        if (this.providers == null)
        {
          this.LoadProviders();
        }

        return this.providers ?? new List<ISignalProvider>();
      }
    }

    #region Providers

    public ISignalProvider GetSignalProvider(string signalProviderSystemName)
    {
      if (signalProviderSystemName == null)
      {
        return null;
      }

      var _ = this.Providers;
      ISignalProvider provider;
      return this.providersByName.TryGetValue(signalProviderSystemName, out provider) ? provider : null;
    }

    public string GetSignalProvider(ISignalProvider signalProvider)
    {
      return signalProvider == null ? null : signalProvider.SystemName;
    }

    /// <summary>The providers whose signals may be connected with the given one's, and the one shown first.</summary>
    public IList<ISignalProvider> GetSignalProviderCombinations(ISignalProvider signalProvider, out ISignalProvider defaultProvider)
    {
      List<ISignalProvider> others = this.Providers.Where(p => p != signalProvider).ToList();
      string defaultName;
      defaultProvider = null;
      if (signalProvider != null && this.defaultProviders.TryGetValue(signalProvider.SystemName, out defaultName))
      {
        defaultProvider = others.FirstOrDefault(p => string.Equals(p.SystemName, defaultName, StringComparison.OrdinalIgnoreCase));
      }

      defaultProvider = defaultProvider ?? others.FirstOrDefault();
      return others;
    }

    /// <summary>The signal directions shown on the left side: both, each side shows inputs and outputs.</summary>
    public IOType GetSignalTypeFilterLeft(ISignalProvider leftProvider, ISignalProvider rightProvider)
    {
      return IOType.InputOutput;
    }

    /// <summary>The signal directions shown on the right side: both, each side shows inputs and outputs.</summary>
    public IOType GetSignalTypeFilterRight(ISignalProvider leftProvider, ISignalProvider rightProvider)
    {
      return IOType.InputOutput;
    }

    public void SetDefaultSignalProvider(ISignalProvider signalProviderSource, ISignalProvider signalProviderDefault)
    {
      if (signalProviderSource == null)
      {
        throw new ArgumentNullException("signalProviderSource");
      }

      if (signalProviderDefault == null)
      {
        this.defaultProviders.Remove(signalProviderSource.SystemName);
      }
      else
      {
        this.defaultProviders[signalProviderSource.SystemName] = signalProviderDefault.SystemName;
      }
    }

    #endregion

    #region Signals

    /// <summary>
    /// The signal a connection end names: a group, a split member or a provider's signal; null when none of them
    /// has the name.
    /// </summary>
    public ConnectableSignal GetConnectableSignal(string signalSystemName, string signalProviderSystemName)
    {
      GroupSignal group = this.groups.FirstOrDefault(g => Is(g.SystemName, signalSystemName) && Is(g.SignalProviderSystemName, signalProviderSystemName));
      if (group != null)
      {
        return this.ToConnectable(group);
      }

      foreach (SplitSignal split in this.splits.Where(s => Is(s.SignalProviderSystemName, signalProviderSystemName)))
      {
        SplitSignalMember member = split.SplitMembers.FirstOrDefault(m => Is(m.SystemName, signalSystemName));
        if (member != null)
        {
          IIOSignal source = this.GetOriginal(split.SplitSourceSystemName, split.SignalProviderSystemName);
          return source == null ? null : ToConnectable(member, source);
        }
      }

      IIOSignal signal = this.GetOriginal(signalSystemName, signalProviderSystemName);
      return signal == null ? null : new ConnectableSignal(signal);
    }

    /// <summary>
    /// The signals the mapping shows for provider signals: a grouped signal gives its group (once), a split signal
    /// its members, any other signal itself.
    /// </summary>
    public IList<ConnectableSignal> GetConnectableSignalsFromOriginalSignals(IEnumerable<IIOSignal> signals)
    {
      var result = new List<ConnectableSignal>();
      var doneGroups = new HashSet<GroupSignal>();
      foreach (IIOSignal signal in signals)
      {
        GroupSignal group = this.FindGroup(signal);
        if (group != null)
        {
          if (doneGroups.Add(group))
          {
            result.Add(this.ToConnectable(group));
          }

          continue;
        }

        SplitSignal split = this.FindSplit(signal.FullName, signal.SignalProviderSystemName);
        if (split != null)
        {
          result.AddRange(split.SplitMembers.Select(m => ToConnectable(m, signal)));
          continue;
        }

        result.Add(new ConnectableSignal(signal));
      }

      return result;
    }

    #endregion

    #region Connecting

    /// <summary>
    /// Whether the sources can be connected with the destinations, pair by pair in order: both lists hold the same
    /// number of signals, each pair is valid and not yet connected, and every connection assistant agrees.
    /// </summary>
    public bool CanConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages)
    {
      var sources = new ReadOnlyCollection<ConnectableSignal>(source.ToList());
      var destinations = new ReadOnlyCollection<ConnectableSignal>(destination.ToList());
      if (sources.Count == 0 || destinations.Count == 0)
      {
        errorMessages.Add("Select the signals to connect on both sides.");
        return false;
      }

      if (sources.Count != destinations.Count)
      {
        errorMessages.Add(string.Format(CultureInfo.CurrentCulture, "{0} source signals cannot be connected with {1} destination signals.", sources.Count, destinations.Count));
        return false;
      }

      bool result = true;
      for (int i = 0; i < sources.Count; i++)
      {
        if (this.AreConnected(sources[i], destinations[i]))
        {
          errorMessages.Add(string.Format(CultureInfo.CurrentCulture, "{0} and {1} are connected already.", sources[i].DisplayName, destinations[i].DisplayName));
          result = false;
        }
        else if (!this.IsConnectionValid(sources[i], destinations[i], errorMessages))
        {
          result = false;
        }
      }

      if (!result)
      {
        return false;
      }

      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        if (!assistant.CanConnect(sources, destinations, errorMessages))
        {
          result = false;
        }
      }

      return result;
    }

    /// <summary>Connects the sources with the destinations pair by pair, when all may be connected.</summary>
    public bool ConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages)
    {
      var sources = new ReadOnlyCollection<ConnectableSignal>(source.ToList());
      var destinations = new ReadOnlyCollection<ConnectableSignal>(destination.ToList());
      if (!this.CanConnectSignals(sources, destinations, errorMessages))
      {
        return false;
      }

      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        if (!assistant.Connect(sources, destinations, errorMessages))
        {
          return false;
        }
      }

      for (int i = 0; i < sources.Count; i++)
      {
        this.Connections.AddConnection(new Connection { From = this.ToConnected(sources[i]), To = this.ToConnected(destinations[i]) });
      }

      this.ConnectionListChanged = true;
      return true;
    }

    /// <summary>
    /// Whether one signal may be connected with another: both exist, they are two signals, their widths are equal,
    /// and every connection assistant agrees.
    /// </summary>
    public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
    {
      if (source == null || destination == null)
      {
        errorMessages.Add("A signal of the connection does not exist.");
        return false;
      }

      if (Is(source.SystemName, destination.SystemName) && Is(source.SignalProviderSystemName, destination.SignalProviderSystemName))
      {
        errorMessages.Add(string.Format(CultureInfo.CurrentCulture, "{0} cannot be connected with itself.", source.DisplayName));
        return false;
      }

      int sourceWidth = BitWidth(source);
      int destinationWidth = BitWidth(destination);
      if (sourceWidth != destinationWidth)
      {
        errorMessages.Add(string.Format(CultureInfo.CurrentCulture, "{0} ({1} bits) and {2} ({3} bits) differ in width.", source.DisplayName, sourceWidth, destination.DisplayName, destinationWidth));
        return false;
      }

      bool result = true;
      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        if (!assistant.IsConnectionValid(source, destination, errorMessages))
        {
          result = false;
        }
      }

      return result;
    }

    public void Disconnect(IEnumerable<IConnection> connections)
    {
      foreach (IConnection connection in connections.ToList())
      {
        ConnectableSignal from = this.GetConnectableSignal(connection.From.SignalSystemName, connection.From.SignalProviderSystemName);
        ConnectableSignal to = this.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
        if (from != null && to != null)
        {
          this.NotifyDisconnect(new[] { from }, new[] { to });
        }

        this.Connections.RemoveConnection(connection);
        this.ConnectionListChanged = true;
      }
    }

    /// <summary>Removes the connections between the sources and the destinations, pair by pair.</summary>
    public void DisconnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination)
    {
      List<ConnectableSignal> sources = source.ToList();
      List<ConnectableSignal> destinations = destination.ToList();
      this.NotifyDisconnect(sources, destinations);
      for (int i = 0; i < Math.Min(sources.Count, destinations.Count); i++)
      {
        foreach (IConnection connection in this.Between(sources[i], destinations[i]))
        {
          this.Connections.RemoveConnection(connection);
          this.ConnectionListChanged = true;
        }
      }
    }

    #endregion

    #region Groups

    /// <summary>
    /// Whether signals can be grouped into one of the data type: at least two single signals of one provider and one
    /// direction, in no group, not split and not connected, that fit into the type, and every assistant agrees.
    /// </summary>
    public bool CanGroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType)
    {
      List<ConnectableSignal> list = signals.ToList();
      if (list.Count < 2 || list.Any(s => s.SignalKind != SignalKind.Single)
        || list.Select(s => s.SignalProviderSystemName).Distinct(StringComparer.OrdinalIgnoreCase).Count() != 1
        || list.Select(s => s.IOType).Distinct().Count() != 1
        || list.Any(s => this.FindGroup(s.OriginalSignal) != null || this.IsConnected(s)))
      {
        return false;
      }

      if (list.Sum(s => BitWidth(s)) > BitWidth(dataType))
      {
        return false;
      }

      var readOnly = list.AsReadOnly();
      return this.ConnectionAssistants.All(a => a.CanGroup(readOnly, dataType));
    }

    public ConnectableSignal GroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType)
    {
      List<ConnectableSignal> list = signals.ToList();
      if (!this.CanGroupSignals(list, dataType))
      {
        return null;
      }

      var readOnly = list.AsReadOnly();
      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        if (!assistant.GroupSignals(readOnly, dataType))
        {
          return null;
        }
      }

      GroupSignal group = NewGroup(list, dataType);
      this.groups.Add(group);
      this.GroupInfoChanged = true;
      return this.ToConnectable(group);
    }

    /// <summary>The group the signals would form, without keeping it.</summary>
    public ConnectableSignal GroupSignalsTemporarily(IEnumerable<ConnectableSignal> signals, IecType dataType)
    {
      List<ConnectableSignal> list = signals.ToList();
      return list.Count == 0 ? null : new ConnectableSignal(SignalKind.Group, NewGroup(list, dataType).SystemName, NewGroup(list, dataType).DisplayName, list[0].SignalProviderSystemName, dataType, list.Select(s => s.OriginalSignal).ToList(), 0);
    }

    /// <summary>Dissolves a group (its connections are removed) and gives its members back.</summary>
    public IEnumerable<ConnectableSignal> UngroupSignal(ConnectableSignal signal)
    {
      GroupSignal group = signal == null ? null : this.groups.FirstOrDefault(g => Is(g.SystemName, signal.SystemName) && Is(g.SignalProviderSystemName, signal.SignalProviderSystemName));
      if (group == null)
      {
        return new ConnectableSignal[0];
      }

      this.Disconnect(this.Connections.GetConnections(signal));
      this.groups.Remove(group);
      this.GroupInfoChanged = true;
      return signal.OriginalSignals.Select(s => new ConnectableSignal(s)).ToList();
    }

    #endregion

    #region Splits

    /// <summary>
    /// Whether a single signal can be split into members of the data type: the type is narrower and divides the
    /// signal's width, the signal is not split, grouped or connected, and every assistant agrees.
    /// </summary>
    public bool CanSplitSignal(ConnectableSignal signal, IecType dataType)
    {
      if (signal == null || signal.SignalKind != SignalKind.Single || this.GetSplitCount(signal.DataType, dataType) < 2
        || this.FindSplit(signal.SystemName, signal.SignalProviderSystemName) != null || this.FindGroup(signal.OriginalSignal) != null || this.IsConnected(signal))
      {
        return false;
      }

      return this.ConnectionAssistants.All(a => a.CanSplit(signal, dataType));
    }

    /// <summary>How many members of the split type a signal of the data type gives (0 when it does not divide).</summary>
    public int GetSplitCount(IecType dataType, IecType splitType)
    {
      int width = BitWidth(dataType);
      int splitWidth = BitWidth(splitType);
      if (width == 0 || splitWidth == 0 || width % splitWidth != 0)
      {
        return 0;
      }

      return width / splitWidth;
    }

    /// <summary>The members of a split signal, given the signal or one of its members.</summary>
    public IEnumerable<ConnectableSignal> GetSplitSignalMembers(ConnectableSignal signal)
    {
      SplitSignal split = this.SplitOf(signal);
      if (split == null)
      {
        return new ConnectableSignal[0];
      }

      IIOSignal source = this.GetOriginal(split.SplitSourceSystemName, split.SignalProviderSystemName) ?? signal.OriginalSignal;
      return split.SplitMembers.Select(m => ToConnectable(m, source)).ToList();
    }

    public IEnumerable<ConnectableSignal> SplitSignal(ConnectableSignal signal, IecType dataType)
    {
      if (!this.CanSplitSignal(signal, dataType))
      {
        return new ConnectableSignal[0];
      }

      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        if (!assistant.Split(signal, dataType))
        {
          return new ConnectableSignal[0];
        }
      }

      SplitSignal split = this.NewSplit(signal, dataType);
      this.splits.Add(split);
      this.SplitInfoChanged = true;
      return split.SplitMembers.Select(m => ToConnectable(m, signal.OriginalSignal)).ToList();
    }

    /// <summary>The members a split would give, without keeping the split.</summary>
    public IEnumerable<ConnectableSignal> SplitSignalTemporarily(ConnectableSignal signal, IecType dataType)
    {
      if (signal == null || this.GetSplitCount(signal.DataType, dataType) < 2)
      {
        return new ConnectableSignal[0];
      }

      return this.NewSplit(signal, dataType).SplitMembers.Select(m => ToConnectable(m, signal.OriginalSignal)).ToList();
    }

    /// <summary>
    /// Joins a split signal again (given the signal or a member) and gives the whole signal back; refused (null)
    /// while a member is connected.
    /// </summary>
    public ConnectableSignal UnsplitSignal(ConnectableSignal signal)
    {
      SplitSignal split = this.SplitOf(signal);
      if (split == null)
      {
        return null;
      }

      if (this.GetSplitSignalMembers(signal).Any(this.IsConnected))
      {
        return null;
      }

      this.splits.Remove(split);
      this.SplitInfoChanged = true;
      IIOSignal source = this.GetOriginal(split.SplitSourceSystemName, split.SignalProviderSystemName);
      return source == null ? null : new ConnectableSignal(source);
    }

    #endregion

    #region Loading, saving, validation

    /// <summary>Takes the connections of a project (those whose signals are missing are marked), and reports them loaded.</summary>
    public bool LoadConnections(IConnectionList connectionList)
    {
      var list = new ConnectionList(this);
      list.SerializableConnections = connectionList == null ? new List<Connection>() : connectionList.AllConnections.Select(ToConnection).ToList();
      this.connections = list;
      this.ValidateConnections(list);
      this.ConnectionListChanged = false;
      EventHandler<EventArgs> handler = this.ConnectionsLoaded;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }

      return true;
    }

    /// <summary>A copy of the connections to store; the connection assistants save their own data first.</summary>
    public IConnectionList SaveConnections()
    {
      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        assistant.Save();
      }

      var list = new ConnectionList(this);
      list.SerializableConnections = ((ConnectionList)this.Connections).SerializableConnections;
      return list;
    }

    /// <summary>Marks each connection whose signals are missing or no longer fit as erroneous; gives their number.</summary>
    public int ValidateConnections(IConnectionList connectionList)
    {
      int invalid = 0;
      foreach (IConnection connection in connectionList.AllConnections.ToList())
      {
        ConnectableSignal from = connection.From == null ? null : this.GetConnectableSignal(connection.From.SignalSystemName, connection.From.SignalProviderSystemName);
        ConnectableSignal to = connection.To == null ? null : this.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
        bool error = !this.IsConnectionValid(from, to, new StringCollection());
        var stored = connection as Connection;
        if (stored != null)
        {
          stored.Error = error;
        }

        if (error)
        {
          invalid++;
        }
      }

      return invalid;
    }

    public int ValidateConnections()
    {
      return this.ValidateConnections(this.Connections);
    }

    /// <summary>Removes the groups of which a member is missing; false when there was one.</summary>
    public bool ValidateGroupInformation()
    {
      int removed = this.groups.RemoveAll(g => g.GroupMemberSystemNames.Any(n => this.GetOriginal(n, g.SignalProviderSystemName) == null));
      if (removed > 0)
      {
        this.GroupInfoChanged = true;
      }

      return removed == 0;
    }

    /// <summary>Removes the splits whose signal is missing; false when there was one.</summary>
    public bool ValidateSplitInformation()
    {
      int removed = this.splits.RemoveAll(s => this.GetOriginal(s.SplitSourceSystemName, s.SignalProviderSystemName) == null);
      if (removed > 0)
      {
        this.SplitInfoChanged = true;
      }

      return removed == 0;
    }

    public void LoadConnections(IList<IConnection> connections)
    {
      var list = new ConnectionList(this);
      list.SerializableConnections = connections == null ? new List<Connection>() : connections.Select(ToConnection).ToList();
      this.connections = list;
      this.ConnectionListChanged = false;
    }

    public void LoadGroupInfo(IList<GroupSignal> groupInfo)
    {
      this.groups.Clear();
      if (groupInfo != null)
      {
        this.groups.AddRange(groupInfo.Where(g => g != null));
      }

      this.GroupInfoChanged = false;
    }

    public void LoadSplitInfo(IList<SplitSignal> splitInfo)
    {
      this.splits.Clear();
      if (splitInfo != null)
      {
        this.splits.AddRange(splitInfo.Where(s => s != null));
      }

      this.SplitInfoChanged = false;
    }

    IList<IConnection> IConnectionToolPersistence.SaveConnections()
    {
      return this.Connections.AllConnections.ToList();
    }

    public IList<GroupSignal> SaveGroupInfo()
    {
      return this.groups.ToList();
    }

    public IList<SplitSignal> SaveSplitInfo()
    {
      return this.splits.ToList();
    }

    public void ClearConnections()
    {
      this.connections = new ConnectionList(this);
      this.ConnectionListChanged = false;
    }

    public void ClearGroupInfo()
    {
      this.groups.Clear();
      this.GroupInfoChanged = false;
    }

    public void ClearSplitInfo()
    {
      this.splits.Clear();
      this.SplitInfoChanged = false;
    }

    #endregion

    #region Helpers

    /// <summary>The bits of a data type (0 for one without a fixed width).</summary>
    internal static int BitWidth(IecType dataType)
    {
      switch (dataType)
      {
        case IecType.Bool:
        case IecType.BIT:
          return 1;
        case IecType.Byte:
        case IecType.SInt:
        case IecType.USInt:
          return 8;
        case IecType.Word:
        case IecType.Int:
        case IecType.UInt:
          return 16;
        case IecType.DWord:
        case IecType.DInt:
        case IecType.UDInt:
        case IecType.Real:
        case IecType.Time:
          return 32;
        case IecType.LWord:
        case IecType.LInt:
        case IecType.ULInt:
        case IecType.LReal:
        case IecType.LTime:
          return 64;
        default:
          return 0;
      }
    }

    private static int BitWidth(IIOSignal signal)
    {
      return signal.UsedBitWidth > 0 ? signal.UsedBitWidth : BitWidth(signal.DataType);
    }

    private static int BitWidth(ConnectableSignal signal)
    {
      switch (signal.SignalKind)
      {
        case SignalKind.Group:
          return signal.OriginalSignals.Sum(s => BitWidth(s));
        case SignalKind.SplitMember:
          return BitWidth(signal.DataType);
        default:
          return signal.OriginalSignal != null ? BitWidth(signal.OriginalSignal) : BitWidth(signal.DataType);
      }
    }

    private static bool Is(string a, string b)
    {
      return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    private static Connection ToConnection(IConnection connection)
    {
      return connection as Connection ?? new Connection { From = connection.From, To = connection.To, Error = connection.Error };
    }

    private static ConnectableSignal ToConnectable(SplitSignalMember member, IIOSignal source)
    {
      return new ConnectableSignal(SignalKind.SplitMember, member.SystemName, member.DisplayName, source.SignalProviderSystemName, member.DataType, new[] { source }, member.SplitStartBit);
    }

    private static GroupSignal NewGroup(IList<ConnectableSignal> members, IecType dataType)
    {
      return new GroupSignal
      {
        SystemName = string.Join("+", members.Select(s => s.SystemName)),
        DisplayName = members.Count == 1 ? members[0].DisplayName : members[0].DisplayName + ".." + members[members.Count - 1].DisplayName,
        SignalProviderSystemName = members[0].SignalProviderSystemName,
        DataType = dataType,
        GroupMemberSystemNames = members.Select(s => s.SystemName).ToList(),
      };
    }

    private SplitSignal NewSplit(ConnectableSignal signal, IecType dataType)
    {
      int width = BitWidth(dataType);
      var split = new SplitSignal { SignalProviderSystemName = signal.SignalProviderSystemName, SplitSourceSystemName = signal.SystemName, SplitDataType = dataType };
      for (int i = 0, count = this.GetSplitCount(signal.DataType, dataType); i < count; i++)
      {
        split.SplitMembers.Add(new SplitSignalMember
        {
          SystemName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", signal.SystemName, i),
          DisplayName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", signal.DisplayName, i),
          DataType = dataType,
          SplitStartBit = i * width,
          SplitUsedBitWidth = width,
        });
      }

      return split;
    }

    private ConnectableSignal ToConnectable(GroupSignal group)
    {
      List<IIOSignal> members = group.GroupMemberSystemNames.Select(n => this.GetOriginal(n, group.SignalProviderSystemName)).Where(s => s != null).ToList();
      return new ConnectableSignal(SignalKind.Group, group.SystemName, group.DisplayName, group.SignalProviderSystemName, group.DataType, members, 0);
    }

    private ConnectedSignal ToConnected(ConnectableSignal signal)
    {
      string displayPath = signal.DisplayName;
      ISignalProvider provider = this.GetSignalProvider(signal.SignalProviderSystemName);
      if (provider != null && signal.SignalKind == SignalKind.Single && signal.OriginalSignal != null)
      {
        displayPath = provider.GetDisplayPath(signal.OriginalSignal) ?? displayPath;
      }

      return new ConnectedSignal(signal.SystemName, signal.SignalProviderSystemName, displayPath);
    }

    private IIOSignal GetOriginal(string signalSystemName, string signalProviderSystemName)
    {
      ISignalProvider provider = this.GetSignalProvider(signalProviderSystemName);
      return provider == null ? null : provider.GetIOSignal(signalSystemName);
    }

    private GroupSignal FindGroup(IIOSignal signal)
    {
      return signal == null ? null : this.groups.FirstOrDefault(g => Is(g.SignalProviderSystemName, signal.SignalProviderSystemName) && g.GroupMemberSystemNames.Any(n => Is(n, signal.FullName)));
    }

    private SplitSignal FindSplit(string signalSystemName, string signalProviderSystemName)
    {
      return this.splits.FirstOrDefault(s => Is(s.SplitSourceSystemName, signalSystemName) && Is(s.SignalProviderSystemName, signalProviderSystemName));
    }

    private SplitSignal SplitOf(ConnectableSignal signal)
    {
      if (signal == null)
      {
        return null;
      }

      return this.FindSplit(signal.SystemName, signal.SignalProviderSystemName)
        ?? this.splits.FirstOrDefault(s => Is(s.SignalProviderSystemName, signal.SignalProviderSystemName) && s.SplitMembers.Any(m => Is(m.SystemName, signal.SystemName)));
    }

    private bool IsConnected(ConnectableSignal signal)
    {
      return this.Connections.IsSignalConnected(signal);
    }

    private bool AreConnected(ConnectableSignal a, ConnectableSignal b)
    {
      return this.Between(a, b).Any();
    }

    private IEnumerable<IConnection> Between(ConnectableSignal a, ConnectableSignal b)
    {
      return this.Connections.AllConnections.Where(c => (ConnectionList.Names(c.From, a) && ConnectionList.Names(c.To, b)) || (ConnectionList.Names(c.From, b) && ConnectionList.Names(c.To, a))).ToList();
    }

    private void NotifyDisconnect(IList<ConnectableSignal> sources, IList<ConnectableSignal> destinations)
    {
      var from = new ReadOnlyCollection<ConnectableSignal>(sources);
      var to = new ReadOnlyCollection<ConnectableSignal>(destinations);
      foreach (IConnectionAssistant assistant in this.ConnectionAssistants)
      {
        assistant.Disconnect(from, to);
      }
    }

    private IMessageLog2 GetMessageLog(string name)
    {
      IMessageLogs2 logs = this.MessageLogs;
      return logs == null ? null : logs.GetMessageLog(name);
    }

    private void SetChanged(ref bool flag, bool value)
    {
      if (flag == value)
      {
        return;
      }

      flag = value;
      EventHandler handler = this.ModificationChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Takes the providers from the section "Syritia.SignalConnection.SignalProviders": each names a component of the
    /// framework that gives signals. A provider is found by its system name and by its component's name.
    /// </summary>
    private void LoadProviders()
    {
      var list = new List<ISignalProvider>();
      var byName = new Dictionary<string, ISignalProvider>(StringComparer.OrdinalIgnoreCase);
      ISyritiaConfigurationService configuration = this.ConfigurationService;
      ISyritiaComponentFramework framework = this.ComponentFramework;
      var configured = (configuration == null ? null : configuration.ReadConfiguration(SignalProvidersSection) as SignalProviderConfiguration[]) ?? new SignalProviderConfiguration[0];
      foreach (SignalProviderConfiguration item in configured)
      {
        if (framework == null || !framework.IsComponentAvailable(item.ComponentName))
        {
          continue;
        }

        var provider = framework.GetComponent(item.ComponentName) as ISignalProvider;
        if (provider == null || list.Contains(provider))
        {
          continue;
        }

        list.Add(provider);
        byName[item.ComponentName] = provider;
        if (!string.IsNullOrEmpty(provider.SystemName))
        {
          byName[provider.SystemName] = provider;
        }
      }

      this.providersByName = byName;

      // Before the component is sited (no framework yet) nothing is kept, so the providers are read once it is.
      if (framework != null)
      {
        this.providers = list;
      }
    }

    #endregion
  }
}
