/*
 * Shows one axis workspace as a leaf row in the comparison tree, merging several comparison trees,
 * one per axis node, into a single line. The constructor builds the actual and compare display
 * strings once and fills AxisWorkspaces with each axis's negative and positive limits. Change type
 * and selection are worked out from the trees each time they are read. Setting the selection
 * pushes the value down to every tree.
 */
using System.Collections.Generic;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.ViewModels.Contracts;
using System.Linq;
using System.Text;

namespace BelneVel.Diff.ViewModels.Adapter
{
    public class AxisWorkspaceViewModel : TreeModelBase
    {
        private readonly IList<ComparisonTree> workspaceData;
        private string actualValue;
        private string compareValue;
        private readonly int workspaceNumber;

        public IList<AxisWorkspace> AxisWorkspaces { get; } = new List<AxisWorkspace>();

        /// <summary>
        /// workspaceData is read right here, so it must already be filled; later changes to it do
        /// not reach the display strings or AxisWorkspaces.
        /// </summary>
        public AxisWorkspaceViewModel(TreeModelBase parent, IList<ComparisonTree> workspaceData, int workspaceNumber) : base(parent)
        {
            this.workspaceData = workspaceData;
            this.workspaceNumber = workspaceNumber;
            ComputeValues();
        }

        public override string DisplayName
        {
            get
            {
                return workspaceNumber.ToString();
            }
        }

        public override string DisplayNameKey
        {
            get
            {
                return "Workspace";
            }
        }

        public override object ActualValue
        {
            get
            {
                return actualValue;
            }
        }

        public override ChangeType ChangeType
        {
            get
            {
                // Returns the shared root change type when all trees agree, Changed as soon as one
                // differs, and Added when there are no trees. For example, roots Deleted and
                // Deleted give Deleted, while Deleted and None give Changed.
                var firstWorkspace = workspaceData.FirstOrDefault();
                if (firstWorkspace == null)
                {
                    return ChangeType.Added;
                }
                var commonChange = firstWorkspace.Root.ChangeType;
                foreach (var workspace in workspaceData)
                {
                    if (commonChange != workspace.Root.ChangeType)
                    {
                        return ChangeType.Changed;
                    }
                }

                return commonChange;
            }
        }

        public override object CompareValue
        {
            get
            {
                return compareValue;
            }
        }

        private void ComputeValues()
        {
            StringBuilder actualValueBuilder = new StringBuilder();
            StringBuilder compareValueBuilder = new StringBuilder();
            foreach (var item in workspaceData)
            {
                // Trees whose root yields no axis node are skipped and add nothing to the strings
                // or to AxisWorkspaces.
                var axisNode = GetNode(item.Root);
                if (axisNode != null)
                {
                    actualValueBuilder.Append(axisNode.GetIdentifier() + "(");
                    compareValueBuilder.Append(axisNode.GetIdentifier() + "(");

                    var axisWorkspace = new AxisWorkspace()
                    {
                       Id = axisNode.GetIdentifier()
                    };
                    AxisWorkspaces.Add(axisWorkspace);

                    // Looks for a child named Negative and, under it, a sub-result named Value;
                    // the cast needs the stored objects to be a boxed double or null.
                    var minPartResult = item.FirstOrDefault(c => c.DisplayName == "Negative")?.SubResults.FirstOrDefault(c => c.DisplayName == "Value");
                    if (minPartResult != null)
                    {
                        axisWorkspace.ActualMin = (double?)minPartResult.ActualObject;
                        axisWorkspace.CompareMin = (double?)minPartResult.CompareObject;
                        actualValueBuilder.Append(string.Format("N{0}", minPartResult.ActualObject));
                        compareValueBuilder.Append(string.Format("N{0}", minPartResult.CompareObject));
                    }
                    var maxPartResult = item.FirstOrDefault(c => c.DisplayName == "Positive")?.SubResults.FirstOrDefault(c => c.DisplayName == "Value");
                    if (maxPartResult != null)
                    {
                        axisWorkspace.ActualMax = (double?)maxPartResult.ActualObject;
                        axisWorkspace.CompareMax = (double?)maxPartResult.CompareObject;
                        // Each axis part ends with "), ", so two axes with limits -10/10 and -5/5
                        // give "X(N-10/P10), Y(N-5/P5)" once the trailing separator is trimmed.
                        actualValueBuilder.Append(string.Format("/P{0}), ", maxPartResult.ActualObject));
                        compareValueBuilder.Append(string.Format("/P{0}), ", maxPartResult.CompareObject));
                    }
                }
            }
            // TrimEnd strips only the trailing commas and spaces, which removes the separator
            // after the last axis.
            actualValue = actualValueBuilder.ToString().TrimEnd(' ', ',');
            compareValue = compareValueBuilder.ToString().TrimEnd(' ', ',');

            // If every tree was deleted, the compare side shows the not-available text instead; an
            // empty list also passes All and takes this path.
            if (workspaceData.All(x => x.Root.ChangeType == ChangeType.Deleted))
            {
                compareValue = Properties.Resources.ValueNotAvailableText;
            }
        }

        public override bool HasChanges
        {
            get
            {
                return workspaceData.Any(w => w.HasChanges);
            }
        }

        public override bool HasChildren()
        {
            return false;
        }

        protected override void ApplyIsActualObjectSelected(bool? value)
        {
            foreach (var item in workspaceData)
            {
                item.IsActualObjectSelected = value;
            }
        }

        protected override bool? GetIsActualObjectSelected()
        {
            // Returns true or false only when every tree holds that same non-null value. It
            // returns null if any tree is null or two trees differ, and false for an empty list.
            var data = workspaceData.FirstOrDefault();
            if (data == null)
                return false;
            var commonSelection = data.IsActualObjectSelected;
            foreach (var item in workspaceData)
            {
                if (item.IsActualObjectSelected == null)
                {
                    return null;
                }

                if (commonSelection != item.IsActualObjectSelected)
                {
                    return null;
                }
            }

            return commonSelection;
        }

        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            yield break;
        }
    }
}
