/*
 * Builds and presents a display tree over the field bus model. TreeNodeWrapperCreator wraps a root
 * item and walks it depth first, adding a TreeNodeWrapper for each signal of a signal provider and
 * each visible child of a node, each holding its parent. A TreeNodeWrapper reads name, address,
 * type and icons from its wrapped item by type checks. It asks the connection site whether a
 * signal is connected or simulated, and hands out property descriptors and a connection field for
 * the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using LanviTix.CellDiagram.UI.Common.Image;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Icons;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.PropertyProvider;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using LanviTix.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Wrapper
{
  /// <summary>
  /// Wrapper for data <see cref="IIdentification"/>
  /// </summary>
  internal class TreeNodeWrapper : ITreeNodeWrapper, ISelectionIdentWrapper, IPropertyProvider, INamed
  {
    private readonly IEventAggregator eventAggregator;
    private readonly IConnectionSite connectionSite;
    /// <summary>
    /// The wrapper never adds to this list itself; TreeNodeWrapperCreator fills it through Children
    /// after construction.
    /// </summary>
    private readonly IList<ITreeNodeWrapper> children = new List<ITreeNodeWrapper>();
    /// <summary>
    /// Null means not yet decided; only the non-signal case stores a value here.
    /// </summary>
    private bool? hasSimulation;
    /// <summary>
    /// Null until IsConnected is first read; the value is then kept for the wrapper's lifetime and
    /// not refreshed.
    /// </summary>
    private bool? isConnected;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNodeWrapper"/> class.
    /// </summary>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="data">The node data.</param>
    /// <param name="parent">The parent node's model.</param>
    /// <param name="connectionSite">The connection manager.</param>
    public TreeNodeWrapper(
      IEventAggregator eventAggregator,
      IIdentification data,
      ITreeNodeWrapper parent,
      IConnectionSite connectionSite)
    {
      this.eventAggregator = eventAggregator;
      this.connectionSite = connectionSite;
      Data = data;
      Parent = parent;
    }

    /// <summary>
    /// Name always reads null and cannot be set; the shown text comes from DisplayName.
    /// </summary>
    public string Name
    {
      get
      {
        return null;
      }

      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Gets the property descriptors.
    /// </summary>
    /// <returns>The tree node's property descriptors.</returns>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      // The order of cases matters: a provider is tested before a node, so an item that is both
      // gets the provider's properties.
      switch (Data)
      {
        case ISignalProvider provider:
          return new SignalProviderPropertyProvider(provider).GetProperties();

        case INode node:
          return new BusNodePropertyProvider(node).GetProperties();

        case ISignal signal:
          // Signal properties are read-only when the signal reports so for this connection site.
          // The descriptors come from the specified provider's signal manager and are built around
          // this wrapper rather than the raw signal.
          var isReadonly = signal.IsReadOnly(connectionSite);
          return new SignalPropertyProvider(connectionSite.SpecifiedFieldBusProvider.GetSignalManager(), this, isReadonly).GetProperties();
      }

      // Any other item type has no properties and yields an empty array.
      return new IPropertyDescriptor[0];
    }

    #region ITreeNodeWrapper

    /// <inheritdoc />
    public IIdentification Data { get; }

    /// <inheritdoc />
    public string DisplayName
    {
      get
      {
        switch (Data)
        {
          case INode node:
            return node.Name;

          case ISignal signal:
            return signal.DisplayName;
        }

        // Items that are neither node nor signal show this fixed text.
        return "not defined";
      }
    }

    /// <inheritdoc />
    public string BusNodeType
    {
      get
      {
        switch (Data)
        {
          case INode node:
            return $"{node.BusNodeType}";
        }

        return "";
      }
    }

    /// <inheritdoc />
    public string DisplayAddress
    {
      get
      {
        return (Data as ISignal)?.DisplayAddress;
      }
    }

    /// <inheritdoc />
    public string IconFile => "CInput";

    /// <inheritdoc />
    public string SafeIcon
    {
      get
      {
        // Only a signal flagged as safety gets the safe icon; folders and non-safety signals get
        // null.
        return (Data as ISignal)?.IsSafety == true ? IconNames.Safe : null;
      }
    }

    /// <inheritdoc />
    public string Type
    {
      get
      {
        return Data is ISignal signal ? signal.Type.DisplayText : "";
      }
    }

    /// <inheritdoc />
    public uint? BitLength
    {
      get
      {
        return (Data as ISignal)?.Type.BitLength;
      }
    }

    /// <inheritdoc />
    public string SelectionIdentification => Data.SelectionIdentification;

    /// <inheritdoc />
    public ITreeNodeWrapper Parent { get; }

    /// <inheritdoc />
    public IConnectionFieldWrapper ConnectionField
    {
      get
      {
        // Nodes always get a connection field, but a signal gets one only when its parent wraps a
        // node; any other item gets null. A new field is built on each read, and connection state
        // is passed as a delegate so the field reads IsConnected when it needs it.
        if (Data is INode)
        {
          return new ConnectionFieldWrapper(eventAggregator, () => IsConnected, IsFolder(), Image, Data);
        }

        if (Data is ISignal && Parent?.Data is INode)
        {
          return new ConnectionFieldWrapper(eventAggregator, () => IsConnected, IsFolder(), Image, Data);
        }

        return null;
      }
    }

    /// <inheritdoc />
    public IList<ITreeNodeWrapper> Children => children;

    /// <inheritdoc />
    public string ConnectedIcon
    {
      get
      {
        // A multi-connected signal gets the multi-connection icon without IsConnected being
        // consulted; otherwise a connected item gets the single icon and the rest get none.
        return (Data as ISignal)?.MultiConnected == true
          ? IconNames.MultiConnection
          : IsConnected ? IconNames.SingleConnection : null;
      }
    }

    /// <inheritdoc />
    public string SimulatedIcon => HasSimulation ? IconNames.Simulated : null;

    /// <inheritdoc />
    public bool IsConnected
    {
      get
      {
        if (isConnected.HasValue == false)
        {
          // Technology packet signals and plain signals count connections under the Specified
          // filter, while component simulation signals count them under the Sim filter. Anything
          // that is not a signal is never connected.
          isConnected = Data is ISignal signal
            ? signal is ISimTechPacketSignal
              ? connectionSite.GetConnections(signal, ConnectionTypeFilter.Specified).Any()
              : signal is ISimComponentSignal
                ? connectionSite.GetConnections(signal, ConnectionTypeFilter.Sim).Any()
                : connectionSite.GetConnections(signal, ConnectionTypeFilter.Specified).Any()
            : false;
        }

        return isConnected.Value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the node has a simulation.
    /// </summary>
    public bool HasSimulation
    {
      get
      {
        if (hasSimulation.HasValue == false)
        {
          // For a signal, the connection site is asked on each read and the answer is not stored;
          // for anything else, false is stored once and returned from then on.
          if (Data is ISignal signal)
          {
            return connectionSite.IsSimulatedSignal(signal);
          }
          else
          {
            hasSimulation = false;
          }
        }
        else
        {
          return hasSimulation.Value;
        }
        return hasSimulation.Value;
      }
    }

    /// <summary>
    /// Gets the image for bus nodes.
    /// </summary>
    private BitmapImage Image
    {
      get
      {
        // Stays null for anything that is not a node, or a node with no image and no simulation
        // fallback.
        BitmapImage image = null;

        if (Data is INode node)
        {
          image = node.Image;

          // When a node has no image of its own, a simulation bus node falls back to its
          // component's metadata icon converted to a bitmap.
          if (image == null && node is ISimBusNode simNode)
          {
            image = simNode.SimComponent?.ComponentMetadata.IconBitmap.ConvertFromBitmap();
          }
        }

        return image;
      }
    }
    #endregion

    /// <summary>
    /// Used to display model data in combo boxes.
    /// </summary>
    /// <returns>The display name of the model data.</returns>
    public override string ToString()
    {
      return DisplayName;
    }

    private bool IsFolder()
    {
      // Anything that is not a signal counts as a folder, so nodes and providers are folders.
      return !(Data is ISignal);
    }
  }

  /// <summary>
  /// Helper class to create the <see cref="ITreeNodeWrapper"/>.
  /// </summary>
  internal class TreeNodeWrapperCreator
  {
    private readonly IEventAggregator eventAggregator;
    private readonly PanelPositionType panelPositionType;
    private readonly IIdentification root;
    private readonly IConnectionSite connectionSite;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNodeWrapperCreator"/> class.
    /// </summary>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="panelPositionType">The panel position type.</param>
    /// <param name="root">The root model data to fill the tree.</param>
    /// <param name="connectionSite">The connection manager.</param>
    public TreeNodeWrapperCreator(
      IEventAggregator eventAggregator,
      PanelPositionType panelPositionType,
      IIdentification root,
      IConnectionSite connectionSite)
    {
      this.eventAggregator = eventAggregator;
      this.panelPositionType = panelPositionType;
      this.root = root;
      this.connectionSite = connectionSite;
    }

    /// <summary>
    /// Creates a root tree node with child nodes from the root data.
    /// </summary>
    /// <returns>The model data as <see cref="ITreeNodeWrapper"/>.</returns>
    public ITreeNodeWrapper CreateTreeNodeWrapper()
    {
      // The root wrapper has no parent; CreateChildNodes then fills the whole tree below it before
      // it is returned.
      var newRootWrapper = new TreeNodeWrapper(eventAggregator, root, null, connectionSite);
      CreateChildNodes(root, newRootWrapper);

      return newRootWrapper;
    }

    private void CreateChildNodes(IIdentification data, ITreeNodeWrapper node)
    {
      // Both checks run, so an item that is both a provider and a node gets its signals first and
      // then its visible children.
      if (data is ISignalProvider signalProvider)
      {
        signalProvider.Signals?.ForEach(childData => CreateNodeWrapper(node, childData));
      }

      if (data is INode subNode)
      {
        // Hidden children and their whole subtrees are skipped, and a null collection adds
        // nothing.
        subNode.Children?.Where(x => x.IsVisible).ForEach(childData => CreateNodeWrapper(node, childData));
      }
    }

    private void CreateNodeWrapper(ITreeNodeWrapper node, IIdentification childData)
    {
      // Each child is added to its parent before its own children are built, so the tree grows
      // depth first in the model's order.
      var newWrapper = new TreeNodeWrapper(eventAggregator, childData, node, connectionSite);
      node.Children.Add(newWrapper);
      CreateChildNodes(childData, newWrapper);
    }
  }
}
