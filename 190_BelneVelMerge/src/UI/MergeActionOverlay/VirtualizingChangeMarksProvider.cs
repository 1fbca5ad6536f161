/*
 * Computes change-mark positions for a virtualizing merge tree, where only some items have
 * realized containers. Each call to GetChangeMarks walks the visual tree to map nodes to their
 * realized containers. It then flattens the items in display order, numbering them and descending
 * into expanded nodes. Nodes without a container get a position estimated from the average height
 * of collapsed realized containers. All positions are scaled onto the viewport when it scrolls.
 * ChangeMarksChanged is raised on generator item changes, on finished container generation, and on
 * MergeAction or SourceSelected changes reported by the bound WrappedMergeNodeCollection.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Generics;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge.UI.Virtualization;

namespace BelneVel.Merge.UI.MergeActionOverlay
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Media;
	using Virtualization;

	/// <summary>
	/// Provides information for <see cref="MergeNodeChangesOverlay"/>s (e.g. required
	/// positions).
	/// </summary>
	[UsedImplicitly]
	internal class VirtualizingChangeMarksProvider : IChangeMarksProvider, IDisposable
	{
		#region Fields

		private readonly ItemsControl                                             itemsControl;
		private readonly ScrollViewer                                             scrollViewer;
		private readonly ItemContainerGenerator                                   containerGenerator;
		/// <summary>
		/// Rebuilt on every GetChangeMarks call from the visual tree. Each realized container's
		/// DataContext must be a WrappedMergeNode, and Dictionary.Add throws if two containers
		/// share one.
		/// </summary>
		[NotNull] private readonly Dictionary<WrappedMergeNode, VirtualizingMergeTreeViewItem> currentContainers;
		[NotNull] private readonly List<NodeContainerPair>                        visibleNodes;
		/// <summary>
		/// Stays null when ItemsSource is not a WrappedMergeNodeCollection, and then no node events
		/// are received.
		/// </summary>
		private                    WrappedMergeNodeCollection                     nodesCollection;

		private bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="VirtualizingChangeMarksProvider"/>.
		/// </summary>
		/// <param name="itemsControl"> The <see cref="ItemsControl"/> which is used to display all
		/// merge nodes. </param>
		/// <param name="scrollViewer"> The <see cref="ScrollViewer"/> which is used for scrolling
		/// the content of the merge dialog. </param>
		public VirtualizingChangeMarksProvider(ItemsControl itemsControl, ScrollViewer scrollViewer)
		{
			this.itemsControl = itemsControl;
			this.scrollViewer = scrollViewer;

			currentContainers = new Dictionary<WrappedMergeNode, VirtualizingMergeTreeViewItem>();
			visibleNodes      = new List<NodeContainerPair>();

			nodesCollection =  itemsControl.ItemsSource as WrappedMergeNodeCollection;
			if (nodesCollection != null)
				nodesCollection.NodeChanged += OnNodeChanged;

			itemsControl.SourceUpdated += OnSourceUpdated;

			containerGenerator                    =  itemsControl.ItemContainerGenerator;
			containerGenerator.ItemsChanged       += OnItemsChanged;
			containerGenerator.StatusChanged      += OnContainerStatusChanged;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when one or more <see cref="IMergeNodeChangeMark"/>s changed (e.g. the collection
		/// changed or the MergeActions of nodes changed).
		/// </summary>
		public event EventHandler ChangeMarksChanged;

		#endregion

		#region Methods

		/// <summary>
		/// Gets all currently available <see cref="IMergeNodeChangeMark"/>s.
		/// </summary>
		/// <returns> The <see cref="IMergeNodeChangeMark"/>s. </returns>
		public IList<IMergeNodeChangeMark> GetChangeMarks()
		{
			var changeMarks = new List<IMergeNodeChangeMark>();

			// Containers must be collected before FillVisibleNodes looks them up, and visibleNodes
			// must be filled before GetAverageHeight reads it.
			currentContainers.Clear();
			FillCurrentContainersList(itemsControl);
			visibleNodes.Clear();
			// Running position in the flattened display order, counting the header node and the
			// children of expanded nodes. Estimated positions depend on it.
			var nextIndex = 0;

			FillVisibleNodes(containerGenerator.Items.Cast<WrappedMergeNode>(), ref nextIndex);

			var averageHeight = GetAverageHeight();

			var hasScrollBar = scrollViewer.ActualHeight < scrollViewer.ExtentHeight;
			// Same scaling as the non-virtualizing provider: the extent is mapped onto the
			// viewport height minus 34.
			var scale        = hasScrollBar ? (scrollViewer.ActualHeight - 34) / scrollViewer.ExtentHeight : 1;

			// IsHeaderNode is tested first because the header singleton has no wrapped Node to
			// read a MergeAction from.
			foreach (var nodeContainerPair in visibleNodes.Where(p =>
				!p.WrappedMergeNode.IsHeaderNode && p.WrappedMergeNode.Node.MergeAction != MergeAction.None))
			{
				double y;

				if (nodeContainerPair.Container == null)
				{
					// Estimates the position of an unrealized node from its index. For example,
					// averageHeight 20, Index 30 and VerticalOffset 100 give 500. With scale 0.5
					// this later becomes (500+100+8)*0.5+17 = 321.
					y = averageHeight * nodeContainerPair.Index - scrollViewer.VerticalOffset;
				}
				else
				{
					var point = nodeContainerPair.Container.TransformToAncestor(itemsControl)
					                             .Transform(new Point());
					y = point.Y;
				}

				if (hasScrollBar)
				{
					// Adding VerticalOffset back turns the position into an offset within the
					// whole extent before scaling.
					var scaledY = (y + scrollViewer.VerticalOffset + 8) * scale + 17;
					changeMarks.Add(new MergeNodeChangeMark(nodeContainerPair.WrappedMergeNode.Node,
					                                        nodeContainerPair.Container, scaledY));
				}
				else
				{
					changeMarks.Add(new MergeNodeChangeMark(nodeContainerPair.WrappedMergeNode.Node,
					                                        nodeContainerPair.Container, y + 8));
				}
			}

			return changeMarks;
		}


		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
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
					itemsControl.SourceUpdated -= OnSourceUpdated;
					containerGenerator.ItemsChanged      -= OnItemsChanged;
					containerGenerator.StatusChanged     -= OnContainerStatusChanged;
				}
			}

			disposed = true;
		}


		/// <summary>
		/// Notifies listeners that the <see cref="ChangeMarksChanged"/> event was fired.
		/// </summary>
		protected virtual void OnChangeMarksChanged()
		{
			ChangeMarksChanged?.Invoke(this, EventArgs.Empty);
		}


		private void OnNodeChanged(object sender, NodeChangedEventArgs e)
		{
			// Only a change of SourceSelected or MergeAction triggers a refresh from node events;
			// structural changes arrive through the generator.
			if (e.PropertyName == nameof(IMergeNode.SourceSelected) ||
			    e.PropertyName == nameof(IMergeNode.MergeAction))
				OnChangeMarksChanged();
		}


		private void OnSourceUpdated(object sender, DataTransferEventArgs e)
		{
			// Moves the NodeChanged subscription from the old collection to the new ItemsSource,
			// so only the current source reports node changes.
			if (e.Property == ItemsControl.ItemsSourceProperty)
			{
				if (nodesCollection != null)
					nodesCollection.NodeChanged -= OnNodeChanged;

				nodesCollection = itemsControl.ItemsSource as WrappedMergeNodeCollection;
				if (nodesCollection != null)
					nodesCollection.NodeChanged += OnNodeChanged;
			}
		}


		private double GetAverageHeight()
		{
			var totalHeight      = 0.0;
			var totalValidHeight = 0;

			foreach (var pair in visibleNodes)
			{
				// Only collapsed containers are counted, because an expanded TreeViewItem's
				// ActualHeight also covers its child items.
				if (pair.Container != null && pair.Container.IsExpanded == false)
				{
					++totalValidHeight;
					totalHeight += pair.Container.ActualHeight;
				}
			}

			// With no measurable container the height falls back to 1, so estimates become Index
			// minus VerticalOffset.
			if (totalValidHeight == 0)
				return 1.0;

			return totalHeight / totalValidHeight;
		}


		private void FillVisibleNodes([CanBeNull] IEnumerable<WrappedMergeNode> nodes, ref int nextIndex)
		{
			if (nodes == null)
				return;

			foreach (var node in nodes)
			{
				VirtualizingMergeTreeViewItem container;
				if (currentContainers.TryGetValue(node, out container))
					visibleNodes.Add(new NodeContainerPair(nextIndex++, node, container));
				else
					visibleNodes.Add(new NodeContainerPair(nextIndex++, node, null));

				// The recursion follows what is displayed, entering only expanded non-header
				// nodes. A null Children collection returns at once.
				if (node.IsHeaderNode == false && node.Node.HasChildren && node.Node.IsExpanded)
					FillVisibleNodes(node.Children, ref nextIndex);
			}
		}


		private void FillCurrentContainersList(DependencyObject parent)
		{
			var childCount = VisualTreeHelper.GetChildrenCount(parent);
			for (var i = 0; i < childCount; ++i)
			{
				var child = VisualTreeHelper.GetChild(parent, i);

				var mergeTreeViewItem = child as VirtualizingMergeTreeViewItem;
				// The recursion also continues inside matched containers, so that nested realized
				// items are found too.
				if (mergeTreeViewItem != null)
					currentContainers.Add((WrappedMergeNode) mergeTreeViewItem.DataContext, mergeTreeViewItem);

				FillCurrentContainersList(child);
			}
		}


		private void OnContainerStatusChanged(object sender, EventArgs e)
		{
			// Marks are refreshed only once generation has finished, not on intermediate generator
			// statuses.
			if (containerGenerator.Status == GeneratorStatus.ContainersGenerated)
				OnChangeMarksChanged();
		}

		private void OnItemsChanged(object sender, ItemsChangedEventArgs e)
		{
			OnChangeMarksChanged();
		}

		#endregion

		/// <summary>
		/// Index is the node's place in the flattened display order. Container is null when the
		/// node has no realized item.
		/// </summary>
		private class NodeContainerPair
		{
			public NodeContainerPair(int index, WrappedMergeNode node, VirtualizingMergeTreeViewItem container)
			{
				WrappedMergeNode = node;
				Container        = container;
				Index            = index;
			}


			public int Index { get; }


			public WrappedMergeNode WrappedMergeNode { get; }


			public VirtualizingMergeTreeViewItem Container { get; }
		}
	}
}
