/*
 * Holds the state shared by safety trees: the node list, the candidate roots, the chosen root, and
 * two dictionaries mapping controllers to nodes and back. SafetyTree adds to these in
 * CreateNewNode and removes from them in RemoveNode. Init stays false until InitTree sets it.
 */
namespace BelneVel.RoboTeam.SafetyTreeModel
{
    using System.Collections.Generic;

    using BelneVel.RoboTeam.SafetyTreeModel.BinaryTree;
    using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

    using Atoms.Device;

    /// <summary>
    /// The Basic nodes for build logical and physical tree
    /// </summary>
    public abstract class SafetyTreeBase
    {
        private readonly Dictionary<int, List<BinarySafetyNode>> nodeDepthDictionary = new Dictionary<int, List<BinarySafetyNode>>();
        private readonly List<ISafetyNode> nodes = new List<ISafetyNode>();
        /// <summary>
        /// Nodes whose controller has no safety master. ExtendTree removes a node from this list
        /// once the node has been placed under a parent.
        /// </summary>
        private readonly List<ISafetyNode> roots = new List<ISafetyNode>();
        /// <summary>
        /// Mirror of the next dictionary; each add or remove in SafetyTree touches both, so they
        /// hold the same pairs.
        /// </summary>
        private readonly Dictionary<IDeviceController, ISafetyNode> safetyNodesDictionary = new Dictionary<IDeviceController, ISafetyNode>();
        private readonly Dictionary<ISafetyNode, IDeviceController> safetyNodesToControllerDictionary = new Dictionary<ISafetyNode, IDeviceController>();

        #region Constructors      

        protected SafetyTreeBase()
        {
            this.Init = false;
        }

        #endregion Constructors

        #region Properties

        protected bool Init { get; set; }

        protected Dictionary<int, List<BinarySafetyNode>> NodeDepthDictionary => this.nodeDepthDictionary;

        protected List<ISafetyNode> Nodes => this.nodes;

        protected ISafetyNode RootNode { get; set; }

        protected List<ISafetyNode> Roots => this.roots;

        protected Dictionary<IDeviceController, ISafetyNode> SafetyNodesDictionary => this.safetyNodesDictionary;

        protected Dictionary<ISafetyNode, IDeviceController> SafetyNodesToControllerDictionary => this.safetyNodesToControllerDictionary;

        #endregion Properties
    }
}
