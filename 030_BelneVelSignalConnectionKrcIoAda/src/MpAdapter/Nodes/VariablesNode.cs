/*
 * Tree node for a SYRITIALib variables collection whose children are one VariablesGroupNode per
 * group. Refresh copies the current children, reuses group nodes whose logical names match a group
 * and creates nodes for new groups. It then commits the result and cancels loading on the nodes
 * left over. Reused group nodes are refreshed concurrently through asynchronous delegate calls,
 * and Refresh waits for all of them before committing.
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
    internal class VariablesNode : MpNodeBase
    {
        private readonly string displayName;

        private readonly string iconName;

        /// <summary>
        /// Replaced by a new lookup by logical name when the held COM object is no longer valid;
        /// released on dispose.
        /// </summary>
        private SYRITIALib.Variables originalVariables;

        public VariablesNode(MpNodeBase parent, [NotNull] SYRITIALib.Variables originalVariables, string iconName)
            : base(parent.Owner, parent, originalVariables.LogicalName, new List<MpNodeBase>(0), new List<IMpVariable>())
        {
            if (originalVariables == null)
            {
                throw new ArgumentNullException("originalVariables");
            }

            if (iconName == null)
            {
                throw new ArgumentNullException("iconName");
            }

            this.originalVariables = originalVariables;
            this.displayName = GetVariablesCollectionName(originalVariables);
            this.iconName = iconName;

            this.Refresh();
        }

        public override string DisplayName
        {
            get { return this.displayName; }
        }

        public override string IconName
        {
            get { return this.iconName; }
        }

        public SYRITIALib.Variables OriginalVariables
        {
            get { return this.originalVariables; }
        }

        public static string GetVariablesCollectionName(SYRITIALib.Variables variables)
        {
            // Takes the part after the last '/', so "A/B/Globals" gives "Globals"; a name without
            // '/' is returned whole.
            var logicals = variables.LogicalName.Split('/');
            return logicals[logicals.Length - 1];
        }

        public sealed override void Refresh()
        {
            if (!this.originalVariables.IsMpObjectValid())
            {
                this.originalVariables = (SYRITIALib.Variables)this.GetMpObjectByFullName(this.LogicalName);
            }

            // Move all old nodes to the copied list
            var copy = new List<MpNodeBase>(this.SubNodes);

            using (MpMediator.GetLogger().CreateBracket(string.Format("Refreshing VariablesNode {0}..", this.DisplayName)))
            {
                List<MpNodeBase> updateList = new List<MpNodeBase>();

                this.RefreshVariablesGroupNodesParalelly(updateList, copy);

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
            foreach (var nodeToCancel in this.SubNodes)
            {
                nodeToCancel.CancelLoading();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            Marshal.ReleaseComObject(this.originalVariables);
        }

        private void RefreshVariablesGroupNodesParalelly(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            var updateVgNodes = new List<MpNodeBase>();

            // First create new VariablesGroupNodes in fast mode
            var currentVgNodes = copy.OfType<VariablesGroupNode>().ToList();

            foreach (VariableGroup group in this.originalVariables.Groups)
            {
                // Returns the reused node, or null for a new one, so only reused nodes are
                // collected for the concurrent refresh. New nodes have already loaded in their
                // constructor.
                var groupNode = this.RefreshVariablesGroupNodeAsynch(updateList, group, currentVgNodes);

                updateVgNodes.Add(groupNode);
                // Keeps reused nodes from being treated as outdated and cancelled after the
                // commit.
                copy.Remove(groupNode);
            }

            // Then refresh them using a thread pool
            List<KeyValuePair<Action, IAsyncResult>> workers =
                new List<KeyValuePair<Action, IAsyncResult>>();

            foreach (MpNodeBase vgNode in updateVgNodes)
            {
                if (vgNode != null)
                {
                    Action workAction = vgNode.Refresh;
                    // BeginInvoke runs each group's Refresh on a thread pool thread.
                    IAsyncResult result = workAction.BeginInvoke(null, null);
                    workers.Add(new KeyValuePair<Action, IAsyncResult>(workAction, result));
                }
            }

            // Wait for all inner nodes to complete
            foreach (var worker in workers)
            {
                if (!worker.Value.CompletedSynchronously)
                {
                    // A call that finished synchronously needs no wait; otherwise the loop blocks
                    // on its handle, so this method returns only after every group has loaded.
                    worker.Value.AsyncWaitHandle.WaitOne();
                }

                // EndInvoke completes each call and rethrows any exception that its Refresh threw.
                worker.Key.EndInvoke(worker.Value);
            }
        }

        private VariablesGroupNode RefreshVariablesGroupNodeAsynch(
                List<MpNodeBase> updateList,
                VariableGroup group,
                List<VariablesGroupNode> copy)
        {
            var groupNode = copy.FirstOrDefault(
                    u => u.LogicalName == this.originalVariables.LogicalName + @"\" + group.Name);

            if (groupNode != null)
            {
                copy.Remove(groupNode);
                AddNode(updateList, groupNode);
            }
            else
            {
                AddNode(updateList, new VariablesGroupNode(this, group));
            }

            return groupNode;
        }
    }
}
