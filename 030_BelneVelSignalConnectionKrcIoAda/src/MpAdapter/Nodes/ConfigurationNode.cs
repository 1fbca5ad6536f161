/*
 * Keeps a tree node in step with one configuration COM object, holding a node for the
 * configuration's variables and one node per resource. Refresh runs once from the constructor and
 * again on demand. It reuses child nodes whose logical name still matches and refreshes them,
 * creates nodes for new items, and passes the collected list to CommitLists in one call. Children
 * left unmatched get CancelLoading, and disposal releases the held COM object.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using SYRITIALib;

    internal class ConfigurationNode : MpNodeBase
    {
        #region Fields
        private const string iconName = "Configuration@MPAdapterResources";
        private const string globalVariablesIconName = "GlobalVariables@MPAdapterResources";
        /// <summary>
        /// The COM object this node mirrors; Refresh can replace it with a fresh lookup by
        /// LogicalName when the held one no longer reports itself valid.
        /// </summary>
        private Configuration config;
        /// <summary>
        /// Cached from config.Name during each Refresh, so DisplayName does not call into COM on
        /// every read.
        /// </summary>
        private string displayName;
        #endregion

        #region Constructors
        public ConfigurationNode(MpNodeBase parent, Configuration config)
            : base(parent.Owner, parent, config.LogicalName)
        {
            if (config == null) { throw new ArgumentNullException("config"); }
            this.config = config;
            // Refresh is sealed, so this call from the constructor cannot reach an override in a
            // derived class.
            Refresh();
        }
        #endregion

        #region Properties
        public override string DisplayName
        {
            get
            {
                return displayName;
            }
        }

        public override string IconName
        {
            get
            {
                return iconName;
            }
        }

        public Configuration Config { get { return config; } }
        #endregion

        #region Methods
        public sealed override void Refresh()
        {
            if (!config.IsMpObjectValid())
            {
                config = (Configuration)GetMpObjectByFullName(LogicalName);
            }

            displayName = config.Name;

            // Snapshot of the current children. Each child reused below is removed from it, so
            // what is left afterwards are the children with no matching item in the configuration.
            var containedNodes = new List<MpNodeBase>(SubNodes);
            using (MpMediator.GetLogger().CreateBracket(string.Format("Refreshing ConfigurationNode {0}..", DisplayName)))
            {
                var updateList = new List<MpNodeBase>();

                // Variables go in first, so updateList holds the variables node ahead of every
                // resource node. Example: children V, R1 and R2 with a configuration now holding
                // R1 and R3 keep V and R1 (both refreshed), add a new node for R3 and leave R2 in
                // containedNodes.
                RefreshConfigurationVariables(updateList, containedNodes);
                RefreshResources(updateList, containedNodes);

                CommitLists(updateList);
            }
            // Runs after the logging bracket closes; these children were not put into updateList.
            foreach (var node in containedNodes)
            {
                node.CancelLoading();
            }
        }

        public override void CancelLoading()
        {
            foreach (var s in SubNodes)
            {
                s.CancelLoading();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Releases the COM reference held in config, which after a Refresh may be the
            // re-fetched object rather than the one passed to the constructor.
            Marshal.ReleaseComObject(config);
        }

        /// <summary>
        /// A null Variables collection adds no variables node at all, so an existing one stays in
        /// copy and Refresh later calls CancelLoading on it.
        /// </summary>
        private void RefreshConfigurationVariables(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            var variables = config.Variables;
            if (variables == null)
            {
                return;
            }
            // Reused nodes are refreshed in place; a new VariablesNode gets the global-variables
            // icon name.
            VariablesNode node = copy.GetNode<VariablesNode>(variables.LogicalName);
            if (node != null)
            {
                copy.Remove(node);
                AddNode(updateList, node);
                node.Refresh();
            }
            else
            {
                AddNode(updateList, new VariablesNode(this, variables, globalVariablesIconName));
            }
        }

        private void RefreshResources(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            foreach (Resource res in Config.Resources)
            {
                RefreshResource(updateList, res, copy);
            }
        }

        /// <summary>
        /// Resources are matched to existing ResourceNode children by LogicalName; an unmatched
        /// resource gets a new ResourceNode.
        /// </summary>
        private void RefreshResource(List<MpNodeBase> updateList, Resource resource, ICollection<MpNodeBase> copy)
        {
            ResourceNode node = copy.GetNode<ResourceNode>(resource.LogicalName);
            if (node != null)
            {
                copy.Remove(node);
                AddNode(updateList, node);
                node.Refresh();
            }
            else
            {
                AddNode(updateList, new ResourceNode(this, resource));
            }
        }
        #endregion
    }
}
