/*
 * Represents one level of the machine group hierarchy, holding child groups by title and machine
 * nodes. Children are only collected by AddOrGetGroup and AddMachine, and appear in the tree after
 * Update rebuilds the inner list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;

namespace BelneVel.TreeViews.Nodes.MachineService
{
    /// <summary>
    /// GroupNode for the shared machine tree.
    /// </summary>
    internal class GroupNode : LandaliaTreeBaseNode
    {
        private readonly Dictionary<string, GroupNode> childGroupNodes;
        private readonly List<MachineNode> machineNodes;

        public GroupNode(IStructureProvider provider, string title)
            : base(provider)
        {
            Title = title;
            Object = new Folder { Name = title };

            AllowDelete = false;

            // Titles are matched ignoring case, so "Motors" and "motors" share one child, which
            // keeps the casing of the title added first.
            childGroupNodes = new Dictionary<string, GroupNode>(StringComparer.InvariantCultureIgnoreCase);
            machineNodes = new List<MachineNode>();
        }

        public override string DisplayName
        {
            get { return Title; }
        }

        public override object Image
        {
            get { return Resources.TreeFolderIcon; }
        }

        public override string ImageName
        {
            get { return "TreeFolder.ico"; }
        }

        public override object Object { get; }

        public string Title { get; }

        public GroupNode AddOrGetGroup(string title)
        {
            GroupNode groupNode;
            if (!childGroupNodes.TryGetValue(title, out groupNode))
            {
                groupNode = new GroupNode(Provider, title);
                childGroupNodes.Add(title, groupNode);
            }

            return groupNode;
        }

        /// <summary>
        /// Machines are not checked for duplicates; adding the same reference twice yields two
        /// nodes.
        /// </summary>
        public void AddMachine(MadaConfiguration.Interfaces.IKinematicMachineReference machine)
        {
            machineNodes.Add(new MachineNode(Provider, machine));
        }

        public void Update()
        {
            UpdateInnerList();
        }

        /// <summary>
        /// Rebuilds recursively: each child group refreshes its own list first, then the groups,
        /// sorted by Title, come before the machines, sorted by DisplayName.
        /// </summary>
        protected override void UpdateInnerList()
        {
            InnerList.Clear();

            foreach (var groupNode in childGroupNodes.Values.OrderBy(g => g.Title))
            {
                groupNode.UpdateInnerList();
                InnerList.Add(groupNode);
            }

            foreach (var machine in machineNodes.OrderBy(m => m.DisplayName))
            {
                InnerList.Add(machine);
            }
        }

        /// <summary>
        /// Object returns this instead of the node, so only the name is exposed.
        /// </summary>
        private class Folder
        {
            [UsedImplicitly]
            public string Name { get; set; }
        }
    }
}
