/*
 * Leaf node for one home position number that merges the ComparisonTrees detached for that number,
 * one per sub-tree. The constructor builds, once, a list of AxisPositionTolerance entries and two
 * summary strings for the actual and compare sides from the Position and Tolerance values inside
 * each tree. Later changes to the trees do not update these values. ChangeType, HasChanges and the
 * selection are all derived from the trees, and selecting a side writes it to every tree.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Diff.ViewModels.Adapter
{
    public class HomePositionViewModel : TreeModelBase
    {
        /// <summary>
        /// Each tree's Root is one HomePositionN result; the order of this list sets the order of
        /// the tolerance entries and of the text parts.
        /// </summary>
        private readonly IList<ComparisonTree> homePositionData;
        /// <summary>
        /// Gets one entry per tree, in the same order, even when that tree has no Position or
        /// Tolerance value.
        /// </summary>
        private readonly IList<AxisPositionTolerance> axisPositionTolerances = new List<AxisPositionTolerance>();
        private string actualValue;
        private string compareValue;
        private readonly int homePositionNumber;

        public IList<AxisPositionTolerance> AxisPositionTolerances
        {
            get { return axisPositionTolerances; }
        }

        public HomePositionViewModel(TreeModelBase parent, IList<ComparisonTree> homePositionData, int homePositionNumber)
            : base(parent)
        {
            this.homePositionData = homePositionData;
            this.homePositionNumber = homePositionNumber;
            ComputeValues();
        }

        public override string DisplayName
        {
            get { return homePositionNumber.ToString(); }
        }

        public override string DisplayNameKey
        {
            get { return "HomePosition"; }
        }

        public override object ActualValue
        {
            get { return actualValue; }
        }

        public override ChangeType ChangeType
        {
            get
            {
                // No trees give Added, trees that all share a change type give that type, and any
                // disagreement gives Changed.
                var first = homePositionData.FirstOrDefault();
                if (first == null)
                    return ChangeType.Added;

                var change = first.Root.ChangeType;
                foreach (var homePosition in homePositionData)
                {
                    if (change != homePosition.Root.ChangeType)
                        return ChangeType.Changed;
                }
                return change;
            }
        }

        public override object CompareValue
        {
            get { return compareValue; }
        }
        
        private void ComputeValues()
        {
            var actualValueBuilder = new StringBuilder();
            var compareValueBuilder = new StringBuilder();

            // For each tree, the Position and Tolerance results are searched among all of its
            // descendants, and then their direct sub-result named Value supplies both sides.
            foreach (var item in homePositionData)
            {
                string nodeIdentifier = GetNodeIdentifier(item.Root);

                var axisPositionTolerance = new AxisPositionTolerance { Id = nodeIdentifier };
                axisPositionTolerances.Add(axisPositionTolerance);

                IComparisonResult positionResult = item.FirstOrDefault(c => c.DisplayName == "Position");
                if (positionResult != null)
                {
                    IComparisonResult valueResult = positionResult.SubResults.FirstOrDefault(c => c.DisplayName == "Value");
                    if (valueResult != null)
                    {
                        // A side that is absent keeps its default; these casts throw if a present
                        // value is not a boxed double.
                        if (valueResult.ActualObject != null)
                            axisPositionTolerance.ActualPosition = (double) valueResult.ActualObject;
                        if (valueResult.CompareObject != null)
                            axisPositionTolerance.ComparePosition = (double) valueResult.CompareObject;

                        // With identifier id, position 10 and tolerance 0.5, the two appends give
                        // "id(10/" and then "0.5), ".
                        actualValueBuilder.Append(string.Format("{0}({1}/", nodeIdentifier, valueResult.ActualObject));
                        compareValueBuilder.Append(string.Format("{0}({1}/", nodeIdentifier, valueResult.CompareObject));
                    }
                }
                IComparisonResult toleranceResult = item.FirstOrDefault(c => c.DisplayName == "Tolerance");
                if (toleranceResult != null)
                {
                    IComparisonResult valueResult = toleranceResult.SubResults.FirstOrDefault(c => c.DisplayName == "Value");
                    if (valueResult != null)
                    {
                        if (valueResult.ActualObject != null)
                            axisPositionTolerance.ActualTolerance = (double) valueResult.ActualObject;
                        if (valueResult.CompareObject != null)
                            axisPositionTolerance.CompareTolerance = (double) valueResult.CompareObject;

                        actualValueBuilder.Append(string.Format("{0}), ", valueResult.ActualObject));
                        compareValueBuilder.Append(string.Format("{0}), ", valueResult.CompareObject));
                    }
                }

            }

            // Trimming drops the trailing ", ", so two trees give for example "id1(10/0.5),
            // id2(20/0.1)".
            actualValue = actualValueBuilder.ToString().TrimEnd(' ', ',');
            compareValue = compareValueBuilder.ToString().TrimEnd(' ', ',');

            // All is true on an empty list, so with no trees the compare text is replaced as well.
            if (homePositionData.All(x => x.Root.ChangeType == ChangeType.Deleted))
            {
                // if home position is deleted, then changes is different in ComparisonAdapter i.e negative of actual home positions values should be showen
                compareValue = Properties.Resources.ValueNotAvailableText;
            }
        }

        private string GetNodeIdentifier(IComparisonResult result)
        {
            // Walks up through ParentResult until it finds a result whose actual object is a
            // kinematic node; reaching the top without one gives an empty string.
            var kinematicNode = result.ActualObject as IKinematicNode;
            if (kinematicNode != null)
                return kinematicNode.GetIdentifier();

            if(result.ParentResult == null)
                return string.Empty;

            return GetNodeIdentifier(result.ParentResult);
        }
        public override bool HasChanges
        {
            get
            {
                // True when any tree's root or any of its descendants changed.
                return homePositionData.Any(h => h.HasChanges);
            }
        }

        public override bool HasChildren()
        {
            return false;
        }
        protected override void ApplyIsActualObjectSelected(bool? value)
        {
            foreach (var treeMode in homePositionData)
            {
                // Each tree's setter writes the value to its root and to every descendant.
                treeMode.IsActualObjectSelected = value;
            }
        }

        /// <summary>
        /// No trees give false; if every tree reports the same non-null value, that value is
        /// returned, otherwise null, so true and true give true while true and false give null.
        /// </summary>
        protected override bool? GetIsActualObjectSelected()
        {
            var homePosition = homePositionData.FirstOrDefault();
            if (homePosition == null)
                return false;

            
            var selectedObject = homePosition.IsActualObjectSelected;
            foreach (var item in homePositionData)
            {
                if (selectedObject == null)
                    return null;

                if (selectedObject != item.IsActualObjectSelected)
                    return null;
            }
            return selectedObject;
        }

        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            // Yields nothing, in line with HasChildren returning false.
            yield break;
        }

    }
}
