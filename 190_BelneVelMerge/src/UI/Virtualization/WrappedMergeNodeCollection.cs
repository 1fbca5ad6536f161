namespace BelneVel.Merge.UI.Virtualization
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using CoreUtil.Windows;
	using JetBrains.Annotations;

	/// <summary>
	/// Represents a collection of <see cref="WrappedMergeNode"/>s. In contrary to the original
	/// <see cref="INodeCollection"/> this class can also be bounded to a <see cref="ItemsControl"/>.
	/// </summary>
	internal class WrappedMergeNodeCollection : ObservableCollection<WrappedMergeNode>, IDisposable
	{
		/// <summary>
		/// Represents the source.
		/// </summary>
		private readonly List<WrappedMergeNode> nodes;

		/// <summary>
		/// Invariant: nodes holds a wrapper for every original node in source order, linked via
		/// Previous and Next; the observable list holds only visible ones at their VisibleIndex,
		/// hidden ones have -1.
		/// </summary>
		private bool disposed;

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="WrappedMergeNodeCollection"/>.
		/// </summary>
		/// <param name="parent"> <see cref="Parent"/> </param>
		/// <param name="originalNodes"> <see cref="OriginalNodes"/> </param>
		public WrappedMergeNodeCollection(WrappedMergeNode parent, [NotNull] IList originalNodes)
		{
			// Parent may be null, which makes this the root collection that also holds the header
			// node.
			if (originalNodes == null)
				throw new ArgumentNullException(nameof(originalNodes));

			Parent        = parent;
			OriginalNodes = originalNodes;

			nodes = new List<WrappedMergeNode>();
			// Rebuild runs before subscribing, so the initial fill raises no source-change
			// handling.
			Rebuild();

			if (originalNodes is INotifyCollectionChanged nodesNotifier)
				nodesNotifier.CollectionChanged += OnOriginalNodesCollectionChanged;
		}

		#endregion

		#region Event and delegates

		/// <summary>
		/// Notifies listeners that the children of a <see cref="WrappedMergeNode"/> have changed.
		/// </summary>
		public event EventHandler<NodeChangedEventArgs> NodeChanged;

		#endregion

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this collection has no <see cref="Parent"/>.
		/// </summary>
		public bool IsRoot => Parent == null;


		/// <summary>
		/// Gets the <see cref="WrappedMergeNode"/> which is the parent of this collection.
		/// </summary>
		[CanBeNull]
		public WrappedMergeNode Parent { get; }


		/// <summary>
		/// Gets the wrapped <see cref="IList"/> of <see cref="IMergeNode"/>.
		/// </summary>
		public IList OriginalNodes { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Updates visibility status of a node.
		/// </summary>
		/// <param name="wrappedNode"> The <see cref="WrappedMergeNode"/> to update. </param>
		public void UpdateNodeVisibility(WrappedMergeNode wrappedNode)
		{
			// Only acts on a real change of state; a node already hidden or already shown is left
			// alone.
			if (wrappedNode.Node.IsVisible == false && wrappedNode.VisibleIndex != -1)
				MakeNodeHidden(wrappedNode);
			else if (wrappedNode.Node.IsVisible && wrappedNode.VisibleIndex == -1)
				MakeNodeVisible(wrappedNode);
		}


		internal void FireNodeChanged(WrappedMergeNode wrappedMergeNode, string propertyName)
		{
			OnNodeChanged(new NodeChangedEventArgs(wrappedMergeNode.Node, propertyName));
			// Bubbles the change through each ancestor collection up to the root, keeping the
			// original node as the subject.
			Parent?.ParentCollection?.FireNodeChanged(wrappedMergeNode, propertyName);
		}

		/// <summary>
		/// See the <see cref="IDisposable"/> pattern for  documentation on this method.
		/// </summary>
		/// <param name="disposing"> True; if this function is called by normal usage of
		/// <see cref="IDisposable.Dispose"/>; False; if this function is called by
		/// finalizer <see cref="object.Finalize"/>. </param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed == false)
			{
				if (disposing)
				{
					if (OriginalNodes is INotifyCollectionChanged nodesNotifier)
						nodesNotifier.CollectionChanged -= OnOriginalNodesCollectionChanged;

					ClearWrappedNodes();
				}
			}

			disposed = true;
		}


		/// <summary>
		/// Notifies listeners that the children of a <see cref="WrappedMergeNode"/> have changed.
		/// </summary>
		/// <param name="e"> <see cref="EventArgs"/> . </param>
		protected virtual void OnNodeChanged(NodeChangedEventArgs e)
		{
			NodeChanged?.Invoke(this, e);
		}

		#region Helper methods

		/// <summary>
		/// Returns all <see cref="WrappedMergeNode.Next"/> nodes *after* the specified one.
		/// </summary>
		/// <param name="node"> The <see cref="WrappedMergeNode"/> to start the enumeration at. </param>
		/// <returns> A list of all following nodes. </returns>
		private static IEnumerable<WrappedMergeNode> GetNextNodes(WrappedMergeNode node)
		{
			var next = node.Next;
			while (next != null)
			{
				yield return next;
				next = next.Next;
			}
		}

		/// <summary>
		/// Returns all <see cref="WrappedMergeNode.Previous"/> nodes *before* the specified one.
		/// </summary>
		/// <param name="node"> The <see cref="WrappedMergeNode"/> to start the enumeration at. </param>
		/// <returns> A list of all previous nodes. </returns>
		private static IEnumerable<WrappedMergeNode> GetPreviousNodes(WrappedMergeNode node)
		{
			var previous = node.Previous;
			while (previous != null)
			{
				yield return previous;
				previous = previous.Previous;
			}
		}


		/// <summary>
		/// Iterates over all <see cref="WrappedMergeNode.Next"/> nodes (in this
		/// <see cref="WrappedMergeNodeCollection"/>) of the specified <see cref="WrappedMergeNode"/>
		/// and increases its <see cref="WrappedMergeNode.VisibleIndex"/> by one.
		/// </summary>
		/// <param name="wrappedNode"> The <see cref="WrappedMergeNode"/> to start updating at. </param>
		private static void IncreaseVisibleIndexAfterNode(WrappedMergeNode wrappedNode)
		{
			// Hidden nodes keep -1, so only visible successors shift; e.g. visible indices 3, -1,
			// 4 become 4, -1, 5.
			var nodesToUpdate = GetNextNodes(wrappedNode).Where(n => n.VisibleIndex != -1);
			foreach (var node in nodesToUpdate)
				++node.VisibleIndex;
		}

		/// <summary>
		/// Iterates over all <see cref="WrappedMergeNode.Next"/> nodes (in this
		/// <see cref="WrappedMergeNodeCollection"/>) of the specified <see cref="WrappedMergeNode"/>
		/// and decreases its <see cref="WrappedMergeNode.VisibleIndex"/> by one.
		/// </summary>
		/// <param name="wrappedNode"> The <see cref="WrappedMergeNode"/> to start updating at. </param>
		private static void DecreaseVisibleIndexAfterNode(WrappedMergeNode wrappedNode)
		{
			var nodesToUpdate = GetNextNodes(wrappedNode).Where(n => n.VisibleIndex != -1);
			foreach (var node in nodesToUpdate)
				--node.VisibleIndex;
		}


		/// <summary>
		/// Gets the insert index for inserting a <see cref="WrappedMergeNode"/> into the
		/// <see cref="WrappedMergeNodeCollection"/> (considering only visible nodes).
		/// </summary>
		/// <param name="wrappedNode"> The <see cref="WrappedMergeNode"/> to get the visible insert
		/// index for. </param>
		/// <returns> A new visible insert index. </returns>
		private int GetVisibleInsertIndex(WrappedMergeNode wrappedNode)
		{
			// The first visible successor gives up its slot and is shifted by the caller
			// afterwards.
			var nextNode = GetNextNodes(wrappedNode).FirstOrDefault(n => n.Node.IsVisible);
			if (nextNode != null)
				return nextNode.VisibleIndex;

			// With no visible successor the node goes just after the nearest visible predecessor.
			var previousNode = GetPreviousNodes(wrappedNode).FirstOrDefault(n => n.Node.IsVisible);
			if (previousNode != null)
				return previousNode.VisibleIndex + 1;

			// If both queries were empty
			return IsRoot ? 1 : 0;
		}


		/// <summary>
		/// Sets up the initial source and the observable values.
		/// </summary>
		private void Rebuild()
		{
			ClearWrappedNodes();
			Clear();

			// Starts at -1 so the first visible node gets 0, or 1 in the root after the header
			// takes 0.
			var visibleIndex = -1;

			if (IsRoot)
			{
				// The header is only in the observable list, never in nodes, so it has no links
				// and is never disposed here.
				Add(WrappedMergeNode.HeaderNode);
				++visibleIndex;
			}

			WrappedMergeNode previousNode = null;

			nodes.Clear();

			foreach (IMergeNode node in OriginalNodes)
			{
				WrappedMergeNode wrappedNode;
				if (node.IsVisible)
					wrappedNode = new WrappedMergeNode(this, node, ++visibleIndex);
				else
					wrappedNode = new WrappedMergeNode(this, node, -1);

				nodes.Add(wrappedNode);

				if (node.IsVisible)
					Add(wrappedNode);

				wrappedNode.Previous = previousNode;
				if (previousNode != null)
					previousNode.Next = wrappedNode;

				previousNode = wrappedNode;
			}
		}

		private void ClearWrappedNodes()
		{
			foreach (var node in nodes)
				node.Dispose();

			nodes.Clear();
		}

		#endregion

		#region Event propagation

		/// <summary>
		/// Makes the specified <see cref="WrappedMergeNode"/> hidden and updates the
		/// <see cref="WrappedMergeNodeCollection"/> appropriately.
		/// </summary>
		/// <param name="wrappedNode"> The <see cref="WrappedMergeNode"/> which should be hidden
		/// now. </param>
		private void MakeNodeHidden(WrappedMergeNode wrappedNode)
		{
			// VisibleIndex must equal the node's position in the observable list for this removal
			// to hit the right item.
			RemoveAt(wrappedNode.VisibleIndex);

			wrappedNode.VisibleIndex = -1;
			// Runs after the index is set to -1, walking only successors, which all move up by
			// one.
			DecreaseVisibleIndexAfterNode(wrappedNode);
		}

		/// <summary>
		/// Makes the specified <see cref="WrappedMergeNode"/> visible and updates the
		/// <see cref="WrappedMergeNodeCollection"/> appropriately.
		/// </summary>
		/// <param name="wrappedNode"> The <see cref="WrappedMergeNode"/> which should be visible
		/// now. </param>
		private void MakeNodeVisible(WrappedMergeNode wrappedNode)
		{
			var insertIndex = GetVisibleInsertIndex(wrappedNode);

			// The index is assigned after inserting; the increase then skips this node because it
			// walks only Next nodes.
			Insert(insertIndex, wrappedNode);

			wrappedNode.VisibleIndex = insertIndex;
			IncreaseVisibleIndexAfterNode(wrappedNode);
		}

		#endregion

		private void OnOriginalNodesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Only single-item changes are handled, because the linked list and visible
					// indices are updated one node at a time.
					if (e.NewItems.Count > 1)
						throw new NotSupportedException("Bulk adding items is not supported!");

					AddNewNode((IMergeNode) e.NewItems[0], e.NewStartingIndex);
					break;

				case NotifyCollectionChangedAction.Remove:
					if (e.OldItems.Count > 1)
						throw new NotSupportedException("Bulk removing items is not supported!");

					RemoveNode(e.OldStartingIndex);
					break;

				case NotifyCollectionChangedAction.Replace:
					if (e.OldItems.Count > 1 || e.NewItems.Count > 1)
						throw new NotSupportedException("Bulk replacing items is not supported!");

					// A replace removes and re-inserts at the same position, so the new wrapper
					// takes the old one's links.
					RemoveNode(e.NewStartingIndex);
					AddNewNode((IMergeNode) e.NewItems[0], e.NewStartingIndex);
					break;

				case NotifyCollectionChangedAction.Move:
					if (e.OldItems.Count > 1 || e.NewItems.Count > 1)
						throw new NotSupportedException("Bulk moving items is not supported!");

					RemoveNode(e.OldStartingIndex);
					AddNewNode((IMergeNode) e.NewItems[0], e.NewStartingIndex);
					break;

				case NotifyCollectionChangedAction.Reset:
					// Reset disposes every wrapper and rebuilds both lists from the source.
					Rebuild();
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		private void AddNewNode(IMergeNode node, int index)
		{
			var wrappedNode = new WrappedMergeNode(this, node, -1);
			// The index is the source index, which matches nodes because nodes mirrors the source
			// one to one.
			nodes.Insert(index, wrappedNode);

			if (index > 0)
			{
				wrappedNode.Previous = nodes[index - 1];
				wrappedNode.Previous.Next = wrappedNode;
			}

			if (index < nodes.Count - 1)
			{
				wrappedNode.Next = nodes[index + 1];
				wrappedNode.Next.Previous = wrappedNode;
			}

			// The wrapper starts at -1 so UpdateNodeVisibility sees a change and inserts it when
			// visible.
			if (wrappedNode.Node.IsVisible)
				UpdateNodeVisibility(wrappedNode);
		}


		private void RemoveNode(int index)
		{
			var wrappedNode = nodes[index];
			// Hiding first keeps the visible indices of the successors right while the links still
			// exist.
			if (wrappedNode.VisibleIndex != -1)
				MakeNodeHidden(wrappedNode);

			if (wrappedNode.Previous != null)
				wrappedNode.Previous.Next = wrappedNode.Next;

			if (wrappedNode.Next != null)
				wrappedNode.Next.Previous = wrappedNode.Previous;

			nodes.RemoveAt(index);
			// Disposing unhooks the wrapper from its IMergeNode.
			wrappedNode.Dispose();
		}

		#endregion
	}
}
