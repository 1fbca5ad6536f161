/*
 * Presents one model connection for display. For each of its two signals it gives a provider name,
 * a signal name and an icon, and it adds an icon that tells simulated from plain connections and
 * an identification built from both signals. Every property is computed from Data on each read,
 * with nothing cached. Provider names come from type checks on the signal, falling back to the
 * connections manager and then to an external signal's own provider name.
 */
using LanviTix.FieldBus.Icons;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Extension;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Wrapper
{
  /// <summary>
  /// Wrapper for a model <see cref="IConnection"/>.
  /// </summary>
  internal class ConnectionWrapper : IConnectionWrapper, ISelectionIdentWrapper
  {
    private readonly IConnectionsManager connectionsManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionWrapper" /> class.
    /// </summary>
    /// <param name="data">The model connection.</param>
    /// <param name="connectionsManager">The connection manager to que the data.</param>
    public ConnectionWrapper(IConnection data, IConnectionsManager connectionsManager)
    {
      this.connectionsManager = connectionsManager;
      Data = data;
    }

    /// <inheritdoc />
    public INodeIcon SignalAIconName => GetSignalIcon(Data.SignalA);

    /// <summary>
    /// Gets the icon for signal b.
    /// </summary>
    public INodeIcon SignalBIconName => GetSignalIcon(Data.SignalB);

    /// <inheritdoc />
    public INodeIcon ConnectionIcon
    {
      get
      {
        // Simulated connections get the simulation icon and tooltip, and every other connection
        // gets the single-connection icon.
        if (Data is ISimConnection)
        {
          return new NodeIcon(IconNames.Simulated, Resource.IoTreePanelFieldSimulationTooltip);
        }

        return new NodeIcon(IconNames.SingleConnection, Resource.IoTreePanelFieldConnectedTooltip);
      }
    }

    /// <inheritdoc />
    public IConnection Data { get; }

    /// <inheritdoc />
    public string SelectionIdentification
    {
      // Both signals' identifications are joined with a colon; a null signal leaves its side
      // empty, so a connection with only signal A identified as "idA" gives "idA:".
      get => $"{Data.SignalA?.SelectionIdentification}:{Data.SignalB?.SelectionIdentification}";
    }

    /// <inheritdoc />
    public string ProviderAName
    {
      get => GetSignalProvider(Data.SignalA);
    }

    /// <inheritdoc />
    public string SignalAName
    {
      get
      {
        // For a simulated component signal, the name of the signal it wraps is shown instead of
        // its own display name.
        if (Data.SignalA is SimComponentSignal simSignalA)
        {
          return simSignalA.OriginalSignal?.Name;
        }

        return Data.SignalA?.DisplayName;
      }
    }

    /// <inheritdoc />
    public string ProviderBName
    {
      get => GetSignalProvider(Data.SignalB);
    }

    /// <inheritdoc />
    public string SignalBName
    {
      get
      {
        // This type is tested first, so a signal of this type always shows its own display name.
        if (Data.SignalB is SimComponentKrcSignal simKrcSignal)
        {
          return simKrcSignal.DisplayName;
        }

        if (Data.SignalB is SimComponentSignal simCompSignal && simCompSignal.OriginalSignal.IsValid)
        {
          return simCompSignal.OriginalSignal?.Name;
        }

        return Data.SignalB?.DisplayName;
      }
    }

    /// <inheritdoc />
    public override string ToString()
    {
      // Fields are joined with '#', giving for example "Sim Signal#In1#Robot#Out3".
      return ProviderAName + "#" + SignalAName + "#" + ProviderBName + "#" + SignalBName;
    }

    private INodeIcon GetSignalIcon(ISignal signal)
    {
      // A null signal gives a null icon; otherwise the icon follows the signal's node type.
      return signal?.NodeType.GetIconName();
    }

    /// <summary>
    /// Checks run in a fixed order and the first match wins: sim signal, sim action signal, KRC
    /// component signal (component name and signal map name joined by " / "), then a component
    /// signal's component name or, without a component, the node name of a valid wrapped signal.
    /// </summary>
    private string GetSignalProvider(ISignal signal)
    {
      if (signal is ISimSignal)
      {
        return "Sim Signal";
      }

      if (signal is ISimActionSignal)
      {
        return "Sim Action Signal";
      }

      if (signal is SimComponentKrcSignal simKrcSignal)
      {
        return simKrcSignal.SignalMap.Node?.Component.Name + " / " + simKrcSignal.SignalMap.Name;
      }

      if (signal is ISimComponentSignal simCompSignal)
      {
        if (simCompSignal.SimComponent != null)
        {
          return simCompSignal.SimComponent.Name;
        }

        if (simCompSignal.OriginalSignal.IsValid)
        {
          return simCompSignal.OriginalSignal.Node.Name;
        }
      }

      // This is reached when no case above returned, including a component signal with neither a
      // component nor a valid wrapped signal. The manager's provider name is used first, then an
      // external signal's provider name, and otherwise null.
      return connectionsManager.GetSignalProvider(signal)?.Name ?? (signal as ISimExternalSignal)?.ProviderName;
    }
  }
}
