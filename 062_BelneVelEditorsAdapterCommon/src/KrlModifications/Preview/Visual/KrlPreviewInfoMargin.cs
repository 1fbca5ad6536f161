/*
 * Margin beside the preview that draws the error-state icon of each item on the first line of its
 * original part, and nothing on other lines.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview.Visual
{
	using System.Windows;
	using System.Windows.Media;
	using BelneVel.EditorsAdapter.Common.KrlModifications.Converters;

	/// <summary>
	/// Shows the error or warning symbol of an item beside the first line of its original part.
	/// </summary>
	internal class KrlPreviewInfoMargin : KrlPreviewMarginBase
	{
		private const double IconSize = 14;
		private readonly ErrorStateToImageSourceConverter converter = new ErrorStateToImageSourceConverter { IconSize = ErrorStateImageIconSize.Icon14x14 };

		public KrlPreviewInfoMargin(KrlPreviewItemCollection previewItems)
			: base(previewItems)
		{
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// Asks for the icon width plus one pixel on each side, 16 in all; height 0 leaves the
			// height to the layout.
			return new Size(IconSize + 2, 0);
		}

		protected override void RenderLine(DrawingContext drawingContext, KrlPreviewItemVisualInfo info, double top, double height)
		{
			if (info.Part != KrlPreviewItemPart.OriginalPart || info.LineInPart != 0 || info.Item.Errors == null)
			{
				return;
			}

			var image = this.converter.Convert(info.Item.Errors.State, typeof(ImageSource), null, null) as ImageSource;
			if (image != null)
			{
				// Centres the 14-pixel icon in the line, one pixel from the left edge: a line at
				// top 100 with height 20 draws it from 103 to 117.
				drawingContext.DrawImage(image, new Rect(1, top + (height - IconSize) / 2, IconSize, IconSize));
			}
		}
	}
}
