/*
 * Fixed layout values for the cyclic-frame drawings, stacked top to bottom: 10 padding, 100 for
 * rotated labels, 10 padding, an input row and an output row of 30 each, then 10 padding. That
 * gives TextPosY 110, InputTop 120, OutputBottom 180 and DrawingHeight 190.
 */
using System.Windows;
using System.Windows.Media;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
	public static class Constants
	{
		public static readonly Typeface DefaultTypeface = new Typeface(
			new FontFamily("Arial"),
			FontStyles.Normal,
			FontWeights.Normal,
			FontStretches.Normal);

		private const double TextHeight = 100;
		private const double Padding = 10;
		public const double ByteHeight = 30;
		public const double BitWidth = 3.75;
		public const double Border = 10;
		public const double TextPosY = Padding + TextHeight;
		public const double InputTop = TextPosY + Padding;
		public const double InputBottomOutputTop = InputTop + ByteHeight;
		public const double InputOutputHeight = ByteHeight * 2;
		public const double OutputBottom = InputTop + InputOutputHeight;
		public const double DrawingHeight = OutputBottom + Padding;

		/// <summary>
		/// Unlike the values above, this is a mutable static field, so changing it affects all
		/// later label drawing.
		/// </summary>
		public static double BitFontSize = 15;
	}
}
