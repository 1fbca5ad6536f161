/*
 * Tree node for a program instance. Each Refresh looks the COM ProgramInstance up again if it is
 * invalid and takes its current name as the display name. It then rebuilds the children: first the
 * instance's variables node, then one node for each function block instance that has variables.
 * Existing children matched by logical name and type are moved into the new list and refreshed,
 * and unmatched ones are created. The new list replaces the old one in a single CommitLists call,
 * and children left from the old list have their loading cancelled.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System;
    using System.Collections.Generic;

    using SYRITIALib;
    using Syritia.Atom;
    using BelneVel.AtomsServices;
    using BelneVel.SignalConnection.KrcIoAdapter;
    using System.Runtime.InteropServices;

    internal class ProgramInstanceNode : MpNodeBase
    {
        private const string iconName = "ProgramInstance@MPAdapterResources";
        private const string globalVariablesIconName = "InstanceVariables@MPAdapterResources";

        private ProgramInstance programInstance;
        /// <summary>
        /// Taken from the COM object's Name on each Refresh, so the label follows renames while
        /// LogicalName stays fixed.
        /// </summary>
        private string displaynName;

        public ProgramInstanceNode(MpNodeBase parent, ProgramInstance programInstance)
            : base(parent.Owner, parent, programInstance.LogicalName)
        {
            if (programInstance == null)
            {
                throw new ArgumentNullException("programInstance");
            }

            this.programInstance = programInstance;
            // Also sets the display name, which stays null until this first refresh.
            this.Refresh();
        }

        public override string DisplayName
        {
            get
            {
                return this.displaynName;
            }
        }

        public override string IconName
        {
            get
            {
                return iconName;
            }
        }

        public ProgramInstance ProgramInstance
        {
            get
            {
                return this.programInstance;
            }
        }

        public sealed override void Refresh()
        {
            if (!this.programInstance.IsMpObjectValid())
            {
                // The lookup uses the logical name fixed at construction.
                this.programInstance = (ProgramInstance)this.GetMpObjectByFullName(this.LogicalName);
            }

            this.displaynName = this.programInstance.Name;

            // refresh sub nodes
            List<MpNodeBase> copy = new List<MpNodeBase>(this.SubNodes);
            List<MpNodeBase> updateList = new List<MpNodeBase>();

            // Each helper removes the children it reuses from copy, so what remains has no
            // counterpart in the current program instance.
            this.RefreshProgramInstanceVariables(updateList, copy);
            this.RefreshFbInstances(updateList, copy);

            this.CommitLists(updateList);

            // Cancelled only after the new list is committed.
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
            // Released after the base has disposed the children.
            Marshal.ReleaseComObject(this.programInstance);
        }

        private void RefreshProgramInstanceVariables(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            var groupVars = this.programInstance.Variables;
            if (groupVars == null)
            {
                return;
            }

            var node = copy.GetNode<VariablesNode>(groupVars.LogicalName);
            if (node != null)
            {
                copy.Remove(node);
                AddNode(updateList, node);
                node.Refresh();
            }
            else
            {
                // A new variables node gets the instance-variables icon.
                AddNode(updateList, new VariablesNode(this, groupVars, globalVariablesIconName));
            }
        }

        private void RefreshFbInstances(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            var fbInstances = this.programInstance.FbInstances;
            foreach (FbInstance fbInstance in fbInstances)
            {
                // Function block instances without variables get no node; an existing node for one
                // stays in copy and has its loading cancelled.
                if (fbInstance.Variables != null && fbInstance.Variables.Count > 0)
                {
                    this.RefreshFbInstance(updateList, fbInstance, copy);
                }
            }
        }

        private void RefreshFbInstance(List<MpNodeBase> updateList, FbInstance fbInstance, ICollection<MpNodeBase> copy)
        {
            var node = copy.GetNode<FbInstanceNode>(fbInstance.LogicalName);
            if (node != null)
            {
                copy.Remove(node);
                AddNode(updateList, node);
                node.Refresh();
            }
            else
            {
                AddNode(updateList, new FbInstanceNode(this, fbInstance));
            }
        }
    }
}
