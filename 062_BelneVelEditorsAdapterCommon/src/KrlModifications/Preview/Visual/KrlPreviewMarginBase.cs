namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview.Visual
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using ICSharpCode.AvalonEdit.Editing;
	using ICSharpCode.AvalonEdit.Rendering;

	/// <summary>
	/// A left margin of the preview editor that draws something beside each visual line of the preview
	/// items; it finds the text view through the text area it is placed in and redraws when the lines change.
	/// </summary>
	internal abstract class KrlPreviewMarginBase : Control
	{
		private TextView textView;

		protected KrlPreviewMarginBase(KrlPreviewItemCollection previewItems)
		{
			this.PreviewItems = previewItems;
		}

		protected KrlPreviewItemCollection PreviewItems { get; private set; }

		protected override void OnRender(DrawingContext drawingContext)
		{
			TextView view = this.FindTextView();
			if (view == null || !view.VisualLinesValid)
			{
				return;
			}

			foreach (VisualLine line in view.VisualLines)
			{
				KrlPreviewItemVisualInfo info = this.PreviewItems.GetVisualInfo(line);
				if (info != null)
				{
					this.RenderLine(drawingContext, info, line.VisualTop - view.VerticalOffset, line.Height);
				}
			}
		}

		protected abstract void RenderLine(DrawingContext drawingContext, KrlPreviewItemVisualInfo info, double top, double height);

		private TextView FindTextView()
		{
			if (this.textView != null)
			{
				return this.textView;
			}

			for (DependencyObject current = this; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
			{
				var textArea = current as TextArea;
				if (textArea != null)
				{
					this.textView = textArea.TextView;
					this.textView.VisualLinesChanged += (sender, e) => this.InvalidateVisual();
					this.textView.ScrollOffsetChanged += (sender, e) => this.InvalidateVisual();
					return this.textView;
				}
			}

			return null;
		}
	}
}
