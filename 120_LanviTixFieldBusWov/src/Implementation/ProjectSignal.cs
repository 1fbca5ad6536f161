/*
 * Adapts a ConnectableSignal from the signal connection service to the field bus signal
 * interfaces. Direction, data type, connection state, grouping, splitting, address and names are
 * derived from the wrapped signal and the original signals behind it. Connection state is read
 * from SignalConnectionService.Connections on every access, so nothing is cached and results
 * follow live changes. Group and split checks go through SignalLogic, which subclasses replace
 * along with IsKrcSignal, IsGrouped, IsSplitted and DisplayName. The constructor is protected, so
 * only subclasses create instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter;
using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Implementation.SignalLogic;
using LanviTix.FieldBus.Wov.Interfaces;
using TelveVo.Create3D;
using IDataType = LanviTix.FieldBus.Interfaces.IDataType;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;
using SignalType = LanviTix.FieldBus.Enum.SignalType;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc cref="IProjectSignal" />
  public class ProjectSignal : IProjectSignal
  {
    /// <summary>
    /// Optional; when present, OriginalName comes from the matching process channel proxy of this
    /// tree item instead of from the wrapped signal.
    /// </summary>
    private readonly IFdtTreeItem treeItem;

    /// <summary>
    ///   Initializes a new instance of the <see cref="ProjectSignal" /> class.
    /// </summary>
    /// <param name="treeItem">The tree item.</param>
    /// <param name="originalSignal">The original signal.</param>
    /// <param name="signalConnectionService">The signal connection service.</param>
    protected ProjectSignal(IFdtTreeItem treeItem, ConnectableSignal originalSignal,
      ISignalConnectionService signalConnectionService)
    {
      this.treeItem = treeItem;
      SignalConnectionService = signalConnectionService;
      OriginalSignal = originalSignal;
    }

    /// <summary>
    /// Shared with subclasses, which pass it to their own signal logic.
    /// </summary>
    protected ISignalConnectionService SignalConnectionService { get; }

    /// <inheritdoc cref="IProjectSignal.Input" />
    public bool Input => OriginalSignal.IOType == IOType.Input;

    /// <inheritdoc cref="IProjectSignal.OriginalName" />
    public string OriginalName
    {
      get
      {
        if (treeItem != null)
        {
          // Resolves the FDT signal behind the wrapped signal to a process channel proxy of the
          // tree item and uses that proxy's name.
          var iOSignal = FindProcessChannelProxy(treeItem, OriginalSignal.OriginalSignal as IFdtSignal) as IIOSignal;
          return iOSignal.Name;
        }

        // Without a tree item, the single original signal's name is preferred, then the first of
        // the original signals; the result is null when neither exists.
        return OriginalSignal?.OriginalSignal?.Name ?? OriginalSignal?.OriginalSignals?.FirstOrDefault()?.Name;
      }
    }

    private ILandaliaProcessChannelProxy FindProcessChannelProxy(IFdtTreeItem fdtTreeItem, IFdtSignal signal)
    {
      var proccessChannelProxies = signal as ILandaliaProcessChannelProxy;
      // A signal that already is a proxy is returned as is; otherwise a proxy is searched by the
      // signal's total bit offset and IO direction.
      return proccessChannelProxies ?? FindProcessChannelProxy(fdtTreeItem, signal.Address.TotalBitOffset, signal.IOType);
    }

    private ILandaliaProcessChannelProxy FindProcessChannelProxy(IFdtTreeItem fdtTreeItem, long totalBitOffset,
      IOType direction)
    {
      // Takes the first proxy of the same direction whose bit range covers the offset: a proxy at
      // offset 16 with width 8 covers bits 16 to 23, so offset 20 matches and 24 does not.
      return fdtTreeItem.ProcessChannelProxies.FirstOrDefault(x =>
        x.Address.TotalBitOffset <= totalBitOffset &&
        x.Address.TotalBitOffset + x.GetBitWidth() > totalBitOffset &&
        x.IOType == direction);
    }

    /// <inheritdoc cref="IProjectSignal.SignalType" />
    public SignalType SignalType =>
      OriginalSignal.SignalProviderSystemName == "KrcIoAdapter"
        ? OriginalSignal.IsDigitalKrcIOSignal() ? SignalType.Bool : SignalType.Int
        : SignalType.Bool;

    /// <inheritdoc cref="ISignal.MultiConnected" />
    public bool MultiConnected => MinConnections(2);

    /// <inheritdoc cref="ISignal.IsConnected" />
    public bool IsConnected => MinConnections(1);

    private bool MinConnections(int minConnections)
    {
      // Because && binds tighter than ||, this reads as (any connections and from-count >=
      // minimum) or to-count >= minimum. From and To matches are counted separately, so a signal
      // with one outgoing and one incoming connection has counts of 1 and 1 and is not
      // MultiConnected.
      return SignalConnectionService.Connections.AllConnections.Any() && SignalConnectionService.Connections
          .AllConnections
          .Count(x => x.From.SignalSystemName == OriginalSignal.SystemName) >= minConnections ||
             SignalConnectionService.Connections.AllConnections
               .Count(x => x.To.SignalSystemName == OriginalSignal.SystemName) >= minConnections;
    }

    /// <inheritdoc cref="IProjectSignal.Type" />
    public IDataType Type => new DataType(OriginalSignal.DataType,
      (uint)OriginalSignal.DataType == (uint)IecType.STRING ? 0u : (uint)OriginalSignal.GetBitWidth());

    /// <inheritdoc cref="ISignal.NodeType" />
    public NodeType NodeType => this.GetOriginalSignals()
      .FirstOrDefault()
      .GetNodeType();

    /// <inheritdoc cref="IProjectSignal.IsGrouped" />
    public virtual bool IsGrouped => this.GetOriginalSignals()
      .All(x => x is IUserDefinedFdtSignal signal && Type.BitLength > signal.OriginalSignal.UsedBitWidth);

    /// <inheritdoc cref="IProjectSignal.IsReadOnly" />
    public bool IsReadOnly(IConnectionSite connectionSite) => OriginalSignal.SignalProviderSystemName !=
                                                              "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"
                                                              || connectionSite.GetConnections(this)
                                                                .ToList().Any();

    /// <inheritdoc cref="ISignal.IsSafety" />
    public bool IsSafety => this.GetOriginalSignals().Any(x => x is IFdtSignal signal && signal.IsSafeSignal);

    /// <inheritdoc cref="IProjectSignal.IsSplitted" />
    public virtual bool IsSplitted => this.GetOriginalSignals().All(x =>
      x is IUserDefinedFdtSignal signal && Type.BitLength < signal.OriginalSignal.UsedBitWidth);

    /// <inheritdoc cref="ISignal.IsKrcSignal" />
    public virtual bool IsKrcSignal => false;

    /// <inheritdoc cref="ProjectSignal.DisplayName" />
    public virtual string DisplayName => OriginalSignal?.DisplayName;

    /// <inheritdoc cref="IProjectFdtSignal.DisplayAddress" />
    public string DisplayAddress => OriginalSignal.GetOriginalSignal<IFdtSignal>()?.DisplayAddress;

    /// <inheritdoc cref="IProjectSignal.OriginalSignal" />
    public ConnectableSignal OriginalSignal { get; set; }

    /// <inheritdoc cref="IProjectSignal.CanSplitSignals" />
    public bool CanSplitSignals(ISignalConnectionService service, IEnumerable<ISignal> signals, IDataType dataType) =>
      SignalLogic.CanSplitSignals(signals, dataType);

    /// <inheritdoc cref="IProjectSignal.CanGroupSignals" />
    public bool CanGroupSignals(ISignalConnectionService service, IEnumerable<ISignal> signals) =>
      SignalLogic.CanGroupSignals(signals);

    /// <inheritdoc cref="IProjectSignal.SignalLogic" />
    public virtual ISignalLogic SignalLogic => new FdtSignalLogic(SignalConnectionService);

    /// <inheritdoc cref="IProjectSignal.SelectionIdentification" />
    public string SelectionIdentification => OriginalSignal?.SystemName;

    /// <inheritdoc />
    public int GetSignalAddress()
    {
      if (this.GetOriginalSignals().FirstOrDefault() is ProcessChannelProxy processChannelProxy)
      {
        // The bit address is the proxy's total bit offset plus the split start bit: offset 32 and
        // start bit 4 give 36. The long offset is cast to int.
        return (int) processChannelProxy.Address.TotalBitOffset + OriginalSignal.SplitStartBit;
      }

      // Signals not backed by a ProcessChannelProxy report address 0.
      return 0;
    }

    /// <inheritdoc />
    public int GetKrcIndex() => (this as IProjectKrcSignal)?.Index ?? -1;

    /// <inheritdoc />
    public string OriginalSelectionIdentification
    {
      get
      {
        // For non-KRC signals backed by a user defined FDT signal, the channel path identifies the
        // original. KRC signals and every other case fall back to the wrapped signal's system
        // name.
        if (!IsKrcSignal)
        {
          if (this.GetOriginalSignals().FirstOrDefault() is IUserDefinedFdtSignal fdtSignal)
          {
            return fdtSignal.ChannelPath;
          }
        }

        return SelectionIdentification;
      }
    }
  }
}
