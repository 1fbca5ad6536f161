/*
 * Holds the connection data collected for two robots, A and B, as parallel sets: a list of pending
 * connections and a map from each child component to its transformation and node entry. The
 * constructor stores the collections it is given as they are, so later changes made through the
 * caller's references show through the properties.
 */
namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using Conversion.ComponentData;
  using TelveVo.Create3D;

  /// <summary>
  /// Pairs a child's transformation matrix with its node entry; used as the value type of the
  /// child-position maps.
  /// </summary>
  internal class ConnectionChildEntry
  {
    public Matrix Transformation { get; set; }

    public NodeEntry NodeEntry { get; set; }
  }

  internal class ConnectionData
  {
    /// <summary>
    /// No argument is checked for null; the properties have getters only, so the four references
    /// are fixed once set here.
    /// </summary>
    public ConnectionData(IList<ConnectionPendingEntry> pendingConnectionsA,
                          IDictionary<ISimComponent, ConnectionChildEntry> childPositionsA,
                          IList<ConnectionPendingEntry> pendingConnectionsB,
                          IDictionary<ISimComponent, ConnectionChildEntry> childPositionsB)
    {
      this.PendingConnectionsA = pendingConnectionsA;
      this.ChildPositionsA = childPositionsA;
      this.PendingConnectionsB = pendingConnectionsB;
      this.ChildPositionsB = childPositionsB;
    }

    public IList<ConnectionPendingEntry> PendingConnectionsA { get; }

    public IDictionary<ISimComponent, ConnectionChildEntry> ChildPositionsA { get; }

    public IList<ConnectionPendingEntry> PendingConnectionsB { get; }

    public IDictionary<ISimComponent, ConnectionChildEntry> ChildPositionsB { get; }
  }
}
