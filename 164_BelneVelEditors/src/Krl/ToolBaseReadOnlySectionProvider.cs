/*
 * Makes a block of the document read-only and shades it in the text view. The block starts at the
 * last line beginning "INT MAX_TOOL" and ends at the end of the last line beginning
 * "MACHINE_FRAME_DAT[". Install puts the provider on the text area, and the constructor registers
 * it as a background renderer. CanInsert and GetDeletableSegments allow edits only outside the
 * anchored span, and Draw paints it with a "Readonly" label. The anchors are cached and found
 * again by a full rescan whenever either one is missing or deleted.
 */
using System;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using JetBrains.Annotations;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.Editors.Krl
{
	public class ToolBaseReadOnlySectionProvider : IReadOnlySectionProvider, IBackgroundRenderer
	{
		private readonly TextDocument document;

		[NotNull]
		private readonly TextEditor editor;

		private TextAnchor endAnchor;
		private Pen pen;
		private TextAnchor startAnchor;
		/// <summary>
		/// Twenty-percent-opacity dark grey; setting Brush also rebuilds the pen so the outline
		/// matches.
		/// </summary>
		private Brush brush = new SolidColorBrush(Colors.DarkGray) { Opacity = .2 };

		public static ToolBaseReadOnlySectionProvider Install(TextEditor editor)
		{
			var toolBaseReadOnly = new ToolBaseReadOnlySectionProvider(editor);
			editor.TextArea.ReadOnlySectionProvider = toolBaseReadOnly;
			return toolBaseReadOnly;
		}

		public Typeface Typeface { get; } = new Typeface(new FontFamily("OCR A Extended"), FontStyles.Normal, FontWeights.Light, FontStretches.Normal);

		public ToolBaseReadOnlySectionProvider([NotNull] TextEditor editor)
		{
			this.editor = editor ?? throw new ArgumentNullException(nameof(editor));
			editor.TextArea.TextView.BackgroundRenderers.Add(this);
			document = editor.Document;
			pen = new Pen(Brush, 0);
		}

		public void Draw(TextView textView, DrawingContext drawingContext)
		{
			if (TryGetAnchors(out var start, out var end))
			{
				var segment = new TextSegment { StartOffset = start.Offset, EndOffset = end.Offset };
				var rectangles = BackgroundGeometryBuilder.GetRectsForSegment(textView, segment, true).ToArray();
				foreach (var r in rectangles)
				{
					drawingContext.DrawRoundedRectangle(Brush, pen, r, 1, 1);
				}

				// The label goes only on blocks spanning several rectangles, beside the second one
				// and 100 pixels from the view's right edge.
				if (rectangles.Length > 1)
				{
					var r = rectangles[1];
					var pos = new Point(editor.TextArea.TextView.ActualWidth - 100, (int)r.Y);
					var text = new FormattedText("Readonly", Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface, 16, Brushes.Black);
					drawingContext.DrawText(text, pos);
				}
			}
		}

		public KnownLayer Layer { get; }

		public bool CanInsert(int offset)
		{
			// Passes the anchor fields themselves as out arguments, so this call refreshes the
			// cached anchors.
			if (TryGetAnchors(out startAnchor, out endAnchor))
			{
				// Offsets equal to the start or end are refused, so typing exactly at either
				// boundary is blocked.
				if (offset < startAnchor.Offset || offset > endAnchor.Offset)
				{
					return true;
				}

				return false;
			}

			return true;
		}

		public System.Collections.Generic.IEnumerable<ISegment> GetDeletableSegments(ISegment segment)
		{
			if (TryGetAnchors(out var start, out var end))
			{
				// A segment is returned only if it lies wholly before or wholly after the block;
				// with start 100 and end 200, 50–99 is deletable but 50–100 is not, and an
				// overlapping segment yields nothing.
				if (segment.Offset < start.Offset && segment.EndOffset < start.Offset)
				{
					yield return segment;
				}

				if (segment.Offset > end.Offset && segment.EndOffset > end.Offset)
				{
					yield return segment;
				}
			}
			else
			{
				// Without a complete block the whole segment may be deleted.
				yield return segment;
			}
		}

		public Brush Brush
		{
			get => brush;
			set
			{
				brush = value;
				pen = new Pen(brush, 0);
			}
		}


		private bool TryGetAnchors(out TextAnchor start, out TextAnchor end)
		{
			var startDataUndetermined = startAnchor?.IsDeleted == false;
			var endDataUndetermined = endAnchor?.IsDeleted == false;
			if (startDataUndetermined && endDataUndetermined)
			{
				start = startAnchor;
				end = endAnchor;
				return true;
			}

			start = null;
			end = null;
			startAnchor = null;
			endAnchor = null;
			startDataUndetermined = false;
			endDataUndetermined = false;
			// Each matching line replaces the earlier anchor, so the last match wins; if only one
			// marker exists, false is returned and the next call scans again.
			foreach (var line in document.Lines)
			{
				var text = document.GetText(line);
				if (text.StartsWith("INT MAX_TOOL", StringComparison.OrdinalIgnoreCase))
				{
					startAnchor = document.CreateAnchor(line.Offset);
					start = startAnchor;
					startDataUndetermined = true;
				}

				if (text.StartsWith("MACHINE_FRAME_DAT[", StringComparison.OrdinalIgnoreCase))
				{
					endAnchor = document.CreateAnchor(line.EndOffset);
					end = endAnchor;
					endDataUndetermined = true;
				}
			}

			return startDataUndetermined && endDataUndetermined;
		}
	}
}
