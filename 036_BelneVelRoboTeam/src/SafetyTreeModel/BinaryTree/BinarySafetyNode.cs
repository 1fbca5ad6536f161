/*
 * Models one node of a safety tree that holds at most two children and keeps a counter for each
 * side to keep insertions balanced. AddChild fills the left slot, then the right slot. Once both
 * are taken, it recurses into the side whose counter is lower or equal. AddExplicitChild only ever
 * fills a free slot of this node. Each attachment raises the receiving side's counter by one plus
 * the incoming node's counter for the same side. IncreaseLeft or IncreaseRight then forwards that
 * amount up the Parent chain, so every ancestor's counter for that branch grows too.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

namespace BelneVel.RoboTeam.SafetyTreeModel.BinaryTree
{
    public class BinarySafetyNode : ISafetyNode
    {
        #region Properties

        #region DeepestDepth

        public int DeepestDepth
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region Depth

        /// <summary>
        /// Set by the node this one is attached under, as that node's Depth plus one; a node that
        /// was never attached keeps the default 0.
        /// </summary>
        public int Depth { get; set; }

        #endregion

        #region DeviceController

        public IDeviceController DeviceController { get; set; }

        #endregion

        #region LeftChild

        private ISafetyNode leftChild;

        /// <summary>
        /// Replacing the child drops the previous one from Slaves if it is listed there; the new
        /// value is not added to Slaves and its Parent is not touched here.
        /// </summary>
        public ISafetyNode LeftChild
        {
            get { return leftChild; }
            set
            {
                if (leftChild != null && Slaves.Contains(leftChild))
                {
                    Slaves.Remove(leftChild);
                }

                leftChild = value;
            }
        }

        #endregion

        #region LeftDepth

        /// <summary>
        /// Grows by one plus the attached node's LeftDepth for each attachment made on the left,
        /// whether at this node or further down; AddChild compares it with RightDepth to choose the
        /// branch to descend.
        /// </summary>
        public int LeftDepth { get; set; }

        #endregion

        #region MaxChildCount

        /// <summary>
        /// Always reports 2; assigned values are discarded.
        /// </summary>
        public int MaxChildCount
        {
            get { return 2; }
            set { }
        }

        #endregion

        #region ObjectStore

        public IObjectStore ObjectStore { get; set; }

        #endregion

        #region Parent

        public ISafetyNode Parent { get; set; }

        #endregion

        #region RightChild

        private ISafetyNode rightChild;

        /// <summary>
        /// Same replacement rule as LeftChild: the previous right child is removed from Slaves when
        /// listed there.
        /// </summary>
        public ISafetyNode RightChild
        {
            get { return rightChild; }
            set
            {
                if (rightChild != null && Slaves.Contains(rightChild))
                {
                    Slaves.Remove(rightChild);
                }

                rightChild = value;
            }
        }

        #endregion

        #region RightDepth

        public int RightDepth { get; set; }

        #endregion

        #region Slaves

        /// <summary>
        /// Created with capacity 2 in the constructor; within this class the child setters only
        /// ever remove entries from it.
        /// </summary>
        public List<ISafetyNode> Slaves { get; set; }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a SafetyTreeNode with a depth of 0 (root node).
        /// </summary>
        public BinarySafetyNode()
        {
            // new node, no branches, no depth
            LeftDepth = 0;
            RightDepth = 0;
            Slaves = new List<ISafetyNode>(2);
        }

        #endregion

        #region Methods

        #region AddChild

        /// <summary>
        ///     Integrates a new node into the safety connection tree.
        /// </summary>
        /// <param name="node">Node to integrate.</param>
        /// <param name="tunnelingEnabled">
        ///     Indicates whether safety node should be added on correct level of tree or if
        ///     addition must be strictly on highest feasible empty spot
        /// </param>
        /// <returns>The depth of the integrated node.</returns>
        public int AddChild(ISafetyNode node, bool tunnelingEnabled = true)
        {
            // Only BinarySafetyNode instances are accepted because their side counters are read
            // below; any other ISafetyNode, or null, leads to ArgumentException.
            var binarySafetyNode = node as BinarySafetyNode;

            if (binarySafetyNode == null)
            {
                throw new ArgumentException("Wrong SafetyNode-Type");
            }

            if (LeftChild == null)
            {
                LeftChild = node;
                LeftChild.Depth = Depth + 1;
                LeftChild.Parent = this;
                // The left counter grows by the new node plus its own left counter, and the same
                // amount is pushed up to every ancestor.
                IncreaseLeft(1 + binarySafetyNode.LeftDepth);
                return LeftChild.Depth;
            }

            if (RightChild == null)
            {
                RightChild = node;
                RightChild.Depth = Depth + 1;
                RightChild.Parent = this;
                IncreaseRight(1 + binarySafetyNode.RightDepth);
                return RightChild.Depth;
            }

            // Both slots are full, so the node descends into the side with the lower counter,
            // preferring left on a tie, and the returned depth is deeper than Depth + 1. Example:
            // A holds B and C, each side counting 1; adding D goes to B, making B.LeftDepth 1 and
            // A.LeftDepth 2, so a following E goes to C.
            if (LeftDepth <= RightDepth)
            {
                return LeftChild.AddChild(node, tunnelingEnabled);
            }

            return RightChild.AddChild(node, tunnelingEnabled);
        }

        /// <summary>
        ///     Integrates a new node into the safety connection tree at the first viable level as direct descendant of current
        ///     node.
        /// </summary>
        /// <param name="node">Node to integrate.</param>
        public void AddExplicitChild(BinarySafetyNode node)
        {
            // Unlike AddChild, this never descends, and it throws once both slots are taken.
            if (LeftChild == null)
            {
                LeftChild = node;
                LeftChild.Depth = Depth + 1;
                LeftChild.Parent = this;
                // Same accounting as AddChild: the left counter grows by one plus the incoming
                // node's LeftDepth, and the increase reaches every ancestor.
                IncreaseLeft(1 + node.LeftDepth);
            }
            else if (RightChild == null)
            {
                RightChild = node;
                RightChild.Depth = Depth + 1;
                RightChild.Parent = this;
                // The right side is increased by the incoming node's RightDepth, as in AddChild.
                IncreaseRight(1 + node.RightDepth);
            }
            else
            {
                throw new InvalidOperationException("RoboTeam SafetyConnection is not well formed");
            }
        }

        #endregion

        #region RemoveChild

        public void RemoveChild(ISafetyNode node)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region UpdateDepth

        public void UpdateDepth(int depth)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds to this node's left counter, then asks the parent to add the same amount to
        /// whichever of its sides leads here; the recursion ends at a node whose Parent is null or
        /// not a BinarySafetyNode.
        /// </summary>
        private void IncreaseLeft(int depth)
        {
            LeftDepth += depth;
            if (Parent != null && Parent is BinarySafetyNode)
            {
                (Parent as BinarySafetyNode).UpdateDepth(this, depth);
            }
        }

        private void IncreaseRight(int depth)
        {
            RightDepth += depth;
            if (Parent != null && Parent is BinarySafetyNode)
            {
                (Parent as BinarySafetyNode).UpdateDepth(this, depth);
            }
        }

        private void SetSafetyMaster(IDeviceController deviceController)
        {
            new SetSafetyMasterCommand(ObjectStore) { Master = DeviceController, Slave = deviceController }.Execute();
        }

        /// <summary>
        /// Routes a counter increase from a child to the matching side by reference comparison; a
        /// node that is neither child is ignored, which also stops the upward propagation.
        /// </summary>
        private void UpdateDepth(BinarySafetyNode child, int depth)
        {
            if (child == LeftChild)
            {
                IncreaseLeft(depth);
            }
            else if (child == RightChild)
            {
                IncreaseRight(depth);
            }
        }

        #endregion

        #endregion
    }
}
