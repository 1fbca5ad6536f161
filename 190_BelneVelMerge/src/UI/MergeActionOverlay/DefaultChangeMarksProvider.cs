/*
 * Computes change-mark positions for a non-virtualized merge tree. It asks a
 * DefaultMergeNodeContainer built over the items control for its visible child containers and
 * keeps those whose node has a MergeAction other than None. Each mark's Y comes from the
 * container's position relative to the items control, scaled onto the viewport height when the
 * content scrolls. The container's change callback is raised as ChangeMarksChanged, so listeners
 * can call GetChangeMarks again when it fires.
 */
namespace BelneVel.Merge.UI.MergeActionOverlay
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	internal class DefaultChangeMarksProvider : IChangeMarksProvider, IDisposable
	{
		#region Fields

		private readonly ItemsControl itemsControl;
		private readonly ScrollViewer scrollViewer;
		private readonly DefaultMergeNodeContainer rootContainer;

		private bool disposed;

		#endregion

		#region Constructors

		public DefaultChangeMarksProvider(ItemsControl itemsControl, ScrollViewer scrollViewer)
		{
			this.itemsControl = itemsControl;
			this.scrollViewer = scrollViewer;
			rootContainer     = new DefaultMergeNodeContainer(itemsControl, OnContainerChanged);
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

			// When the viewport is at least as tall as the content there is no scrolling, so each
			// position is used unscaled and only shifted down by 8.
			if (scrollViewer.ActualHeight >= scrollViewer.ExtentHeight)
			{
				var nodesWithChanges = rootContainer.GetVisibleChildContainers()
				                                    .Where(c => c.MergeNode.MergeAction != MergeAction.None);

				foreach (var nodeContainerPair in nodesWithChanges)
				{
					var point = nodeContainerPair.Container.TransformToAncestor(itemsControl).Transform(new Point());
					changeMarks.Add(new MergeNodeChangeMark(nodeContainerPair.MergeNode, nodeContainerPair.Container, point.Y + 8));
				}
			}
			else
			{
				// With scrolling, the whole extent is squeezed into the viewport height minus 34
				// and shifted by 17. For example, ActualHeight 434 and ExtentHeight 800 give a
				// scale of 0.5, so a container at Y 100 with VerticalOffset 200 lands at
				// (100+200+8)*0.5+17 = 171.
				var scale = (scrollViewer.ActualHeight - 34) / scrollViewer.ExtentHeight;

				var nodesWithChanges = rootContainer.GetVisibleChildContainers()
				                                    .Where(c => c.MergeNode.MergeAction != MergeAction.None);

				foreach (var nodeContainerPair in nodesWithChanges)
				{
					var point = nodeContainerPair.Container.TransformToAncestor(itemsControl).Transform(new Point());
					var y     = (point.Y + scrollViewer.VerticalOffset + 8) * scale + 17;

					changeMarks.Add(new MergeNodeChangeMark(nodeContainerPair.MergeNode, nodeContainerPair.Container, y));
				}
			}

			return changeMarks;
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// The root container is released only on an explicit Dispose, and only on the first call.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed == false)
			{
				if (disposing)
				{
					rootContainer.Dispose();
				}
			}

			disposed = true;
		}


		private void OnContainerChanged()
		{
			ChangeMarksChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
