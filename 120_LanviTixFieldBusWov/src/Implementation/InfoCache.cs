using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Interfaces;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc />
  /// <summary>
  ///   Single object with a cache for connections and nodes
  ///   should be used for caching all connections and nodes which are received.
  /// </summary>
  class InfoCache : IInfoCache
  {
    /// <summary>
    /// Filled only through Fill and emptied only through Clean; the getters hand out these same
    /// lists, so callers see later changes.
    /// </summary>
    private readonly List<IConnection> connections;
    private readonly List<INode> nodes;

    /// <summary>
    ///   Initializes a new instance of the <see cref="InfoCache" /> class.
    /// </summary>
    public InfoCache()
    {
      Initialized = false;
      connections = new List<IConnection>();
      nodes = new List<INode>();
    }

    /// <inheritdoc cref="IInfoCache.Nodes" />
    public List<INode> Nodes
    {
      // Each read while uninitialized raises PullData; with no subscriber or a handler that never
      // calls Fill, the lists stay empty and every read raises it again.
      get
      {
        if (!Initialized)
        {
          PullData?.Invoke(this, EventArgs.Empty);
        }

        return nodes;
      }
    }

    /// <inheritdoc cref="IInfoCache.Connections" />
    public List<IConnection> Connections
    {
      get
      {
        if (!Initialized)
        {
          PullData?.Invoke(this, EventArgs.Empty);
        }

        return connections;
      }
    }

    /// <inheritdoc cref="IInfoCache.PullData" />
    public event EventHandler PullData;

    /// <inheritdoc cref="IInfoCache.Initialized" />
    public bool Initialized { get; private set; }

    /// <inheritdoc cref="IInfoCache.Clean" />
    public void Clean()
    {
      Initialized = false;
      connections.Clear();
      nodes.Clear();
    }

    /// <inheritdoc cref="IInfoCache.Fill" />
    public void Fill(IEnumerable<INode> node, IEnumerable<IConnection> connection)
    {
      // Appends rather than replaces, so calling Fill twice without Clean duplicates entries.
      nodes.AddRange(node);
      connections.AddRange(connection);
      Initialized = true;
    }

    /// <inheritdoc cref="IInfoCache.GetKrcNode" />
    public INode GetKrcNode(NodeType nodeType)
    {
      // Returns the first Fdt node in the flattened tree whose first signal has the requested node
      // type; only the first signal is checked, and null is returned when none match.
      return Nodes?.Flatten(x => x.Children)
        .FirstOrDefault(x =>
          x.BusNodeType == NodeType.Fdt &&
          x is ISignalsBusNode originalIoNode &&
          originalIoNode.Signals.Any() &&
          originalIoNode.Signals.FirstOrDefault()?.NodeType == nodeType);
    }
  }
}
