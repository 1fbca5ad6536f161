/*
 * Styles each visual line of the preview by the item part it belongs to. Original lines of enabled
 * items are struck through, every line of a disabled or inactive item gets its foreground at half
 * opacity, and modified lines of enabled items get translucent red or green backgrounds on words
 * the differ marked deleted or inserted. Lines that no item claims are left unchanged.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview.Visual
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Media;
	using System.Windows.Media.TextFormatting;

	using ICSharpCode.AvalonEdit.Rendering;

	using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;

	internal class KrlPreviewLineTransformer : IVisualLineTransformer
	{
		private readonly Brush deletedBrush;

		private readonly Brush insertedBrush;

		private readonly KrlPreviewItemCollection previewItems;

		public KrlPreviewLineTransformer(KrlPreviewItemCollection previewItems)
		{
			this.previewItems = previewItems;

			// An alpha of 50 out of 255 keeps the highlighted text readable over the background
			// colour.
			this.deletedBrush = new SolidColorBrush(Color.FromArgb(50, 255, 0, 0));
			this.deletedBrush.Freeze();

			this.insertedBrush = new SolidColorBrush(Color.FromArgb(50, 0, 255, 0));
			this.insertedBrush.Freeze();
		}

		public void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements)
		{
			KrlPreviewItemVisualInfo visualInfo = this.previewItems.GetVisualInfo(context.VisualLine);
			if (visualInfo == null)
			{
				return;
			}

			IModificationItem modificationItem = visualInfo.Item.ModificationItem;

			// A disabled item has no modified part, so its original text is not struck through.
			if (visualInfo.Part == KrlPreviewItemPart.OriginalPart && modificationItem.IsEnabled)
			{
				foreach (VisualLineElement visualLineElement in elements)
				{
					visualLineElement.TextRunProperties.SetTextDecorations(KrlPreviewExtensions.StrikethroughDecoration);
				}
			}

			if (!modificationItem.IsEnabled || !modificationItem.IsActive)
			{
				foreach (VisualLineElement visualLineElement in elements)
				{
					visualLineElement.TextRunProperties.SetForegroundBrush(GetOpacityBrush(visualLineElement.TextRunProperties.ForegroundBrush));
				}
			}

			if (modificationItem.IsEnabled && visualInfo.Part == KrlPreviewItemPart.ModifiedPart && visualInfo.Differences != null && visualInfo.Differences.Count > 0)
			{
				foreach (VisualLineElement visualLineElement in elements)
				{
					// Each element is matched to the first piece whose word range contains the
					// element's start offset relative to the line: a word at offsets 4 to 9
					// matches an element starting at 6.
					DifferencePiece difference = GetDifference(visualLineElement.RelativeTextOffset, visualInfo.Differences);
					if (difference != null)
					{
						this.FormatDifference(visualLineElement, difference);
					}
				}
			}
		}

		private static DifferencePiece GetDifference(int relativeTextOffset, ICollection<DifferencePiece> differences)
		{
			return differences.FirstOrDefault(d => relativeTextOffset >= d.Word.Offset && relativeTextOffset < d.Word.EndOffset);
		}

		/// <summary>
		/// Non-solid brushes are returned unchanged; a solid brush is copied by colour with opacity
		/// 0.5 and frozen, so the element's existing brush itself is not modified.
		/// </summary>
		private static Brush GetOpacityBrush(Brush brush)
		{
			var solidColorBrush = brush as SolidColorBrush;
			if (solidColorBrush == null)
			{
				return brush;
			}

			var invalidBrush = new SolidColorBrush(solidColorBrush.Color) { Opacity = 0.5 };
			invalidBrush.Freeze();
			return invalidBrush;
		}

		private void FormatDifference(VisualLineElement visualLineElement, DifferencePiece difference)
		{
			// Only Delete and Insert pieces are coloured; any other change type keeps the
			// element's background.
			switch (difference.Type)
			{
				case DifferenceChangeType.Delete:
					visualLineElement.TextRunProperties.SetBackgroundBrush(this.deletedBrush);
					break;

				case DifferenceChangeType.Insert:
					visualLineElement.TextRunProperties.SetBackgroundBrush(this.insertedBrush);
					break;
			}
		}
	}
}
