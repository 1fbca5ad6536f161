/*
 * Swaps the interface connections and attached child components between two simulation components,
 * A and B, each described by a NodeContext. StoreConnections sorts each component's interfaces
 * into robot, workpiece and tool groups, records which interface of the other component should
 * take over each existing connection, snapshots the child components hanging off each side, and
 * then disconnects the connected interfaces. The caller later passes the returned ConnectionData
 * to Reconnect, which wires B's matching interfaces to A's former partners and vice versa, and to
 * RestoreChildPositions, which moves A's children onto the matching nodes of B and B's onto A.
 * Problems it detects are logged or reported through the message service, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelveVo.Create3D;
using Landalia.Logging;


namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
    class ConnectionHandler
    {
        #region Fields

        /// <summary>
        /// Used only to reach the world root while reattaching children; the message and
        /// localization services serve only the missing-interface report.
        /// </summary>
        readonly IApplication application;
        readonly IMessageService messageService;
        readonly ILocalizationService localizationService;
        /// <summary>
        /// Shared by the static helpers, which have no access to the instance services.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ConnectionHandler>();

        #endregion

        #region Constructor

        public ConnectionHandler(IApplication application, IMessageService messageService, ILocalizationService localizationService)
        {
            this.application = application;
            this.messageService = messageService;
            this.localizationService = localizationService;
        }

        #endregion

        #region interface

        /// <summary>
        /// Must run while the connections still exist, because the pending entries and the child
        /// snapshot both read IsConnected and ConnectedInterfaces before the disconnect at the end.
        /// A missing interface group is reported but does not stop the method.
        /// </summary>
        public ConnectionData StoreConnections(ISimComponent componentA, NodeContext nodeContextA, ISimComponent componentB, NodeContext nodeContextB)
        {
            GetRelevantInterfaces(componentA, out var robotInterfacesA, out var workpieceInterfacesA, out var toolInterfacesA);
            CheckForInterfaceError(componentA, robotInterfacesA, workpieceInterfacesA, toolInterfacesA);
            GetRelevantInterfaces(componentB, out var robotInterfacesB, out var workpieceInterfacesB, out var toolInterfacesB);
            CheckForInterfaceError(componentB, robotInterfacesB, workpieceInterfacesB, toolInterfacesB);

            // Every connected interface of both components; this list drives both the child filter
            // in StoreChildPositions and the final disconnect. An interface that matches more than
            // one group appears more than once.
            var connectedInterfaces = new List<ISimInterface>();
            
            connectedInterfaces.AddRange(robotInterfacesA.Where(item => item.IsConnected));
            connectedInterfaces.AddRange(workpieceInterfacesA.Where(item => item.IsConnected));
            connectedInterfaces.AddRange(toolInterfacesA.Where(item => item.IsConnected));
            connectedInterfaces.AddRange(robotInterfacesB.Where(item => item.IsConnected));
            connectedInterfaces.AddRange(workpieceInterfacesB.Where(item => item.IsConnected));
            connectedInterfaces.AddRange(toolInterfacesB.Where(item => item.IsConnected));

            var pendingConnectionsA = new List<ConnectionPendingEntry>();
            var pendingConnectionsB = new List<ConnectionPendingEntry>();

            // Groups are matched only against the same group on the other side, so a robot
            // interface of A can only be replaced by a robot interface of B, and so on.
            CollectPendingInterfaces(robotInterfacesA, robotInterfacesB, pendingConnectionsA, pendingConnectionsB);
            CollectPendingInterfaces(workpieceInterfacesA, workpieceInterfacesB, pendingConnectionsA, pendingConnectionsB);
            CollectPendingInterfaces(toolInterfacesA, toolInterfacesB, pendingConnectionsA, pendingConnectionsB);
            
            // Taken after the connected list is built, because children attached through one of
            // those connections are left out of the snapshot.
            var childPositionsA = StoreChildPositions(nodeContextA, connectedInterfaces);
            var childPositionsB = StoreChildPositions(nodeContextB, connectedInterfaces);

            // disconnect all connections
            connectedInterfaces.ForEach(connected => connected.Disconnect());
            
            // PendingConnectionsA holds A's interfaces that should take over B's old partners, and
            // PendingConnectionsB the reverse.
            return new ConnectionData(pendingConnectionsA, childPositionsA, pendingConnectionsB, childPositionsB);
        }

        /// <summary>
        /// Entries whose interfaces are incompatible or already occupied are logged and skipped, so
        /// a partial reconnect is possible.
        /// </summary>
        public void Reconnect(ConnectionData connectionData)
        {
            // reconnect
            ConnectRobotInterfaces(connectionData.PendingConnectionsA);
            ConnectRobotInterfaces(connectionData.PendingConnectionsB);
        }

        /// <summary>
        /// Children stored from A go to the matching nodes of B and those from B to A, completing
        /// the swap; both contexts need a non-null Controller because the robot world node
        /// comparison dereferences it.
        /// </summary>
        public void RestoreChildPositions(ConnectionData connectionData, NodeContext nodeContextA, NodeContext nodeContextB)
        {
            RestoreChildPositions(connectionData.ChildPositionsA, nodeContextA, nodeContextB);
            RestoreChildPositions(connectionData.ChildPositionsB, nodeContextB, nodeContextA);
        }

        #endregion

        #region private functions

        /// <summary>
        /// For each connected interface on one side, claims the first unused interface on the other
        /// side that is compatible with all of its current partners. The candidate lists are
        /// copies, so removing a claimed candidate leaves the caller's lists untouched, and each
        /// candidate is claimed at most once per call. A failed match is logged and the remaining
        /// interfaces are still processed.
        /// </summary>
        static void CollectPendingInterfaces(
            IList<ISimInterface> interfacesA,
            IList<ISimInterface> interfacesB,
            List<ConnectionPendingEntry> pendingConnectionsA,
            List<ConnectionPendingEntry> pendingConnectionsB)
        {
            List<ISimInterface> candidatesA = new List<ISimInterface>();
            List<ISimInterface> candidatesB = new List<ISimInterface>();

            candidatesA.AddRange(interfacesA);
            candidatesB.AddRange(interfacesB);

            foreach (var interfaceA in interfacesA)
            {
                if (interfaceA.IsConnected)
                {
                    if (!CollectPendingInterface(interfaceA, candidatesB, pendingConnectionsB))
                    {
                        Logger.Error("Failed to find compatible candidate! " + interfaceA.Name);
                        // Try to continue with next interface
                    }
                }
            }
            foreach (var interfaceB in interfacesB)
            {
                if (interfaceB.IsConnected)
                {
                    if (!CollectPendingInterface(interfaceB, candidatesA, pendingConnectionsA))
                    {
                        Logger.Error("Failed to find compatible candidate! " + interfaceB.Name);
                        // Try to continue with next interface
                    }
                }
            }
        }
        /// <summary>
        /// Example: A's interface is connected to P and Q, and B's candidates are [X, Y] where only
        /// Y is compatible with both; index 1 is found, an entry with Source Y and Targets [P, Q]
        /// is added to pendingConnectionsB, and Y is removed so no later interface can claim it.
        /// </summary>
        static bool CollectPendingInterface(
            ISimInterface interfaceA,
            List<ISimInterface> candidatesB,
            List<ConnectionPendingEntry> pendingConnectionsB)
        {
            var targets = interfaceA.ConnectedInterfaces;
            var candidateIndex = candidatesB.FindIndex(candidateB => targets.All(candidateB.IsCompatibleWith));

            if (candidateIndex == -1) return false;

            pendingConnectionsB.Add(new ConnectionPendingEntry {SourceInterface = candidatesB[candidateIndex], TargetInterfaces = targets});
            candidatesB.RemoveAt(candidateIndex);
            return true;
        }
        /// <summary>
        /// True when at least one section has fields covering every requested type; extra fields
        /// are allowed, and sections with fewer fields than requested types are skipped early. More
        /// than one matching section is logged as an error but still yields true.
        /// </summary>
        static bool HasSection(ISimInterface iface, params SimInterfaceFieldType[] types)
        {
            ISimInterfaceSection found = null;

            foreach (var section in iface.Sections)
            {
                if (section.Fields.Count >= types.Length)
                {
                    // One flag per requested type, set when any field of that type is seen; the
                    // section matches only when every flag is set.
                    var matchingTypes = new bool[types.Length];

                    foreach (var fld in section.Fields)
                    {
                        var index = Array.IndexOf(types, fld.Type);

                        if (index != -1)
                            matchingTypes[index] = true;
                    }

                    if (matchingTypes.All(item => item))
                    {
                        if (found != null)
                        {
                            Logger.Error(string.Format("Found too many matching sections: {0}, {1}, {2}, {3}",
                                iface.Name,
                                types.Length,
                                section.Name,
                                found.Name));
                        }

                        found = section;
                    }
                }
            }

            return found != null;
        }
        /// <summary>
        /// Snapshots the child components attached under the component's nodes and the controller's
        /// robot world node, keyed by component, with the node they hang on and their
        /// transformation relative to it. Only component roots count, and only those with a
        /// connected hierarchy section whose partner sits on this component and whose own interface
        /// is not a partner of one of the interfaces about to be disconnected.
        /// </summary>
        static Dictionary<ISimComponent, ConnectionChildEntry> StoreChildPositions(
            NodeContext context, List<ISimInterface> disconnectableInterfaces)
        {
            var childEntries = new Dictionary<ISimComponent, ConnectionChildEntry>();
            var rootNodes = new List<ISimNode>(context.Component.Nodes);

            // Controller may not be the root component root
            if (context.Controller?.RobotWorldNode != null)
                rootNodes.Add(context.Controller.RobotWorldNode);

            foreach (var node in rootNodes)
            {
                // One entry object per node holds the node entry; each child below gets its own
                // entry that carries that node entry and the child's transformation.
                var childEntry = new ConnectionChildEntry();

                childEntry.NodeEntry = context.CreateNodeEntry(node);

                foreach (var child in node.Children)
                {
                    if (!child.IsComponentRoot) continue;

                    var component = child.Component;

                    // not all children are tools
                    if (!component.Behaviors.OfType<ISimInterface>()
                        .SelectMany(iface => iface.Sections)
                        .Any(section => section.Fields.Any(field => field is ISimInterfaceHierarchyField)
                                        && section.IsConnected
                                        && section.ConnectedSection.Interface.Node.Component == context.Component
                                        && !disconnectableInterfaces.SelectMany(i => i.ConnectedInterfaces).Contains(section.Interface))) continue;

                    // Keyed by component, so a component reached from two root nodes keeps only
                    // the last entry written.
                    childEntries[component] = new ConnectionChildEntry
                    {
                        NodeEntry = childEntry.NodeEntry,
                        Transformation = component.TransformationInReference
                    };
                }
            }

            return childEntries;
        }
        /// <summary>
        /// Application interfaces are ignored. Robot interfaces sit on the component root and need
        /// a section with Boolean and SignalString fields plus one with Boolean and Hierarchy;
        /// workpiece interfaces sit on the root with exactly one section containing a SignalString;
        /// tool interfaces sit below the root with at least three sections, including Boolean with
        /// SignalString and Boolean with Position. One section may satisfy two HasSection checks.
        /// </summary>
        static void GetRelevantInterfaces(ISimComponent component,
            out IList<ISimInterface> robotInterfaces,
            out IList<ISimInterface> workpieceInterfaces,
            out IList<ISimInterface> toolInterfaces)
        {
            var interfaces = (from behaviour in component.Behaviors.OfType<ISimInterface>()
                              where !behaviour.IsApplication
                              select behaviour).ToList();
            
            robotInterfaces = (from item in interfaces
                               where item.Node.IsComponentRoot && HasSection(item, SimInterfaceFieldType.Boolean, SimInterfaceFieldType.SignalString)
                                                               && HasSection(item, SimInterfaceFieldType.Boolean, SimInterfaceFieldType.Hierarchy)
                               select item).ToList();
            
            workpieceInterfaces = (from item in interfaces
                                   where item.Node.IsComponentRoot && item.Sections.Count == 1
                                                              && HasSection(item, SimInterfaceFieldType.SignalString)
                                   select item).ToList();
            
            toolInterfaces = (from item in interfaces
                              where !item.Node.IsComponentRoot && item.Sections.Count >= 3
                                                               && HasSection(item, SimInterfaceFieldType.Boolean, SimInterfaceFieldType.SignalString)
                                                               && HasSection(item, SimInterfaceFieldType.Boolean, SimInterfaceFieldType.Position)
                              select item).ToList();
        }
        /// <summary>
        /// For each stored child, picks the new parent node in restoreContext and a correction
        /// offset, reattaches the component and sets its transformation to the offset times the
        /// stored transformation, so it keeps its pose relative to the corresponding link.
        /// </summary>
        void RestoreChildPositions(IDictionary<ISimComponent, ConnectionChildEntry> childEntries, NodeContext originalContext, NodeContext restoreContext)
        {
            foreach (var entry in childEntries)
            {
                var component = entry.Key;
                ISimNode node = null;
                var offset = new Matrix();

                // A child of the original robot world node goes to the other controller's robot
                // world node without a FindNode lookup; every other entry is resolved by FindNode,
                // which also yields the offset for flange and root links.
                if (entry.Value.NodeEntry.Node == originalContext.Controller.RobotWorldNode)
                {
                    node = restoreContext.Controller.RobotWorldNode;
                }
                else
                {
                    node = restoreContext.FindNode(entry.Value.NodeEntry, out offset);
                }

                component.RootNode.AttachTo(application.World.WorldRoot);
                // AttachTo does not fire AttachedTo event -- Force AttachedTo event
                component.RootNode.AttachTo(node);
                component.TransformationInReference = offset * entry.Value.Transformation;
            }
        }
        /// <summary>
        /// Names only the first missing group, checked in the order tool, robot positioner,
        /// workpiece positioner; for example, a component lacking both robot and workpiece groups
        /// is reported only as missing the robot positioner. The message is appended as an error
        /// and execution continues.
        /// </summary>
        void CheckForInterfaceError(ISimComponent component, IList<ISimInterface> robotInterfaces, IList<ISimInterface> workpieceInterfaces, IList<ISimInterface> toolInterfaces)
        {
            if (toolInterfaces.Count == 0 || robotInterfaces.Count == 0 || workpieceInterfaces.Count == 0)
            {
                var msgGenericInterface = string.Format(localizationService.GetText("RobotExchangeActionInternfaceErrorText"),
                                                        toolInterfaces.Count == 0 ? "tool" : (robotInterfaces.Count == 0 ? "robot positioner" : (workpieceInterfaces.Count == 0 ? "workpiece positioner" : "")),
                                                        component.Name);
                messageService.AppendMessage(msgGenericInterface, MessageLevel.Error);
            }
        }
        /// <summary>
        /// Connects each pending source to each stored target in turn. A source that is not
        /// one-to-many can take only one target: once it reports IsConnected, later targets of the
        /// same entry are logged as already connected and skipped.
        /// </summary>
        void ConnectRobotInterfaces(IList<ConnectionPendingEntry> connections)
        {
            foreach (var cpe in connections)
            {
                var source = cpe.SourceInterface;

                foreach (var target in cpe.TargetInterfaces)
                {
                    if (!source.IsCompatibleWith(target))
                    {
                        Logger.Error("Interfaces are not compatible: " + source.Name + ", " + target.Name);
                    }
                    else if (source.IsConnected && !source.IsOneToMany)
                    {
                        Logger.Error("Interface already connected: " + source.Name);
                    }
                    else if (target.IsConnected && !target.IsOneToMany)
                    {
                        Logger.Error("Target interface already connected: " + target.Name + " (" + source.Name + ")");
                    }
                    else
                    {
                        // This connect is expected to either succeed, or fail
                        source.Connect(target, true);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs an interface on one component with the interfaces its counterpart on the other
    /// component was connected to when StoreConnections ran.
    /// </summary>
    class ConnectionPendingEntry
    {
        public ISimInterface SourceInterface;
        /// <summary>
        /// Read from ConnectedInterfaces before the disconnect.
        /// </summary>
        public ReadOnlyCollection<ISimInterface> TargetInterfaces;
    }
}
