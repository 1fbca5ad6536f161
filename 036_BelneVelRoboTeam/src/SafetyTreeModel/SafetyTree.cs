namespace BelneVel.RoboTeam.SafetyTreeModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SafetyTreeModel.Interfaces;

    using Atoms.Device;

    /// <summary>
    /// Tree-structure of safety-dependent robots.
    /// </summary>
    public class SafetyTree : SafetyTreeBase, ISafetyTree
    {
        #region Properties
        private List<IDeviceController> deviceControllers;

        public ISafetyDataAccessor DataAccessor { get; set; }
        public int MaxChildCount { get; set; }

        public ISafetyNodeFactory NodeFactory { private get; set; }

        public SafetyTreeType SafetyTreeType { get; set; }

        #endregion Properties

        /// <summary>
        /// Adds a controller to the safety tree.
        /// Note that the tree has to be initialized first. At the initialization,
        /// new nodes can only be added, if their controllers' safetyMasters are
        /// already in the tree.
        /// </summary>
        /// <param name="controller">Controller whose node will be added.</param>
        /// <exception cref="InvalidOperationException">will be thrown, if this method is
        /// called prior to InitTree().</exception>
        public void AddNewNode(IDeviceController controller)
        {
            // Called before InitTree completes this throws, because RootNode and the collections
            // would not be set up.
            if (!this.Init)
            {
                throw new InvalidOperationException("TreeNotInitialized");
            }

            var node = this.CreateNewNode(controller);

            // No root yet: the added node becomes the root.
            if (this.RootNode == null)
            {
                this.RootNode = node;
                this.deviceControllers.Add(controller);
                return;
            }          

            // A controller without safety master is added below the root.
            if (controller.SafetyMaster == null)
            {
                // Such controllers are added to deviceControllers, like those with a master.
                this.RootNode.AddChild(node, true);
                this.SetRelation(node);
                this.deviceControllers.Add(controller);
                return;
            }

            // Add the node to the tree
            this.ExtendTree(node);

            this.SetRelation(node);
            this.deviceControllers.Add(controller);
        }

        #region OperationsInternals

        /// <summary>
        /// Initializes a tree of nodes, each representing one controller.
        /// </summary>
        /// <param name="controllers">IEnumerable of Controllers.</param>        
        public void InitTree(IEnumerable<IDeviceController> controllers)
        {
            if (this.DataAccessor == null)
            {
                throw new InvalidOperationException("DataAccessorMissing");
            }

            // An empty set returns early with Init set but no root, so the first node added
            // through AddNewNode becomes the root.
            this.deviceControllers = new List<IDeviceController>(controllers);

            if (this.deviceControllers.Count <= 0)
            {
                this.Init = true;
                return;
            }

            foreach (var controller in controllers)
            {
                this.CreateNewNode(controller);
            }

            // Also fills Roots with the masterless nodes; Roots[0] is used when no cross-team
            // controller exists, so an input with neither would throw.
            this.FindRootNode(controllers);

       
            
            // 1. connect the nodes that have a master inside
            // tunneling -> dont add resulting nodes to this.Roots
            foreach (var node in this.Nodes)
            {
                if (node == RootNode)
                {
                    continue;
                }
                this.ExtendTree(node);
                this.SetRelation(node);
            }

            // 2. Add islands to nodes
            // after extending the tree, all slaves are added. Remaining roots are islands.
            foreach (var root in this.Roots)
            {
                if (root != RootNode)
                {
                    this.RootNode.AddChild(root, true);
                }
                this.SetRelation(root);
            }

            this.Init = true;
        }

        /// <summary>
        /// Removes a specified node and pulls subtress with fathers of the node being removed.
        /// </summary>
        /// <param name="controller">Controller whose node will be removed</param>
        public void RemoveNode(IDeviceController controller)
        {
            if (!this.Init)
            {
                throw new InvalidOperationException("TreeNotInitialized");
            }

            if (!this.SafetyNodesDictionary.ContainsKey(controller))
            {
                return;
            }

            var node = this.SafetyNodesDictionary[controller];
            this.deviceControllers.Remove(controller);
            // Recomputing the root re-adds masterless nodes to Roots, which may then hold
            // duplicates.
            this.FindRootNode(this.deviceControllers);

            if (node.Parent != null)
            {
                node.Parent.RemoveChild(node);
            }

            this.Nodes.Remove(node);
            this.SafetyNodesDictionary.Remove(controller);
            this.SafetyNodesToControllerDictionary.Remove(node);

            // Iterates a copy because re-adding slaves may change the list being walked.
            foreach (ISafetyNode slave in new List<ISafetyNode>(node.Slaves))
            {
                this.RootNode.AddChild(slave, true);
            }
        }

        public void SetConstraints(params object[] parameters)
        {
            // Only the first parameter is read, and only when it is an int; anything else leaves
            // MaxChildCount unchanged.
            if (parameters.Length != 0 && parameters[0] is int)
            {
                this.MaxChildCount = (int)parameters[0];
            }
        }

        /// <summary>
        /// tries to add a node to a master
        /// </summary>
        /// <param name="master">
        /// the node that should take the slave
        /// </param>
        /// <param name="slave">
        /// the node to add
        /// </param>
        /// <returns>
        /// true if a node was added
        /// </returns>
        private static bool TryAddNodeLocal(ISafetyNode master, ISafetyNode slave)
        {
            return master.AddChild(slave, false) > 0;
        }

        /// <summary>
        /// Creates new node and adds it to collections.
        /// </summary>
        /// <param name="deviceController">Controller underlying the new node.</param>
        /// <returns>Created node.</returns>
        private ISafetyNode CreateNewNode(IDeviceController deviceController)
        {
            // MaxChildCount must be set before nodes are created; changing it later does not reach
            // existing nodes.
            var node = this.NodeFactory.GetSafetyNode(deviceController);
            node.MaxChildCount = this.MaxChildCount;

            this.Nodes.Add(node);
            // Dictionary.Add throws if the controller already has a node.
            this.SafetyNodesDictionary.Add(deviceController, node);
            this.SafetyNodesToControllerDictionary.Add(node, deviceController);

            return node;
        }

        /// <summary>
        /// Extends the tree by adding node. 
        /// Node will be added to RootNode if it does not have a master. 
        /// Otherwise it will be added to its masters node. In case the master is part of the team
        /// but cannot take the node, node will be added to RootNode.
        /// </summary>
        /// <param name="node">the node that should be appended to tree</param>        
        private void ExtendTree(ISafetyNode node)
        {
            //node does not have a master
            if (node.DeviceController.SafetyMaster == null)
            {
                this.RootNode.AddChild(node, true);
            }
            else
            {
                //master is in the team but could not take the node
                if (this.SafetyNodesDictionary.ContainsKey(node.DeviceController.SafetyMaster) 
                    && !TryAddNodeLocal(this.SafetyNodesDictionary[node.DeviceController.SafetyMaster], node))
                {
                    this.RootNode.AddChild(node, true);
                }
            }
            

            // the new node could be a root. Root have to be removed if there is a parent.
            if (this.Roots.Contains(node))
            {
                this.Roots.Remove(node);
            }
        }

        /// <summary>
        /// Determines whether the provided controllers are of the same team AND if so
        /// determines the most central controller of the team. The criterion is that
        /// the most central controller has no father or a father of a other team.
        /// </summary>
        /// <param name="deviceControllers">controllers whose node should be found</param>
        private void FindRootNode(IEnumerable<IDeviceController> deviceControllers)
        {
            // Controller whose fathers are not part of the team (like the KL)
            IDeviceController deviceController = null;

            foreach (var cont in deviceControllers)
            {
                if (cont.SafetyMaster == null)
                {
                    this.Roots.Add(this.SafetyNodesDictionary[cont]);
                }

                // The first controller whose master belongs to another team wins and ends the
                // scan, so later masterless controllers are not added to Roots.
                if (cont.SafetyMaster != null && cont.Team != cont.SafetyMaster.Team)
                {
                    deviceController = cont;
                    break;
                }
            }

            // Criterion for finding the most central controller: The controller with no father or a father 
            // whose team is unequal the cooresponding controller's team.
            this.RootNode = deviceController != null ? this.SafetyNodesDictionary[deviceController] : this.Roots[0];
        }

        /// <summary>
        /// Persists safetyNode.DeviceController.SafetyMaster == safetyNode.Parent.DeviceController relation if 
        /// it is not yet done.
        /// </summary>
        /// <param name="safetyNode">The node whose master is set.</param>
        private void SetRelation(ISafetyNode safetyNode)
        {
            var master = safetyNode.Parent;
            if (master == null)
            {
                return;
            }

            // Only controllers without a master get one written; an existing master is never
            // overwritten.
            if (safetyNode.DeviceController.SafetyMaster == null)
            {
                this.DataAccessor.SetSafetyMaster(master.DeviceController, safetyNode.DeviceController);
            }
        }

        #endregion OperationsInternals
    }
}
