using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    /// Elegant container used for RangeGroupe.
    /// </summary>
    /// <seealso cref="BelneVel.Diff.ViewModels.Adapter.MultiSubtreeViewModel" />
    public class AxisWorkspaceGroupViewModel : MultiSubtreeViewModel
    {
        /// <summary>
        /// The workspace range name
        /// </summary>
        private const string WorkspaceRangeName = "Nodes#WorkspaceRanges";

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisWorkspaceGroupViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="comparisonTree">The comparison tree.</param>
        public AxisWorkspaceGroupViewModel(TreeModelBase parent, ComparisonTree comparisonTree)
            : base(parent, comparisonTree)
        {
        }

        /// <summary>
        /// Remove or show Workspace node from property grid 
        /// </summary>
        /// <param name="comparisonTree">the tree</param>
        /// <returns>List of removed workspace trees</returns>
        protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
        {
            // Copied to a list so that removing results does not break the ongoing enumeration.
            List<IComparisonResult> filterdList = FilterList(comparisonTree).ToList();
            foreach (IComparisonResult comparisonResult in filterdList)
            {
                yield return comparisonTree.Remove(comparisonResult, setActualObject: true);
            }
        }

        /// <summary>
        /// Get the list of Workspace root nodes
        /// </summary>
        /// <param name="comparisonTree">the tree</param>
        /// <returns>list of Workspace root nodes</returns>
        public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
        {
            foreach (var result in comparisonTree)
            {
                //Filter out the Nodes
                var propertyTreeNode = result.ActualObject as IPropertiesNode;
                var propertyTreeCompareNode = result.CompareObject as IPropertiesNode;
                // Matches on either side so that a workspace range present only in the actual or
                // only in the compare configuration is still found.
                if (propertyTreeNode != null && propertyTreeNode.Name.Equals(WorkspaceRangeName)
                    || propertyTreeCompareNode != null && propertyTreeCompareNode.Name.Equals(WorkspaceRangeName))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Get the list of Workspace Propertiey Nodes.
        /// This is used for displaying the diff in a context menu
        /// </summary>
        /// <param name="comparisonTree">The comparison tree.</param>
        /// <returns>List of Workspace propertyTreeNodes</returns>
        public static IEnumerable<IComparisonResult> FilterListForContext(ComparisonTree comparisonTree)
        {
            //Get the root IPropertiesNodes
            var rootWorkspaceNodes = FilterList(comparisonTree).ToList();
            // With no workspace range root the context list is empty.
            if (rootWorkspaceNodes.Count == 0)
            {
                yield break;
            }

            //Search for nodes Workspace1 to Workspace8
            for (var i = 1; i <= 8; i++)
            {
                //Every node has all Workspaces.
                foreach (var node in rootWorkspaceNodes.SelectMany(node => node.SubResults.Where(k => k.ObjectPath.Contains(string.Format("Nodes#Workspace{0}", i)))))
                {
                    yield return node;
                }
            }
        }

        #region MAIN PROPERTIES Section

        protected override bool? GetIsActualObjectSelected()
        {
            // Selection comes from the per-workspace children rather than from the stored flag.
            return this.GetChildrenIsActualObjectSelected();
        }

        public override bool HasChanges
        {
            get
            {
                // HasChanges and ChildrenHaveChanges both look only at the direct workspace
                // children.
                return this.Children.Any(c => c.HasChanges);
            }
        }

        public override bool ChildrenHaveChanges
        {
            get
            {
                return this.Children.Any(c => c.HasChanges);
            }
        }

        public override object ActualObject
        {
            get
            {
                return TreeImages.WorkspaceImage;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Properties.Resources.AxisWorkspaces;
            }
        }

        public override string DisplayNameKey
        {
            get
            {
                return "AxisWorkspaces";
            }
        }
        #endregion

        public override bool HasChildren()
        {
            // Reading Children here builds the workspace children, which removes their subtrees
            // from SubTrees.
            return this.Children.Count > 0;
        }

        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            //For every Workspace Item embedd it in a
            //WorkspaceViewmodel.
            for (var workspaceCounter = 1; workspaceCounter <= 8; workspaceCounter++)
            {
                var workspaceSubTrees = new List<ComparisonTree>();
                var workspaceName = string.Format("Workspace{0}", workspaceCounter);

                //Iterate all subtrees and searcth for the root node of this workspace
                foreach (var subTree in this.SubTrees)
                {
                    // Matched by exact display name, so Workspace1 does not take Workspace10.
                    var workspaceNode = subTree.FirstOrDefault(c => c.DisplayName == workspaceName);
                    if (workspaceNode != null)
                    {
                        // The workspace node is cut out of each subtree, and the removed subtree
                        // is collected for this workspace.
                        workspaceSubTrees.Add(subTree.Remove(workspaceNode, true));
                    }
                }

                // A workspace found in no subtree gets no child node.
                if (workspaceSubTrees.Count > 0)
                {
                    yield return new AxisWorkspaceViewModel(this, workspaceSubTrees, workspaceCounter);
                }
            }
        }
    }
}
