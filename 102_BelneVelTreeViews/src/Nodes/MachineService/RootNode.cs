/*
 * Builds the machine tree once, from the constructor. Each machine from the catalog's handler is
 * placed under a chain of group nodes taken from its product path. The top-level groups are then
 * ordered by a fixed weight table, and each group rebuilds its own children. Nested groups live in
 * GroupNode, top-level ones in this node's dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MachinesCatalog;

namespace BelneVel.TreeViews.Nodes.MachineService
{
    /// <summary>
    /// RootNode for the shared machine tree.
    /// </summary>
    internal class RootNode : LandaliaTreeBaseRootNode
    {
        private readonly ICatalog catalog;
        private readonly IMachineCatalogService machinesCatalogService;
        private readonly Dictionary<string, GroupNode> childGroupNodes;
        private readonly Dictionary<string, int> rootSortingWeights;

        public RootNode(IStructureProvider structureProvider, ICatalog catalog, IMachineCatalogService machinesCatalogService)
            : base (structureProvider)
        {
            this.catalog = catalog;
            this.machinesCatalogService = machinesCatalogService;
            childGroupNodes = new Dictionary<string, GroupNode>(StringComparer.InvariantCultureIgnoreCase);
            // Top-level groups listed here sort by ascending weight, matched ignoring case; any
            // other title gets int.MaxValue and follows them.
            rootSortingWeights = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase)
            {
                ["Small robots"] = 10,

                ["Low payload"] = 20,
                ["Medium payload"] = 30,
                ["High payload"] = 40,
                ["Heavy-duty"] = 50,

                ["Motors"] = 60,
                ["Motor-Gear Units"] = 70,
                ["Linear Units"] = 80,
                ["Positioners"] = 90
            };

            LoadChildren();
        }

        public override object Object
        {
            get { return catalog; }
        }

        /// <summary>
        /// Empty, so the tree built in the constructor is not rebuilt.
        /// </summary>
        protected override void UpdateInnerList()
        {
        }

        /// <summary>
        /// Splits on the platform separator, e.g. "A\B" on Windows gives ["A", "B"]; Split always
        /// returns at least one element, so an empty path yields one group with an empty title.
        /// </summary>
        private static string[] GetGroups(MachineProductInformation productInformation)
        {
            return productInformation.Path.Split(Path.DirectorySeparatorChar);
        }

        private void LoadChildren()
        {
            InnerList.Clear();

            childGroupNodes.Clear();
            foreach (var machine in machinesCatalogService.GetMachinesCatalogHandler(catalog).GetMachines())
            {
                var groups = GetGroups(machine.ProductInformation);
                var group = GetGroupNode(groups);
                group.AddMachine(machine);
            }

            // OrderBy is stable, so groups without a weight keep the order the dictionary yields
            // them in. Update runs before each group is added so its nested groups and machines
            // are already in its list.
            foreach (var groupNode in childGroupNodes.Values.OrderBy(GetSortingWeight))
            {
                groupNode.Update();
                InnerList.Add(groupNode);
            }
        }

        /// <summary>
        /// The first segment is looked up at the root and each later one inside the previous group;
        /// the deepest group is returned, so for ["A", "B"] that is group B under A.
        /// </summary>
        private GroupNode GetGroupNode(IEnumerable<string> groups)
        {
            GroupNode currentGroupNode = null;
            foreach (var group in groups)
            {
                if (currentGroupNode == null)
                {
                    currentGroupNode = AddOrGetGroup(group);
                    continue;
                }

                currentGroupNode = currentGroupNode.AddOrGetGroup(group);
            }

            return currentGroupNode;
        }

        private GroupNode AddOrGetGroup(string title)
        {
            GroupNode groupNode;
            if (!childGroupNodes.TryGetValue(title, out groupNode))
            {
                groupNode = new GroupNode(Provider, title);
                childGroupNodes.Add(title, groupNode);
            }

            return groupNode;
        }

        private int GetSortingWeight(GroupNode groupNode)
        {
            int sortingWeight;
            return rootSortingWeights.TryGetValue(groupNode.Title, out sortingWeight) ? sortingWeight : int.MaxValue;
        }
    }
}
