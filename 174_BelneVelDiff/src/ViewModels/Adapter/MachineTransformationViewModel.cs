/*
 * Leaf node that collects the machine transformation parameters of a comparison tree. FilterList
 * looks at tree entries whose actual object is a kinematic node and picks their direct sub-results
 * whose actual object is a geometric TCP, frame or state. RemoveChildTrees detaches each pick from
 * the tree, sets its descendants to the actual side, and yields the detached trees. The node has
 * no children of its own.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Properties;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Diff.ViewModels.Adapter
{
    public class MachineTransformationViewModel : MultiSubtreeViewModel
    {
        /// <summary>
        /// Read from resources once, when the instance is built.
        /// </summary>
        public override string DisplayName
        { get; } = Resources.MachineTransformationParameters;

        public MachineTransformationViewModel (TreeModelBase parent, ComparisonTree comparisonTree)
            : base(parent, comparisonTree)
        {
        }

        public override bool HasChildren()
        {
            return false;
        }

        #region ComparisonResultAdapterBase members

        public override object ActualObject
        {
            get { return TreeImages.MachineTransformationImage; }
        }
        #endregion
        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            yield break;
        }

        protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
        {
            // ToList completes the filter before Remove changes the dictionary that the filter
            // enumerates.
            var changes = FilterList(comparisonTree).ToList();
            foreach (var change in changes)
            {
                yield return comparisonTree.Remove(change, true);
            }
        }

        public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
        {
            foreach (var change in comparisonTree.Where(x => x.ActualObject is IKinematicNode))
            {
                foreach (var nodeSubResult in change.SubResults)
                {
                    // The three checks are independent, so a sub-result that matches more than one
                    // is yielded once per match.
                    if (nodeSubResult.ActualObject is IGeometricTcp)
                    {
                        yield return nodeSubResult;
                    }
                    if (nodeSubResult.ActualObject is IGeometricFrame)
                    {
                        yield return nodeSubResult;
                    }
                    if (nodeSubResult.ActualObject is IGeometricState)
                    {
                        yield return nodeSubResult;
                    }
                }  
            }
        }
    }
}
