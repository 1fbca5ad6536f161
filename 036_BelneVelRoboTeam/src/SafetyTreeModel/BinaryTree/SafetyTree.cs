/*
 * Builds a binary safety tree over a team's device controllers and turns its edges into safety
 * master and slave assignments through SetSafetyMasterCommand. RefreshTree first tries to mirror
 * each controller's existing SafetyMaster in the tree. If that fails or a rebuild is forced, it
 * clears all state, picks a root and hangs every other node under it with the balancing AddChild.
 * Each attached node is recorded in a depth cache together with the highest depth seen, and the
 * slave-master sequences walk that cache from the deepest level up to level 0. Only the rebuild
 * path issues commands; a successful reuse leaves the existing assignments as they are.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

namespace BelneVel.RoboTeam.SafetyTreeModel.BinaryTree
{
    public class SafetyTree
    {
        #region Members

        /// <summary>
        /// Maps a depth to the nodes recorded at it, in insertion order; maxDepth holds the highest
        /// key, and ResetTree clears both.
        /// </summary>
        private readonly Dictionary<int, List<BinarySafetyNode>> nodeDepthDictionary = new Dictionary<int, List<BinarySafetyNode>>();

        private readonly List<BinarySafetyNode> nodes = new List<BinarySafetyNode>();

        private readonly List<BinarySafetyNode> roots = new List<BinarySafetyNode>();

        /// <summary>
        /// Two-way mapping between controllers and their nodes, filled by GetSafetyNodes with Add,
        /// so a controller listed twice makes it throw ArgumentException.
        /// </summary>
        private readonly Dictionary<IDeviceController, ISafetyNode> safetyNodesDictionary = new Dictionary<IDeviceController, ISafetyNode>();

        private readonly Dictionary<ISafetyNode, IDeviceController> safetyNodesToControllerDictionary = new Dictionary<ISafetyNode, IDeviceController>();

        private int maxDepth;

        private BinarySafetyNode root;

        #endregion

        #region Properties

        /// <summary>
        /// False after the existing master assignments could be reused, true after a rebuild from
        /// scratch; unchanged when RefreshTree returns early on empty input.
        /// </summary>
        public bool ExistingSafetyConnectionDiscarded { get; private set; }

        public IObjectStore ObjectStore { get; set; }

        #endregion

        #region Methods

        #region GetSlaveMasterNodeSequence

        /// <summary>
        /// Lazily yields nodes from maxDepth down to 0, deepest first; every level in that range
        /// needs an entry in the depth cache, since a missing key makes the indexer throw
        /// KeyNotFoundException during enumeration.
        /// </summary>
        public IEnumerable<BinarySafetyNode> GetSlaveMasterNodeSequence()
        {
            for (int i = maxDepth; i >= 0; i--)
            {
                foreach (BinarySafetyNode e in nodeDepthDictionary[i])
                {
                    yield return e;
                }
            }
        }

        #endregion

        #region GetSlaveMasterSequence

        /// <summary>
        /// Same walk as GetSlaveMasterNodeSequence, yielding each node's controller instead of the
        /// node.
        /// </summary>
        public IEnumerable<IDeviceController> GetSlaveMasterSequence()
        {
            for (int i = maxDepth; i >= 0; i--)
            {
                foreach (BinarySafetyNode e in nodeDepthDictionary[i])
                {
                    yield return e.DeviceController;
                }
            }
        }

        #endregion

        #region RefreshTree

        /// <summary>
        ///     Refreshes the existing tree with a new result from editor configuration.
        /// </summary>
        /// <param name="deviceControllers">The controllers configured with this team.</param>
        public void RefreshTree(IList<IDeviceController> deviceControllers)
        {
            RefreshTree(deviceControllers, false);
        }

        /// <summary>
        ///     Refreshes the safety tree.
        /// </summary>
        /// <param name="deviceControllers">The controllers to consider for the safety tree.</param>
        /// <param name="forceRebuild">True, to force a built of a safety tree from scratch.</param>
        public void RefreshTree(IList<IDeviceController> deviceControllers, bool forceRebuild)
        {
            // A null or empty list leaves the tree and ExistingSafetyConnectionDiscarded as they
            // were.
            if (deviceControllers == null || deviceControllers.Count <= 0)
            {
                return;
            }
            
            if (!forceRebuild)
            {
                // try to reuse current safety graph configuration
                ResetTree();
                GetSafetyNodes(deviceControllers);
                if (TryCreatingSafetyTree(deviceControllers))
                {
                    ExistingSafetyConnectionDiscarded = false;
                    return;
                }
            }

            // reset all data and start from a clean configuration
            ResetTree();
            // The failed reuse attempt leaves nodes, links and map entries behind, and
            // GetSafetyNodes adds with Dictionary.Add, so the maps must be cleared before the
            // nodes are created again.
            GetSafetyNodes(deviceControllers);
            ExistingSafetyConnectionDiscarded = true;
            FindRootNode(deviceControllers);

            // Every controller's node is moved into roots, so the loop below attaches all of them
            // except the chosen root.
            foreach (IDeviceController controller in deviceControllers)
            {
                ProcessNode(controller);
            }

            if (roots.Count > 0)
            {
                foreach (BinarySafetyNode node in roots)
                {
                    int depth = 0;

                    // The root stays at depth 0 and every other node goes through root.AddChild.
                    // With a root and four others A, B, C, D, A and B land at depth 1, C and D at
                    // depth 2, and maxDepth becomes 2.
                    if (node != root)
                    {
                        depth = root.AddChild(node);
                    }

                    AddSafetyNodeToDepthCache(depth, node);
                }
            }

            // Runs only on the rebuild path, once the depth cache holds every node.
            CreateSafetyNetwork();
        }

        #endregion

        /// <summary>
        /// Creates the list for a depth on first use and raises maxDepth when the new depth is
        /// higher.
        /// </summary>
        private void AddSafetyNodeToDepthCache(int depth, BinarySafetyNode binarySafetyNode)
        {
            if (!nodeDepthDictionary.ContainsKey(depth))
            {
                nodeDepthDictionary.Add(depth, new List<BinarySafetyNode>());
            }

            nodeDepthDictionary[depth].Add(binarySafetyNode);

            maxDepth = Math.Max(depth, maxDepth);
        }

        /// <summary>
        /// Returns true at the first controller with a SafetyMaster for which
        /// SetSafetyMasterCommand.CheckForCyclicMasterSlaveRelation reports a cycle; controllers
        /// without a master are skipped.
        /// </summary>
        private bool CheckForCyclicMasterSlaveRelation(IEnumerable<IDeviceController> controllers)
        {
            foreach (IDeviceController controller in controllers)
            {
                if (controller.SafetyMaster != null && SetSafetyMasterCommand.CheckForCyclicMasterSlaveRelation(controller.SafetyMaster, controller))
                {
                    return true;
                }
            }

            return false;
        }

        private void CreateSafetyNetwork()
        {
            // Commands are issued from the deepest level upward; the root has no Parent, so
            // SetSafetyMaster skips it.
            foreach (BinarySafetyNode node in GetSlaveMasterNodeSequence())
            {
                SetSafetyMaster(node);
            }
        }

        /// <summary>
        /// Picks the root in this order: the first controller whose SafetyMaster belongs to a
        /// different Team, otherwise the first controller without a SafetyMaster, otherwise the
        /// first controller in the list. For example, with A (no master) followed by B (master in
        /// another team), B becomes root.
        /// </summary>
        private void FindRootNode(IList<IDeviceController> deviceControllers)
        {
            IDeviceController masterControllerRootCandidate = null;
            IDeviceController teamWideMasterControllerRootCandidate = null;

            foreach (IDeviceController controller in deviceControllers)
            {
                if (masterControllerRootCandidate == null && controller.SafetyMaster == null)
                {
                    masterControllerRootCandidate = controller;
                }

                if (controller.SafetyMaster != null && teamWideMasterControllerRootCandidate == null && controller.Team != controller.SafetyMaster.Team)
                {
                    teamWideMasterControllerRootCandidate = controller;
                }
            }

            if (teamWideMasterControllerRootCandidate != null)
            {
                root = safetyNodesDictionary[teamWideMasterControllerRootCandidate] as BinarySafetyNode;
            }
            else
            {
                root = (masterControllerRootCandidate == null ? (safetyNodesDictionary[deviceControllers[0]] as BinarySafetyNode) : (safetyNodesDictionary[masterControllerRootCandidate] as BinarySafetyNode));
            }
        }

        #region GetSafetyNodes

        private void GetSafetyNodes(IEnumerable<IDeviceController> deviceControllers)
        {
            foreach (IDeviceController controller in deviceControllers)
            {
                // Each node shares the tree's ObjectStore and starts unattached at depth 0.
                var node = new BinarySafetyNode { DeviceController = controller, ObjectStore = ObjectStore };
                nodes.Add(node);

                safetyNodesDictionary.Add(controller, node);
                safetyNodesToControllerDictionary.Add(node, controller);

                node.Depth = 0;
            }
        }

        #endregion

        private void ProcessNode(IDeviceController deviceController)
        {
            // Moves the controller's node from the pending nodes list into roots.
            var node = safetyNodesDictionary[deviceController] as BinarySafetyNode;

            roots.Add(node);
            nodes.Remove(node);
        }

        private void ResetTree()
        {
            nodeDepthDictionary.Clear();
            safetyNodesDictionary.Clear();
            safetyNodesToControllerDictionary.Clear();

            root = null;
            maxDepth = 0;

            roots.Clear();
        }

        #region SetSafetyMaster

        private void SetSafetyMaster(BinarySafetyNode node)
        {
            // A node without a parent is the root or was never attached, so no master is assigned
            // to it.
            if (node.Parent == null)
            {
                return;
            }

            new SetSafetyMasterCommand(ObjectStore)
            {
                // The parent must be a node created by this tree, since its controller is taken
                // from the reverse map.
                Master = safetyNodesToControllerDictionary[node.Parent],
                Slave = node.DeviceController
            }.Execute();
        }

        #endregion

        /// <summary>
        /// Mirrors the controllers' current SafetyMaster values in list order and returns false as
        /// soon as they cannot be reproduced exactly; RefreshTree then discards whatever partial
        /// state this left.
        /// </summary>
        private bool TryCreatingSafetyTree(IEnumerable<IDeviceController> deviceControllers)
        {
            foreach (IDeviceController controller in deviceControllers)
            {
                var node = safetyNodesDictionary[controller] as BinarySafetyNode;

                // staying below the limit as any further detected roots -like nodes without a safety master or
                // nodes with uncovered icl masters- need a complete rebuild as can't determine where to attach
                if (controller.SafetyMaster == null && root != null)
                {
                    return false;
                }

                if (controller.SafetyMaster == null)
                {
                    // determined previously is a master controller - thus can be root
                    root = node;
                    root.Depth = 0;
                    AddSafetyNodeToDepthCache(node.Depth, node);
                }
                else if (controller.SafetyMaster != null && safetyNodesDictionary.ContainsKey(controller.SafetyMaster))
                {
                    // can we connect to our safety master
                    var safetyMasterNode = safetyNodesDictionary[controller.SafetyMaster] as BinarySafetyNode;
                    // Example: a master at depth 0 already holding two slaves sends a third one
                    // down a level, so AddChild returns 2, which exceeds 0 + 1 and aborts the
                    // reuse.
                    int depth = safetyMasterNode.AddChild(node);

                    // AddChild may return an increased depth of integration if safety masters do not cover ICLs present in connection -> must restore complete configuration from persistant store 
                    if (depth > safetyMasterNode.Depth + 1)
                    {
                        return false;
                    }

                    AddSafetyNodeToDepthCache(depth, node);
                }
                else
                {
                    // master outside this team cannot be attached here - needs a complete rebuild
                    return false;
                }
            }

            // Even a fully attached tree is rejected when any existing master chain is cyclic.
            return !CheckForCyclicMasterSlaveRelation(deviceControllers);
        }

        #endregion
    }
}
