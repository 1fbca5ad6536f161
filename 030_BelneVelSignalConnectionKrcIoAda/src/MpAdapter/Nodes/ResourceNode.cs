/*
 * Tree node for a SYRITIALib resource that rebuilds its children on Refresh according to the
 * owner's connection mode. In Krc mode the children are program instance nodes and a global
 * variables node; in other modes they are an IO groups node and a PDD variables node. Refresh
 * copies the current children, and each helper either moves a reused child out of that copy into
 * the update list or adds a new node; the result goes to CommitLists. Children still left in the
 * copy are gone from the resource and get CancelLoading. The COM resource is looked up again by
 * logical name when it is no longer valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SYRITIALib;
using JetBrains.Annotations;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    internal class ResourceNode : MpNodeBase
    {
        private const string iconName = @"Resource@MPAdapterResources";

        private const string globalVariablesIconName = @"GlobalVariables@MPAdapterResources";

        /// <summary>
        /// Not readonly because Resource and Refresh put a newly looked-up COM object here when the
        /// held one is no longer valid.
        /// </summary>
        private SYRITIALib.Resource resource;

        /// <summary>
        /// Only RefreshTasks rebuilds this list, so it stays null until a Refresh runs in Krc
        /// connection mode.
        /// </summary>
        private IList<string> taskNames;

        private string displayName;

        public ResourceNode(MpNodeBase parent, [NotNull] SYRITIALib.Resource resource)
            : base(parent.Owner, parent, resource.LogicalName)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }

            this.resource = resource;

            // Children are built during construction, and the owner's connection mode decides
            // which kinds are built.
            this.Refresh();
        }

        public override string DisplayName
        {
            get { return this.displayName; }
        }

        public override string IconName
        {
            get { return iconName; }
        }

        public IList<string> TaskNames
        {
            get { return this.taskNames; }
        }

        public SYRITIALib.Resource Resource
        {
            get
            {
                // A COM object that IsMpObjectValid rejects is replaced by looking up the node's
                // logical name through GetMpObjectByFullName.
                if (!this.resource.IsMpObjectValid())
                {
                    this.resource = (SYRITIALib.Resource)this.GetMpObjectByFullName(this.LogicalName);
                }

                return this.resource;
            }
        }

        public sealed override void Refresh()
        {
            if (!this.resource.IsMpObjectValid())
            {
                this.resource = (SYRITIALib.Resource)this.GetMpObjectByFullName(this.LogicalName);
            }

            this.displayName = this.resource.Name;
            // Snapshot of the current children. The helpers remove each child they reuse, so only
            // outdated nodes are left in it afterwards.
            var copy = new List<MpNodeBase>(this.SubNodes);

            using (MpMediator.GetLogger().CreateBracket(string.Format("Refreshing ResourceNode {0}..", this.DisplayName)))
            {
                List<MpNodeBase> updateList = new List<MpNodeBase>();

                if (this.Owner.ConnectionMode == MpConnectionMode.Krc)
                {
                    using (MpMediator.GetLogger().CreateBracket("Updating Tasks.."))
                    {
                        this.RefreshTasks(updateList, copy);
                    }

                    using (MpMediator.GetLogger().CreateBracket("RefreshResourceVariables.."))
                    {
                        this.RefreshResourceVariables(updateList, copy);
                    }
                }
                else
                {
                    this.RefreshIoGroups(updateList, copy);
                    this.RefreshPddVariables(updateList, copy);
                }

                this.CommitLists(updateList);
            }

            // Nodes that do not exist anymore: Cancel Loading
            foreach (var outdatedNode in copy)
            {
                outdatedNode.CancelLoading();
            }
        }

        public override void CancelLoading()
        {
            foreach (var node in this.SubNodes)
            {
                node.CancelLoading();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Releases the resource COM reference after the base disposal, with no null check.
            Marshal.ReleaseComObject(this.resource);
        }

        private void RefreshResourceVariables(List<MpNodeBase> updateList,
                                             ICollection<MpNodeBase> copy)
        {
            SYRITIALib.Variables variables = this.resource.Variables;

            // A resource without a Variables collection gets no global variables node.
            if (variables == null)
            {
                return;
            }

            // Searches the old children for a VariablesNode that matches the collection's logical
            // name; a match is reused and refreshed rather than rebuilt.
            var existing = copy.GetNode<VariablesNode>(variables.LogicalName);

            if (existing != null)
            {
                // VariableNode existing; update it and move it to "to do" (updateList)
                copy.Remove(existing);
                AddNode(updateList, existing);
                existing.Refresh();
                return;
            }

            AddNode(updateList, new VariablesNode(this, variables, globalVariablesIconName));
        }

        private void RefreshTasks(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            // Task names are collected again on each Krc refresh, in the order the resource lists
            // its tasks.
            this.taskNames = new List<string>(this.resource.Tasks.Count);

            foreach (SYRITIALib.Task task in this.resource.Tasks)
            {
                this.taskNames.Add(task.Name);

                foreach (ProgramInstance programInstance in task.ProgramInstances)
                {
                    // A program instance with no variables of its own and none in its FB instances
                    // gets no node.
                    if (this.HasVariables(programInstance))
                    {
                        this.AddProgramInstanceNode(updateList, programInstance, copy);
                    }
                }
            }
        }

        private void AddProgramInstanceNode(List<MpNodeBase> updateList, ProgramInstance programInstance,
                                            ICollection<MpNodeBase> copy)
        {
            var existing = copy.GetNode<ProgramInstanceNode>(programInstance.LogicalName);

            if (existing != null)
            {
                // VariableNode existing; update it and move it to "to do" (updateList)
                copy.Remove(existing);
                AddNode(updateList, existing);
                existing.Refresh();
                return;

            }

            // Only a reused node is refreshed explicitly here; a new node is just constructed and
            // added.
            existing = new ProgramInstanceNode(this, programInstance);
            AddNode(updateList, existing);
        }

        /// <summary>
        /// True when the instance has at least one variable itself or any FB instance has one. For
        /// example, no own variables but one FB instance with 3 variables gives true.
        /// </summary>
        private bool HasVariables(ProgramInstance programInstance)
        {
            if (programInstance.Variables != null && programInstance.Variables.Count > 0)
            {
                return true;
            }

            return
                programInstance.FbInstances.Cast<FbInstance>().Any(
                    fbInstance => fbInstance.Variables != null && fbInstance.Variables.Count > 0);
        }

        private void RefreshIoGroups(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            // Built from the resource's logical name, so "R1" gives "R1\IoGroups". The same path
            // finds a previous MpSegmentsNode among the old children and is passed to a new one.
            var ioGrpPath = this.resource.LogicalName + "\\" + "IoGroups";

            var existing = copy.GetNode<MpSegmentsNode>(ioGrpPath);

            if (existing != null)
            {
                // VariableNode existing; update it and move it to "to do" (updateList)
                copy.Remove(existing);
                AddNode(updateList, existing);
                existing.Refresh();
                return;
            }

            AddNode(updateList, new MpSegmentsNode(this, this.resource.Name, ioGrpPath));
        }

        private void RefreshPddVariables(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            if (this.resource == null)
            {
                return;
            }

            var pddVarsPath = PddVariablesNode.GetLogicalNameForResource(this.resource);

            var existing = copy.GetNode<PddVariablesNode>(pddVarsPath);

            if (existing != null)
            {
                // VariableNode existing; update it and move it to "to do" (updateList)
                copy.Remove(existing);
                AddNode(updateList, existing);
                existing.Refresh();
                return;
            }

            AddNode(updateList, new PddVariablesNode(this, this.resource));
        }
    }
}
