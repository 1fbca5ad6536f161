/*
 * Lays out one modification item in a shared AvalonEdit document and tells, for any visual line,
 * which part of that item it shows. Build appends in order a separator block (skipped for the
 * first item), the original KRL and, when the item is enabled, a newline plus the modified KRL,
 * keeping an anchor segment for each; because every append goes to the current end, items must be
 * created in document order. GetVisualInfo maps a line to a part and a 1-based line within it,
 * with word differences between the same line number of the original and modified parts. Item
 * property changes lead to a redraw, a full refresh through the owning preview control, or an
 * in-place replacement of the modified text.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview
{
	using System;
	using System.ComponentModel;

	using ICSharpCode.AvalonEdit;
	using ICSharpCode.AvalonEdit.Document;
	using ICSharpCode.AvalonEdit.Rendering;

	using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;

	internal class KrlPreviewItem : IDisposable
	{
		/// <summary>
		/// The separator generator matches document lines whose whole text equals this string and
		/// draws a separator control in their place.
		/// </summary>
		public const string ItemSeparatorText = "'-------------------------------------";

		private readonly TextDocument document;

		private readonly TextEditor editor;

		/// <summary>
		/// Decides whether Build writes a leading separator; only the first item in the document
		/// starts without one.
		/// </summary>
		private readonly bool firstItem;

		private readonly KrlPreview previewControl;

		private bool disposed;

		public KrlPreviewItem(KrlPreview previewControl, TextEditor editor, IModificationItem modificationItem, bool firstItem)
		{
			if (previewControl == null)
			{
				throw new ArgumentNullException("previewControl");
			}

			if (editor == null)
			{
				throw new ArgumentNullException("editor");
			}

			if (modificationItem == null)
			{
				throw new ArgumentNullException("modificationItem");
			}

			this.previewControl = previewControl;
			this.editor = editor;
			this.document = editor.Document;
			this.firstItem = firstItem;
			this.ModificationItem = modificationItem;

			// Created per item and disposed together with this item in Dispose(true).
			this.Errors = new ModificationItemErrors(modificationItem);

			this.ModificationItem.PropertyChanged += this.OnModificationItemPropertyChanged;

			this.Build();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public ModificationItemErrors Errors { get; private set; }

		/// <summary>
		/// Gets the documents segment of the item separator.
		/// </summary>
		public AnchorSegment ItemSeparatorPart { get; private set; }

		/// <summary>
		/// The larger line count of the original and modified parts; a missing modified part counts
		/// as 0, so for a disabled item this is the original's count.
		/// </summary>
		public int MaxLineCount { get; private set; }

		public IModificationItem ModificationItem { get; private set; }

		public AnchorSegment ModifiedPart { get; private set; }

		/// <summary>
		/// Gets the documents segment of the modified separator.
		/// </summary>
		public AnchorSegment ModifiedSeparatorPart { get; private set; }

		public AnchorSegment OriginalPart { get; private set; }

		/// <summary>
		/// Parts are tested in the order original, modified, item separator, modified separator;
		/// null means the line lies in none of this item's segments. When one side has fewer lines
		/// or no modified part exists, GetLineText yields null for that side and the line is
		/// compared against an empty string.
		/// </summary>
		public KrlPreviewItemVisualInfo GetVisualInfo(VisualLine visualLine)
		{
			if (this.IsOriginalPart(visualLine))
			{
				int lineInPart = this.document.GetRelativeLine(this.OriginalPart.Offset, visualLine.StartOffset);
				var differences = GetDifferences(this.document.GetLineText(this.OriginalPart, lineInPart), this.document.GetLineText(this.ModifiedPart, lineInPart)).OldPieces;
				return new KrlPreviewItemVisualInfo(this, KrlPreviewItemPart.OriginalPart, lineInPart, differences);
			}

			if (this.IsModifiedPart(visualLine))
			{
				int lineInPart = this.document.GetRelativeLine(this.ModifiedPart.Offset, visualLine.StartOffset);
				var differences = GetDifferences(this.document.GetLineText(this.OriginalPart, lineInPart), this.document.GetLineText(this.ModifiedPart, lineInPart)).NewPieces;
				return new KrlPreviewItemVisualInfo(this, KrlPreviewItemPart.ModifiedPart, lineInPart, differences);
			}

			if (this.ItemSeparatorPart != null && this.ItemSeparatorPart.IsInSegment(visualLine.StartOffset))
			{
				// Separator lines carry no differences, so the transformer has no words to
				// highlight there.
				return new KrlPreviewItemVisualInfo(this, KrlPreviewItemPart.SeparatorPart, this.document.GetRelativeLine(this.ItemSeparatorPart.Offset, visualLine.StartOffset), null);
			}

			if (this.ModifiedSeparatorPart != null && this.ModifiedSeparatorPart.IsInSegment(visualLine.StartOffset))
			{
				return new KrlPreviewItemVisualInfo(this, KrlPreviewItemPart.SeparatorPart, this.document.GetRelativeLine(this.ModifiedSeparatorPart.Offset, visualLine.StartOffset), null);
			}

			return null;
		}

		public bool IsModifiedPart(VisualLine visualLine)
		{
			return this.ModifiedPart != null && this.ModifiedPart.IsInSegment(visualLine.StartOffset);
		}

		public bool IsOriginalPart(VisualLine visualLine)
		{
			return this.OriginalPart != null && this.OriginalPart.IsInSegment(visualLine.StartOffset);
		}

		/// <summary>
		/// The disposed flag makes repeated calls no-ops, so the handler is removed and Errors
		/// disposed only once.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.ModificationItem.PropertyChanged -= this.OnModificationItemPropertyChanged;
					this.Errors.Dispose();
				}

				this.disposed = true;
			}
		}

		/// <summary>
		/// Null inputs become empty strings, so a line missing on one side is still diffed instead
		/// of failing.
		/// </summary>
		private static DifferenceResult GetDifferences(string oldText, string newText)
		{
			if (oldText == null)
			{
				oldText = string.Empty;
			}

			if (newText == null)
			{
				newText = string.Empty;
			}

			var differ = new WordDiffer();
			var differences = differ.CreateDifferences(oldText, newText, true, WordDiffer.WordSeparators);
			return differences;
		}

		/// <summary>
		/// Appends text to the editors document.
		/// </summary>
		/// <param name="text">The text to append.</param>
		/// <returns>The segment to which the text was appended.</returns>
		private AnchorSegment AppendText(string text)
		{
			// The length is read before appending, so the segment covers exactly the new text:
			// with 120 characters present and 10 appended, the segment is offset 120, length 10.
			int textLength = this.document.TextLength;
			this.editor.AppendText(text);
			return new AnchorSegment(this.document, textLength, this.document.TextLength - textLength);
		}

		private void Build()
		{
			if (!this.firstItem)
			{
				// The newlines put the separator text on a line of its own, which the separator
				// generator needs since it only matches whole lines starting at the line offset.
				this.ItemSeparatorPart = this.AppendText(Environment.NewLine + ItemSeparatorText + Environment.NewLine);
			}

			this.OriginalPart = this.AppendText(this.ModificationItem.OriginalKrl);

			if (this.ModificationItem.IsEnabled)
			{
				// This newline makes the modified text start on its own line, separate from the
				// end of the original text.
				this.ModifiedSeparatorPart = this.AppendText(Environment.NewLine);
				this.ModifiedPart = this.AppendText(this.ModificationItem.ModifiedKrl);
			}
			else
			{
				this.ModifiedSeparatorPart = null;
				this.ModifiedPart = null;
			}

			this.UpdateMaxLineCount();
		}

		/// <summary>
		/// EndOffset - 1 keeps a trailing newline from counting an extra line; an empty
		/// OriginalKrl counts from its own offset.
		/// </summary>
		private void UpdateMaxLineCount()
		{
			// Example: an original of 3 lines and a modified part of 5 lines give MaxLineCount 5.
			int originalLines = this.document.GetLineByOffset(Math.Max(this.OriginalPart.Offset, this.OriginalPart.EndOffset - 1)).LineNumber - this.document.GetLineByOffset(this.OriginalPart.Offset).LineNumber + 1;
			int modifiedLines = this.ModifiedPart == null ? 0 : this.document.GetLineByOffset(this.ModifiedPart.EndOffset - 1).LineNumber - this.document.GetLineByOffset(this.ModifiedPart.Offset).LineNumber + 1;
			this.MaxLineCount = Math.Max(originalLines, modifiedLines);
		}

		/// <summary>
		/// IsActive, Warnings and Errors only affect styling, so a redraw is enough; IsEnabled
		/// decides whether the modified part exists at all, so it is passed to the preview
		/// control's RefreshAll instead of patched here. Other property names are ignored.
		/// </summary>
		private void OnModificationItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsActive":
				case "Warnings":
				case "Errors":
					this.editor.TextArea.TextView.Redraw();
					break;

				case "IsEnabled":
					this.previewControl.RefreshAll();
					break;
				case "ModifiedKrl":
					this.Update();
					break;
			}
		}

		private void Update()
		{
			// A disabled item has no modified text in the document, so there is nothing to
			// replace.
			if (this.ModifiedPart != null)
			{
				// The segment is re-created over the replacement; later items' segments move with
				// the text and stay valid.
				int offset = this.ModifiedPart.Offset;
				string modifiedKrl = this.ModificationItem.ModifiedKrl;
				this.document.Replace(this.ModifiedPart, modifiedKrl);
				this.ModifiedPart = new AnchorSegment(this.document, offset, modifiedKrl.Length);
				this.UpdateMaxLineCount();
			}
		}
	}
}
