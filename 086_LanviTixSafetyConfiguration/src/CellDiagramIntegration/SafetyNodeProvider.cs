/*
 * Supplies the cell diagram with safety nodes. Under each controller node it places one
 * SafetyNode, and under any SafetyNodeBase it lists that node's own children. SafetyNodes are
 * cached by the controller path that the tracker reports, so repeated tree queries return the same
 * instance. Structure changes from each cached node are forwarded through StructureChanged. Cached
 * nodes are disposed and dropped when their controller is removed or when the layout closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BelneVel.Atoms.Device;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;
using IDeviceController = BelneVel.Atoms.Device.IDeviceController;
using IApplication = TelveVo.Create3D.IApplication;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration
{
    [Export(typeof(IStructureProvider))]
    public class SafetyNodeProvider : IStructureProvider, IDisposable
    {
        public event EventHandler StructureChanged;

        readonly IDeviceControllerTracker deviceControllerTracker;
        /// <summary>
        /// Keyed by the path from GetControllerPath; OnDeviceControllerRemoved looks entries up by
        /// the event's ControllerId, so it only finds entries whose key equals that ID.
        /// </summary>
        readonly Dictionary<string, SafetyNode> safetyNodes = new Dictionary<string, SafetyNode>();

        [ImportingConstructor]
        public SafetyNodeProvider([Import(typeof(IApplication))] IApplication application,
                                  [Import(typeof(IDeviceControllerTracker))] IDeviceControllerTracker deviceControllerTracker)
        {
            this.deviceControllerTracker = deviceControllerTracker;
            // These subscriptions keep the cache in step with the controllers and the layout;
            // otherwise disposed or stale nodes would stay in the dictionary and be handed out
            // again.
            deviceControllerTracker.ControllerRemoved += OnDeviceControllerRemoved;
            application.LayoutClosed += Application_LayoutClosed;
        }

        public IEnumerable<INode> GetChildNodes(INode parentNode)
        {
            List<INode> childNodes = new List<INode>();

            if (parentNode is IControllerNode)
            {
                var controller = parentNode.OriginalObject as IDeviceController;
                if (controller != null)
                {
                    string controllerId = deviceControllerTracker.GetControllerPath(controller);
                    // The first query for a controller creates and caches its node. Later queries
                    // reuse it, so the ChildNodesStructureChanged handler is attached only once
                    // per node.
                    if (safetyNodes.TryGetValue(controllerId, out SafetyNode safetyNode))
                    {
                        childNodes.Add(safetyNode);
                    }
                    else
                    {
                        safetyNode = new SafetyNode(controllerId);
                        safetyNodes.Add(controllerId, safetyNode);
                        safetyNode.ChildNodesStructureChanged += OnChildNodesStructureChanged;
                        childNodes.Add(safetyNode);
                    }
                }
            }

            if (parentNode is SafetyNodeBase safetyNodeBase)
            {
                childNodes.AddRange(safetyNodeBase.GetChildNodes());
            }

            // A parent of neither kind gets an empty list.
            return childNodes;
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Null entries are skipped so that a null value cannot stop the unsubscribe and
                // dispose loop.
                foreach (var safetyNode in safetyNodes.Values.Where(safetyNode => safetyNode != null))
                {
                    safetyNode.ChildNodesStructureChanged -= OnChildNodesStructureChanged;
                    safetyNode.Dispose();
                }
            }
        }

        private void Application_LayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            foreach (var node in safetyNodes.Values)
            {
                node.Dispose();
            }

            // After clearing, the next GetChildNodes call builds fresh SafetyNodes for the newly
            // opened layout.
            safetyNodes.Clear();
        }

        void OnChildNodesStructureChanged(object sender, EventArgs eventArgs)
        {
            // Relays with this provider as sender, so the diagram sees a single source for changes
            // in every safety subtree.
            StructureChanged?.Invoke(this, eventArgs);
        }

        private void OnDeviceControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            // An unknown ID leaves safetyNode null, so removing a controller that was never
            // expanded does nothing.
            safetyNodes.TryGetValue(e.ControllerId, out var safetyNode);

            if (safetyNode is null)
            {
                return;
            }

            safetyNode.Dispose();
            safetyNodes.Remove(e.ControllerId);
        }
    }
}
