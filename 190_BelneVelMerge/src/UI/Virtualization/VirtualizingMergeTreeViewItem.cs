namespace BelneVel.Merge.UI.Virtualization
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Represents a <see cref="TreeViewItem"/> which is supposed to be used inside a
	/// <see cref="VirtualizingMergeTreeView"/>.
	/// </summary>
	internal class VirtualizingMergeTreeViewItem : TreeViewItem
	{
		private Grid mergeGrid;


		#region Constructors

		/// <summary>
		/// Creates a new <see cref="VirtualizingMergeTreeViewItem"/>.
		/// </summary>
		/// <param name="tree"> The tree on which this node is displayed on. </param>
		public VirtualizingMergeTreeViewItem(VirtualizingMergeTreeView tree)
		{
			Tree = tree;
		}

		#endregion

		#region Properties

		/// <summary><see cref="VirtualizingMergeTreeView"/></summary>
		public VirtualizingMergeTreeView Tree { get; }


		/// <summary>
		/// Column index 1 of the template grid is read as the merge column; -1 until the template
		/// has been applied.
		/// </summary>
		internal double MergeColumnWidth => mergeGrid?.ColumnDefinitions[1].ActualWidth ?? -1;

		#endregion

		#region Methods

		/// <inheritdoc />
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template must contain a Grid named "mergeGrid"; if it does not, the cast yields
			// null and MergeColumnWidth stays -1.
			mergeGrid = (Grid) GetTemplateChild("mergeGrid");
		}

		/// <summary>
		/// Creates a new container used to display each node for which a node is supposed to be
		/// displayed. (i.e. the node isn't hidden by source filter). Overrides <see cref="TreeViewItem"/>.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Child containers share the same Tree, so every nested level gets this item type.
			return new VirtualizingMergeTreeViewItem(Tree);
		}

		/// <summary>
		/// Returns whether or not to wrap the specified item in this control with a new item container.
		/// Overrides <see cref="TreeViewItem"/>.
		/// </summary>
		/// <param name="item"> The node to check. </param>
		/// <returns> True; if the node is wrapped in a new container; otherwise false. </returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// Only items that are already of this type are used as their own container; data items
			// are always wrapped.
			return item is VirtualizingMergeTreeViewItem;
		}

		#endregion
	}
}
