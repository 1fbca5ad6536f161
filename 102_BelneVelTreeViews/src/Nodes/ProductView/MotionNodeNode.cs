/*
 * Tree node for one motion node. Its children are the actions of all its action nodes, flattened
 * in order, rather than the action nodes themselves. While assigned to a tag it listens to the
 * action list of every action node and refreshes itself on any change. Drops are accepted only
 * when every dropped object is an action node, and moves only for action nodes that already belong
 * to this motion node.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Path;
using System;
using System.Linq;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    /// <summary>
    /// Domain object node for MotionNodes 
    /// </summary>
    class MotionNodeNode : DomainObjectsListNode
    {
        #region constructors

        public MotionNodeNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList)
            : base(domainObject, parentNode, domainObjectsList)
        {

        }

        #endregion

        #region properties
        
        private IMotionNode MotionNode
        {
            get { return Object as IMotionNode; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Calls the base Add, which tries Move first, only when every dropped object is an action
        /// node.
        /// </summary>
        public override void Add(IDataObject dataObject, int index)
        {
            if (this.CanAdd(dataObject, index))
            {
                base.Add(dataObject, index);
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            foreach (ObjectDescriptor objectDescriptor in this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var domainObject = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject;
                if (!(domainObject is IActionNode))
                {
                    return false;
                }
            }

            return true;
        }

        protected override bool MoveAllowed(IDomainObject domainObject, int index)
        {
            var actionNode = domainObject as IActionNode;
            return actionNode != null && actionNode.Parent == this.Object;
        }

        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            // Handlers are attached to the action nodes present at this moment;
            // OnUnassignedFromTag detaches from the action nodes present when it runs.
            foreach (IActionNode actionNode in this.MotionNode.ActionNodes)
            {
                ((IBindingList)actionNode.Actions).ListChanged += this.OnActionListChanged;
            }
        }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            foreach (IActionNode actionNode in this.MotionNode.ActionNodes)
            {
                ((IBindingList)actionNode.Actions).ListChanged -= this.OnActionListChanged;
            }
        }

        /// <summary>
        /// Replaces the base rebuild: no pre or post nodes are added and ListNodesOffset is not
        /// updated here.
        /// </summary>
        protected override void UpdateInnerList()
        {
            this.InnerList.Clear();
            foreach (IAction action in this.MotionNode.ActionNodes.SelectMany((IActionNode actionNode) =>
            {
                return actionNode.Actions;
            }))
            {
                this.InnerList.Add(new LandaliaTreeBaseNode(action, this));
            }
        }

        /// <summary>
        /// Any change in any action list refreshes the whole node instead of mapping that single
        /// change.
        /// </summary>
        private void OnActionListChanged(object sender, ListChangedEventArgs e)
        {
            this.RefreshNode();
        }
        #endregion
    }
}
