namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview
{
	using System.Windows;
	using System.Windows.Media;

	using ICSharpCode.AvalonEdit.Document;

	internal static class KrlPreviewExtensions
	{
		/// <summary>
		/// Frozen below, so one instance can be shared across all preview lines and threads.
		/// </summary>
		public static readonly TextDecorationCollection StrikethroughDecoration;

		static KrlPreviewExtensions()
		{
			// Alpha 210 gives a slightly translucent black line so the struck-through text stays
			// readable.
			var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(210, 0, 0, 0));
			brush.Freeze();
			var decoration = new TextDecoration
			                 {
				                 Pen = new Pen(brush, 1),
				                 Location = TextDecorationLocation.Strikethrough,
				                 PenOffset = 0.2
			                 };
			StrikethroughDecoration = new TextDecorationCollection(new[] { decoration });
			StrikethroughDecoration.Freeze();
		}

		/// <summary>
		/// Gets the relative line of <paramref name="offset"/> within a segment starting at <paramref name="startOffset"/>.
		/// </summary>
		public static int GetRelativeLine(this TextDocument document, int startOffset, int offset)
		{
			// Both lines are absolute; the result is 1-based, e.g. start on line 10 and offset on
			// line 12 gives 3.
			var currentLine = document.GetLineByOffset(offset).LineNumber;
			var startLine = document.GetLineByOffset(startOffset).LineNumber;
			return currentLine - startLine + 1;
		}

		/// <summary>
		/// Returns the text of the specified line within the given segment.
		/// </summary>
		/// <param name="segment">The segment within which the text occurs.</param>
		/// <param name="line">The relative line number; 1-based.</param>
		/// <returns>The text of the specified line within <paramref name="segment"/>; or Null if the line is not part of the segment.</returns>
		public static string GetLineText(this TextDocument document, ISegment segment, int line)
		{
			if (segment == null)
			{
				return null;
			}

			var currentLine = document.GetLineByOffset(segment.Offset);
			// Walks forward line - 1 times from the segment's first line; the body is empty
			// because the stepping is in the loop header.
			for (; line > 1 && currentLine != null; currentLine = currentLine.NextLine, line--)
			{
			}

			// A line that starts at or after EndOffset belongs to the next segment, so null is
			// returned instead.
			if (currentLine != null && currentLine.Offset < segment.EndOffset)
			{
				return document.GetText(currentLine);
			}

			return null;
		}

		public static bool IsInSegment(this ISegment segment, int offset)
		{
			// EndOffset is exclusive, so an empty segment contains no offset.
			return offset >= segment.Offset && offset < segment.EndOffset;
		}
	}
}
