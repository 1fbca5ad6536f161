/*
 * Ties a merge node to the tree view item showing it and to a fixed Y. MergeAction and
 * SourceSelected are read live from the node, while Y keeps its construction value.
 */
namespace BelneVel.Merge.UI.MergeActionOverlay
{
	using System.Windows.Controls;

	internal class MergeNodeChangeMark : IMergeNodeChangeMark
	{
		#region Fields

		private readonly IMergeNode node;
		private readonly TreeViewItem treeViewItem;

		#endregion

		#region Constructors

		public MergeNodeChangeMark(IMergeNode node, TreeViewItem treeViewItem, double y)
		{
			this.node     = node;
			this.treeViewItem = treeViewItem;

			Y = y;
		}

		#endregion

		/// <inheritdoc cref="IMergeNode.MergeAction" />
		public MergeAction MergeAction => node.MergeAction;


		/// <inheritdoc cref="IMergeNode.SourceSelected" />
		public bool? SourceSelected => node.SourceSelected;

		/// <inheritdoc cref="IMergeNodeChangeMark.BringIntoView" />
		public void BringIntoView()
		{
			// The item is null for nodes without a realized container, and then nothing happens.
			if (treeViewItem != null)
			{
				treeViewItem.BringIntoView();
				treeViewItem.Focus();
			}
		}


		public double Y { get; }
	}
}
