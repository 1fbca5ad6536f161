/*
 * Mirrors one function-block instance COM object as a tree node whose only child is a node for the
 * instance's variables. Refresh runs from the constructor and on demand. It re-fetches the
 * instance by LogicalName when the held one is no longer valid, reuses or creates the variables
 * node, and hands the result to CommitLists. A child that is not reused gets CancelLoading, and
 * disposal releases the held COM object.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using SYRITIALib;

    internal class FbInstanceNode : MpNodeBase
    {
        #region Fields
        private const string iconName = "FbInstance@MPAdapterResources";
        private const string globalVariablesIconName = "InstanceVariables@MPAdapterResources";
        private FbInstance fbInstance;
        /// <summary>
        /// Cached from fbInstance.Name on each Refresh and returned by DisplayName.
        /// </summary>
        private string displaynName;
        #endregion

        #region Constructors
        public FbInstanceNode(MpNodeBase parent, FbInstance instance)
            : base(parent.Owner, parent, instance.LogicalName)
        {
            if (instance == null) { throw new ArgumentNullException("instance"); }
            fbInstance = instance;
            Refresh();
        }
        #endregion

        #region Properties
        public override string DisplayName
        {
            get
            {
                return displaynName;
            }
        }

        public override string IconName
        {
            get
            {
                return iconName;
            }
        }

        public FbInstance FbInstance { get { return fbInstance; } }
        #endregion

        #region Methods
        public sealed override void Refresh()
        {
            if (!fbInstance.IsMpObjectValid())
            {
                fbInstance = (FbInstance)GetMpObjectByFullName(LogicalName);
            }

            displaynName = fbInstance.Name;

            // Copy of the current children; the reused variables node is taken out, so anything
            // remaining had no match in this pass.
            var containedNodes = new List<MpNodeBase>(SubNodes);
            var updateList = new List<MpNodeBase>();

            // Unlike the configuration node, this refresh runs without a logging bracket and adds
            // no resource nodes.
            RefreshFbInstanceVariables(updateList, containedNodes);
            CommitLists(updateList);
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
            Marshal.ReleaseComObject(fbInstance);
        }

        /// <summary>
        /// If the instance has no Variables collection, no node is added and any previous variables
        /// node stays in copy to be cancelled. New nodes get the instance-variables icon name.
        /// </summary>
        private void RefreshFbInstanceVariables(List<MpNodeBase> updateList, ICollection<MpNodeBase> copy)
        {
            var variables = fbInstance.Variables;
            if (variables == null)
            {
                return;
            }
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
        #endregion
    }
}
