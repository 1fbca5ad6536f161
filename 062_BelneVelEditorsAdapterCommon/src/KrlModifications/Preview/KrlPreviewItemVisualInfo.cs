/*
 * Result of resolving one visual line: the owning item, which part, the 1-based line within that
 * part, and word differences, which are null for separator lines.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview
{
	using System.Collections.Generic;

	using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;

	internal class KrlPreviewItemVisualInfo
	{
		public KrlPreviewItemVisualInfo(KrlPreviewItem item, KrlPreviewItemPart part, int lineInPart, ICollection<DifferencePiece> differences)
		{
			this.Item = item;
			this.Part = part;
			this.LineInPart = lineInPart;
			this.Differences = differences;
		}

		public KrlPreviewItem Item { get; private set; }

		public int LineInPart { get; private set; }

		public KrlPreviewItemPart Part { get; private set; }

		internal ICollection<DifferencePiece> Differences { get; private set; }
	}
}
