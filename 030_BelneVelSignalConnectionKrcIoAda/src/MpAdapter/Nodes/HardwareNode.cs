/*
 * Builds the tree node for a project's hardware object. On creation and on each Refresh it looks
 * the COM Hardware object up again if it has become invalid, then rebuilds its child list: first
 * the network variables, then the configurations. A child whose logical name and type match an
 * existing child is reused and refreshed in place; otherwise a new one is created. The new list
 * replaces the old one in a single CommitLists call. Children left over from the previous list are
 * not carried into the new one and have their loading cancelled.
 */
using System;

using SYRITIALib;

using Syritia.Components;

using BelneVel.AtomsServices;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal class HardwareNode : MpNodeBase
    {
        private const string iconName = "Hardware@MPAdapterResources";
        private const string networkVariablesIconName = "NetworkVariables@MPAdapterResources";
        /// <summary>
        /// Not readonly because Refresh replaces it with a freshly looked-up object when the COM
        /// reference has gone stale.
        /// </summary>
        private Hardware activeHardware;

        public HardwareNode(MpNodeBase parent, Hardware activeHardware)
            : base(parent.Owner, parent, activeHardware.LogicalName)
        {
            if (activeHardware == null)
            {
                throw new ArgumentNullException("activeHardware");
            }

            this.activeHardware = activeHardware;

            // Builds the initial child list; Refresh is sealed, so no derived override runs here
            // before construction completes.
            this.Refresh();
        }

        public Hardware ActiveHardware
        {
            get
            {
                return this.activeHardware;
            }
        }

        public override string DisplayName
        {
            get
            {
                // The label is a fixed resource string, not the hardware's logical name, so every
                // hardware node shows the same text.
                return ResourceService.GetString("MPAdapter.MultiprogProject.HardwareNodeName");
            }
        }

        public override string IconName
        {
            get
            {
                return iconName;
            }
        }

        public sealed override void Refresh()
        {
            // The lookup uses the logical name captured at construction, which stays fixed even
            // when the COM object is replaced.
            if (!this.activeHardware.IsMpObjectValid())
            {
                this.activeHardware = (Hardware)this.GetMpObjectByFullName(this.LogicalName);
            }

            // Snapshot of the current children; each helper removes the nodes it reuses, so
            // whatever is left afterwards has no counterpart in the current hardware.
            var copy = new List<MpNodeBase>(this.SubNodes);
            using (MpMediator.GetLogger().CreateBracket(string.Format("Refreshing HardwareNode {0}..", this.DisplayName)))
            {
                var updateList = new List<MpNodeBase>();

                // Network variables are collected first, so they come ahead of the configurations
                // in the committed list.
                this.RefreshNetworkVariables(updateList, copy);
                this.RefreshConfigurationNodes(updateList, copy);

                this.CommitLists(updateList);
            }

            // Runs outside the logging bracket, after the new list is already published.
            foreach (var node in copy)
            {
                node.CancelLoading();
            }
        }

        public override void CancelLoading()
        {
            foreach (var subNode in this.SubNodes)
            {
                subNode.CancelLoading();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Released after the base disposal, so the child nodes are cleaned up before this node
            // drops its COM reference.
            Marshal.ReleaseComObject(this.activeHardware);
        }

        private void RefreshNetworkVariables(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            // A hardware without a variables collection simply gets no variables child.
            var variables = this.activeHardware.Variables;
            if (variables == null)
            {
                return;
            }

            var node = copy.GetNode<VariablesNode>(variables.LogicalName);
            if (node != null)
            {
                copy.Remove(node);
                AddNode(updateList, node);

                node.Refresh();
            }
            else
            {
                AddNode(updateList, new VariablesNode(this, variables, networkVariablesIconName));
            }
        }

        private void RefreshConfigurationNodes(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            var configurations = this.activeHardware.Configurations;
            // Each configuration yields one child, reused by logical name when a matching
            // ConfigurationNode exists.
            foreach (SYRITIALib.Configuration config in configurations)
            {
                this.RefreshConfigurationNode(updateList, config, copy);
            }
        }

        private void RefreshConfigurationNode(List<MpNodeBase> updateList, SYRITIALib.Configuration config, ICollection<MpNodeBase> copy)
        {
            var node = copy.GetNode<ConfigurationNode>(config.LogicalName);
            if (node != null)
            {
                copy.Remove(node);
                AddNode(updateList, node);

                node.Refresh();
            }
            else
            {
                AddNode(updateList, new ConfigurationNode(this, config));
            }
        }
    }
}
