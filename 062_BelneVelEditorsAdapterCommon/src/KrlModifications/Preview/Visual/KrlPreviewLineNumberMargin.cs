/*
 * Draws the file line number beside each original and modified line of a preview item,
 * right-aligned in a left margin of the preview editor; the base class calls RenderLine for each
 * visible line, and separator parts get no number.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview.Visual
{
	using System.Globalization;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Shows, beside the original and the modified lines of each item, the line number the line has in the
	/// file; separators get none.
	/// </summary>
	internal class KrlPreviewLineNumberMargin : KrlPreviewMarginBase
	{
		public KrlPreviewLineNumberMargin(KrlPreviewItemCollection previewItems)
			: base(previewItems)
		{
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// Reserves the width of five digits plus 4 pixels.
			return new Size(this.CreateText("00000").Width + 4, 0);
		}

		protected override void RenderLine(DrawingContext drawingContext, KrlPreviewItemVisualInfo info, double top, double height)
		{
			if (info.Part == KrlPreviewItemPart.SeparatorPart)
			{
				return;
			}

			int lineNumber = info.Item.ModificationItem.OriginalStartLine + info.LineInPart;
			FormattedText text = this.CreateText(lineNumber.ToString(CultureInfo.CurrentCulture));
			// Right-aligns the number, 2 pixels from the margin's right edge.
			drawingContext.DrawText(text, new Point(this.RenderSize.Width - text.Width - 2, top));
		}

		private FormattedText CreateText(string text)
		{
			// Uses gray when no foreground is set.
			return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
				new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch), this.FontSize, this.Foreground ?? Brushes.Gray);
		}
	}
}
