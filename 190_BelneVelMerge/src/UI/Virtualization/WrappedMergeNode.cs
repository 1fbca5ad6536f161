using BelneVel.CoreUtil.Generics;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Merge.UI.Virtualization
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using JetBrains.Annotations;

	/// <summary>
	/// Represents a node in a <see cref="WrappedMergeNodeCollection"/>.
	/// </summary>
	internal class WrappedMergeNode:NotifyPropertyChanged, IDisposable
	{
		private WrappedMergeNodeCollection children;

		private bool disposed;

		/// <summary>
		/// Initializes the <see cref="HeaderNode"/> singleton instance.
		/// </summary>
		static WrappedMergeNode()
		{
			// One shared header instance is placed at index 0 of every root collection; it has no
			// Node and no ParentCollection.
			HeaderNode = new WrappedMergeNode();
		}


		/// <summary>
		/// Creates a new child <see cref="WrappedMergeNode"/>.
		/// </summary>
		/// <param name="parentCollection"> The parent of this node. </param>
		/// <param name="node"> The <see cref="IMergeNode"/> to wrap. </param>
		/// <param name="visibleIndex"> <see cref="VisibleIndex"/> </param>
		public WrappedMergeNode(WrappedMergeNodeCollection parentCollection, IMergeNode node, int visibleIndex)
		{
			IsHeaderNode     = false;
			ParentCollection = parentCollection;
			Node             = node;
			Previous         = null;
			Next             = null;
			VisibleIndex     = visibleIndex;
			// This subscription keeps the wrapper reachable from the node, so Dispose must run to
			// unhook it.
			Node.PropertyChanged += OnNodePropertyChanged;
			// Called last so Node and ParentCollection are set before any child collection is
			// built.
			RefreshChilds();
		}

		/// <summary>
		/// Creates a new <see cref="HeaderNode"/>.
		/// </summary>
		private WrappedMergeNode()
		{
			// The header node leaves Node, ParentCollection and Children null; callers check
			// IsHeaderNode before touching them.
			IsHeaderNode = true;
		}


		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		#region Properties

		/// <summary>
		/// Gets or sets a singleton <see cref="WrappedMergeNode"/> instance which represents a header
		/// node for all <see cref="WrappedMergeNode"/> <see cref="Children"/>.
		/// </summary>
		[PublicAPI]
		public static WrappedMergeNode HeaderNode { get; }


		/// <summary>
		/// Gets a value indicating whether this <see cref="WrappedMergeNode"/> represents the
		/// <see cref="HeaderNode"/>.
		/// </summary>
		[PublicAPI]
		public bool IsHeaderNode { get; }


		/// <summary>
		/// Gets the <see cref="WrappedMergeNodeCollection"/> which represents all children of this
		/// <see cref="WrappedMergeNode"/>.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public WrappedMergeNodeCollection ParentCollection { get; }


		/// <summary>
		/// Gets the <see cref="IMergeNode"/> which is wrapped by this <see cref="WrappedMergeNode"/>.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public IMergeNode Node { get; }


		/// <summary>
		/// Gets or sets the previous <see cref="WrappedMergeNode"/> before this one. If this instance
		/// was created first; this will be null.
		/// </summary>
		[PublicAPI]
		public WrappedMergeNode Previous { get; set; }


		/// <summary>
		/// Gets or sets the next <see cref="WrappedMergeNode"/>. If this one is the last node; this
		/// will be null.
		/// </summary>
		[PublicAPI]
		public WrappedMergeNode Next { get; set; }


		/// <summary>
		/// Gets or sets the index of this <see cref="WrappedMergeNode"/> relative to all other nodes
		/// which are supposed to be displayed.
		/// </summary>
		[PublicAPI]
		public int VisibleIndex { get; set; }


		/// <summary>
		/// Gets all children of this <see cref="WrappedMergeNode"/>.
		/// </summary>
		[PublicAPI]
		public IList<WrappedMergeNode> Children => children;

		#endregion

		#region Methods

		/// <inheritdoc />
		public override string ToString()
		{
			return $"{nameof(Node)}: {Node}, {nameof(VisibleIndex)}: {VisibleIndex}";
		}

		/// <summary>
		/// See the <see cref="IDisposable"/> pattern for  documentation on this method.
		/// </summary>
		/// <param name="disposing"> True; if this function is called by normal usage of
		/// <see cref="IDisposable.Dispose"/>; False; if this function is called by
		/// finalizer <see cref="object.Finalize"/>. </param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls do nothing more once disposed.
			if (disposed == false)
			{
				if (disposing)
				{
					if (Node != null)
						Node.PropertyChanged -= OnNodePropertyChanged;
					children?.Dispose();
				}
			}

			disposed = true;
		}


		/// <summary>
		/// Refreshes the <see cref="Children"/> of this wrapped node.
		/// </summary>
		private void RefreshChilds()
		{
			// A node with HasChildren false is treated as having no children even if Children is
			// not null.
			var nodeChildren = Node.HasChildren ? Node.Children : null;
			if (children == null && nodeChildren == null)
				return;

			// The same child list keeps the existing wrapper collection, so no rebuild or change
			// notification happens.
			if (children != null && nodeChildren != null && Equals(children.OriginalNodes, nodeChildren))
				return;

			// Refresh children
			children?.Dispose();
			// The old collection is disposed first so its wrapped nodes unhook from their
			// IMergeNodes before new wrappers hook up.
			children =  nodeChildren == null ? null : new WrappedMergeNodeCollection(this, (IList) nodeChildren);
			FirePropertyChanged(() => Children);
		}


		private void OnNodePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Visibility changes move this wrapper into or out of the parent's observable list;
			// HasChildren changes rebuild the child wrappers.
			if (e.PropertyName == nameof(IMergeNode.IsVisible))
				ParentCollection.UpdateNodeVisibility(this);
			else if (e.PropertyName == nameof(IMergeNode.HasChildren))
				RefreshChilds();

			// Every property change is forwarded, including the two handled above, so listeners
			// higher up see all node changes.
			ParentCollection?.FireNodeChanged(this, e.PropertyName);
		}

		#endregion
	}
}
