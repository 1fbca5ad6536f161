/*
 * Collects the tool and base entries of a kinematic machine comparison tree into one tree node
 * that has no child view models of its own. FilterList finds the node for the machine's default
 * end node and picks its direct children that are TCP or frame references passing IsToolOrBase,
 * geometric frames or geometric TCPs. RemoveChildTrees cuts those results out of the tree as
 * separate subtrees. AllToolOrBasesWillBeDeleted then reads the group's changes, selection and
 * subtrees to tell whether choosing the compare side leaves no tool or base.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    ///   Elegant container used for ToolBase
    /// </summary>
    public class ToolBaseGroupViewModel : MultiSubtreeViewModel
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the ToolBaseGroupViewModel class.
        /// </summary>
        /// <param name = "parent">The parent.</param>
        /// <param name = "tree">The tree.</param>
        public ToolBaseGroupViewModel(TreeModelBase parent, ComparisonTree tree)
            : base(parent, tree)
        {
        }

        public override object ActualObject
        {
            get
            {
                return TreeImages.ToolBaseImage;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Properties.Resources.ToolsAndBases;
            }
        }

        public override string DisplayNameKey
        {
            get
            {
                return "ToolsAndBases";
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Check if all ToolOrBases will be deleted 
        /// </summary>
        /// <returns> <c>true</c> if all will be deleted </returns>
        public bool AllToolOrBasesWillBeDeleted()
        {
            // Requires changes in the group and the compare side chosen, where an undecided null
            // selection counts as not chosen. It also requires no compare object at any subtree
            // root, so every entry exists only on the actual side; with no subtrees at all this
            // last check holds by default.
            return HasChanges 
                && IsCompareObjectSelected.GetValueOrDefault(false) 
                && this.SubTrees.All(toolOrBase => toolOrBase.Root.CompareObject == null);
        }

        /// <summary>
        ///   Gets a value indicating whether this instance has children.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </returns>
        public override bool HasChildren()
        {
            // The entries stay in the subtrees but get no nodes below this group.
            return false;
        }

        /// <summary>
        ///   Creates the children.
        /// </summary>
        /// <returns>The list of sub models.</returns>
        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            yield break;
        }

        protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
        {
            // All matches are collected before Remove changes the tree. Since the method is an
            // iterator, nothing is removed until a caller enumerates the result.
            List<IComparisonResult> filterdList = FilterList(comparisonTree).ToList();
            foreach (IComparisonResult comparisonResult in filterdList)
            {
                yield return comparisonTree.Remove(comparisonResult, setActualObject: true);
            }
        }

        public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
        {
            // Without a kinematic machine at the root or a matching end node there is nothing to
            // filter, so the sequence is empty.
            var endNode = GetKinematicEndNodeResult(comparisonTree);
            if (endNode == null)
            {
                yield break;
            }

            // Only the end node's direct children are inspected, not deeper descendants.
            foreach (var subtree in comparisonTree.PeekChildren(endNode))
            {
                var objectReference = subtree.ActualObject as IFrameTcpBaseReference;
                if (objectReference != null && IsToolOrBase(objectReference))
                {
                    yield return subtree;
                }

                if (subtree.ActualObject is Atoms.Kinematic.IGeometricFrame)
                {
                    yield return subtree;
                }

                if (subtree.ActualObject is Atoms.Kinematic.IGeometricTcp)
                {
                    yield return subtree;
                }
            }
        }

        private static IComparisonResult GetKinematicEndNodeResult(ComparisonTree comparisonTree)
        {
            var machine = comparisonTree.Root.ActualObject as Atoms.KinematicMachine.IKinematicMachine;
            if (machine == null)
            {
                return null;
            }
            // Nodes are matched against the machine's default end node by identifier, not by
            // reference; the first match wins.
            var endNode = machine.GetDefaultEndnode().GetIdentifier();
            foreach (var current in comparisonTree.Where((IComparisonResult t) => t.ActualObject is Atoms.KinematicMachine.IKinematicNode))
            {
                if (((Atoms.KinematicMachine.IKinematicNode)current.ActualObject).GetIdentifier() == endNode)
                {
                    return current;
                }
            }

            return null;
        }

        private static bool IsToolOrBase(IFrameTcpBaseReference reference)
        {
            var toolReference = reference as ITcpReference;
            if (toolReference != null)
            {
                // A TCP reference is left out when its TCP is set, is not a reference pin and sits
                // on the same physical object as the reference; a reference with no TCP is kept.
                if (toolReference.Tcp != null && !toolReference.Tcp.IsRefPin() &&
                    Equals(toolReference.Tcp.PhysicalObject, toolReference.PhysicalObject))
                {
                    return false;
                }

                return true;
            }
            var baseReference = reference as IFrameReference;
            if (baseReference != null)
            {
                // The same rule holds for frame references: a frame on the reference's own
                // physical object excludes it, while a missing frame keeps it. Any other reference
                // type yields false.
                if (baseReference.GeometricFrame != null &&
                    Equals(baseReference.GeometricFrame.PhysicalObject, baseReference.PhysicalObject))
                {
                    return false;
                }

                return true;
            }
            return false;
        }
        #endregion
    }
}
