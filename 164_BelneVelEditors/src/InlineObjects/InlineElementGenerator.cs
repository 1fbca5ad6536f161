/*
 * Shows registered inline elements as embedded UI objects inside an AvalonEdit text view, keyed by
 * Id. The view asks GetFirstInterestedOffset for the next element start, then asks
 * ConstructElement to build it. Both calls first sync the collapsed line sections, so an element
 * spanning several lines takes one visual line. AddToTextView must run before elements are added
 * or rendered, because those paths use the stored view and editor.
 */
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelneVel.Editors.InlineObjects
{
	internal class InlineElementGenerator : VisualLineElementGenerator, ITextViewConnect
	{
		private readonly Dictionary<string, InlineElement> elements = new Dictionary<string, InlineElement>();

		public void AddToTextView(TextView textView)
		{
			TextView = textView;
			// The service must be a LandaliaTextEditor, or the cast throws.
			TextEditor = (LandaliaTextEditor)TextView.Services.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor));
		}

		public void RemoveFromTextView(TextView textView)
		{
			// Uncollapsing before clearing brings back the lines the elements had hidden.
			// TextEditor stays set after detaching.
			foreach (var element in elements.Values)
			{
				element.CollapsedLineSection?.Uncollapse();
			}
			elements.Clear();
			TextView = null;
		}

		public LandaliaTextEditor TextEditor { get; private set; }

		private TextView TextView { get; set; }

		public void AddElement(InlineElement element)
		{
			// Dictionary.Add throws if an element with the same Id is already present. The redraw
			// makes the view ask for elements again.
			elements.Add(element.Id, element);
			TextView.Redraw();
		}

		public override VisualLineElement ConstructElement(int offset)
		{
			ValidateCollapsedLineSections();
			var element = GetElement(offset);
			if (element != null)
			{
				UIElement ui = element.GetOrCreateElement();
				// The object element covers element.Length characters, so on screen the UI
				// replaces those characters.
				return new InlineObjectElement(element.Length, ui);
			}
			// Only offsets reported by GetFirstInterestedOffset are expected here. An offset where
			// no element starts throws.
			throw new InvalidOperationException(string.Format("element at offset {0} not found", offset));
		}

		private InlineElement GetElement(int offset)
		{
			return elements.Values.FirstOrDefault(e => e.Offset == offset);
		}

		/// <summary>
		/// The first element starting at or after startOffset is reported; -1 tells the view there is
		/// nothing to draw there.
		/// </summary>
		public override Int32 GetFirstInterestedOffset(Int32 startOffset)
		{
			ValidateCollapsedLineSections();
			var element = elements.Values.Where(e => e.Offset >= startOffset).OrderBy(e => e.Offset).FirstOrDefault();
			if (element != null)
			{
				return element.Offset;
			}
			return -1;
		}

		public void RemoveElement(InlineElement element)
		{
			element.CollapsedLineSection?.Uncollapse();
			elements.Remove(element.Id);
			TextView.Redraw();
		}

		internal void ValidateCollapsedLineSections()
		{
			foreach (InlineElement element in elements.Values)
			{
				var startLine = TextEditor.Document.GetLineByOffset(element.Offset);
				var endLine = TextEditor.Document.GetLineByOffset(element.EndOffset);

				if (startLine == endLine)
				{
					element.CollapsedLineSection?.Uncollapse();
					continue;
				}

				var collapsableStartLine = startLine.NextLine;
				var section = element.CollapsedLineSection;
				// An existing section that already spans the right lines is kept, so validating
				// again on every render does not collapse it again.
				var hasToUpdateCollapsedLinesSection = section == null || section.Start != collapsableStartLine || section.End != endLine;
				if (!hasToUpdateCollapsedLinesSection)
					continue;

				section?.Uncollapse();

				element.CollapsedLineSection = TextView.CollapseLines(collapsableStartLine, endLine);
			}
		}
	}
}
