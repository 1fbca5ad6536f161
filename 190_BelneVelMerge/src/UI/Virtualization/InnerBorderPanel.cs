using JetBrains.Annotations;
using BelneVel.CoreUtil.Generics;
using Math = System.Math;

namespace BelneVel.Merge.UI.Virtualization
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// Represents a special <see cref="FrameworkElement"/> with contains merge borders which encapsulates all merge columns.
	/// </summary>
	[UsedImplicitly]
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class InnerBorderPanel:FrameworkElement
	{
		private double lastMergeColumnWidth;

		private VirtualizingStackPanel usedItemsPanel;

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="InnerBorderPanel"/>.
		/// </summary>
		public InnerBorderPanel()
		{
			// -1 marks that no width has been drawn yet, so the first layout pass that finds a
			// positive width always triggers a render.
			lastMergeColumnWidth = -1;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="VirtualizingStackPanel"/> which is used to display all merge
		/// nodes.
		/// </summary>
		public VirtualizingStackPanel UsedItemsPanel
		{
			get => usedItemsPanel;
			// Unhooks the old panel before hooking the new one, so a replaced panel no longer
			// keeps this element alive or invalidates it.
			set
			{
				if (usedItemsPanel != null)
					usedItemsPanel.LayoutUpdated -= OnLayoutUpdated;

				usedItemsPanel = value;

				if (usedItemsPanel != null)
					usedItemsPanel.LayoutUpdated += OnLayoutUpdated;

				InvalidateVisual();
			}
		}

		#endregion

		#region Methods

		/// <inheritdoc />
		protected override void OnRender(DrawingContext dc)
		{
			lastMergeColumnWidth = GetCurrentMergeColumnWidth();

			// A width of zero or less means no realized item has a measured merge column yet;
			// nothing is drawn until one has.
			if (lastMergeColumnWidth <= 0)
				return;

			// The merge column is assumed centred; e.g. a width of 600 and a column of 100 put the
			// borders at 250 and 350.
			var startX = (RenderSize.Width - lastMergeColumnWidth) / 2.0;
			var endX = startX + lastMergeColumnWidth;

			var pen = new Pen(Brushes.LightGray, 1);
			dc.DrawLine(pen, new Point(startX, 0), new Point(startX, RenderSize.Height));
			dc.DrawLine(pen, new Point(endX, 0), new Point(endX, RenderSize.Height));
		}

		private void OnLayoutUpdated(object sender, EventArgs e)
		{
			var mergeColumnWidth = GetCurrentMergeColumnWidth();
			// Only redraws when the width really changed, since LayoutUpdated fires after every
			// layout pass of the panel.
			if (Math.Abs(lastMergeColumnWidth - mergeColumnWidth) > 0.00001)
				InvalidateVisual();
		}

		/// <summary>
		/// Returns -1 when there is no panel or no realized item with a positive merge column
		/// width.
		/// </summary>
		private double GetCurrentMergeColumnWidth()
		{
			return usedItemsPanel?.Children
			                     .OfType<VirtualizingMergeTreeViewItem>()
			                     .FirstOrDefault(i => i.MergeColumnWidth > 0)
			                     ?.MergeColumnWidth ?? -1;
		}

		#endregion
	}
}
