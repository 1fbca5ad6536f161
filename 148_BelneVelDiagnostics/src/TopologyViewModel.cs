/*
 * Builds the topology nodes and connections lazily from Configuration.TopologyView on first read
 * and caches them. Reading Connections reads Nodes first, so the nodes exist before connections
 * are created for them. Each first build raises a change notification.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Diagnostics
{
   [CLSCompliant(false)]
   public class TopologyViewModel : ControllerDiagnosticsViewModel
   {
      public IList<TopologyConnection> Connections
      {
         get
         {
            if (connections == null)
            {
               connections = Configuration.TopologyView.CreateConnections(this, Nodes);
               FirePropertyChanged();
            }
            return connections;
         }
      }

      public IList<TopologyNode> Nodes
      {
         get
         {
            if (nodes == null)
            {
               nodes = Configuration.TopologyView.CreateNodes(this);
               FirePropertyChanged();
            }
            return nodes;
         }
      }

      private IList<TopologyConnection> connections;

      private IList<TopologyNode> nodes;
   }
}
