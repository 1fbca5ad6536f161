using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    ///   Elegant container used for warmup parameter group object.
    /// </summary>
    public class WarmupParameterGroupViewModel : MultiSubtreeViewModel
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the WarmupParameterGroupViewModel class.
        /// </summary>
        /// <param name = "parent">The parent.</param>
        /// <param name = "comparisonTree">The actual tree.</param>
        public WarmupParameterGroupViewModel(TreeModelBase parent, ComparisonTree comparisonTree)
            : base(parent, comparisonTree)
        {
        }

        #endregion

        /// <summary>
        /// Remove or show warmup parameters property nodes from property grid 
        /// </summary>
        /// <param name="comparisonTree">the tree</param>
        /// <returns>List of warmup parameters</returns>
        protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
        {
            // Materialised first because each Remove alters the tree being enumerated.
            List<IComparisonResult> filterdList = FilterList(comparisonTree).ToList();
            foreach (IComparisonResult comparisonResult in filterdList)
            {
                yield return comparisonTree.Remove(comparisonResult, setActualObject: true);
            }
        }

        /// <summary>
        /// Get the list of warmup parameters
        /// </summary>
        /// <param name="comparisonTree">the tree</param>
        /// <returns>list of warmup parameters</returns>
        public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
        {
            foreach (var result in comparisonTree)
            {
                var propertyTreeNode = result.ActualObject as IPropertyDescription;
                string value;
                // Only property descriptions whose "Group" metadata equals "WarmupParameters" are
                // taken; only the actual side is checked.
                if (propertyTreeNode != null && propertyTreeNode.TryGetMetaDataValue("Group", out value) && value == "WarmupParameters")
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        ///   Gets the selection state of the actual object.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the actual object is selected, <c>false</c> if the compare object is selected; otherwise, <c>null</c>.
        /// </value>
        protected override bool? GetIsActualObjectSelected()
        {
            // Same as the base: changed children vote on the selection.
            return base.GetIsActualObjectSelected();
        }

        #region Methods

        public override object ActualObject
        {
            get
            {
                return TreeImages.FlameImage;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Properties.Resources.WarmupParameter;
            }
        }

        public override string DisplayNameKey
        {
            get
            {
                return "WarmupParameter";
            }
        }

        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            foreach (var subTree in SubTrees)
            {
                // The root display name serves as both the label and the resource key.
                yield return
                    new PropertyDescriptionViewModel(this, subTree.Root.DisplayName, subTree.Root.DisplayName, subTree);
            }
        }

        #endregion
    }
}
