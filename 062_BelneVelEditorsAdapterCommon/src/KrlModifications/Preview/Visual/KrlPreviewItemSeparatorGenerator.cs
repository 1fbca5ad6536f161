/*
 * Replaces each document line whose text is exactly the item separator text with a horizontal
 * Separator control as wide as the view minus a margin. It redraws on text view size changes and
 * on the document's LineCount change, so separators are rebuilt at the current width and after
 * lines are added or removed. Dispose removes both handlers and clears the editor reference.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview.Visual
{
	using System;
	using System.Windows;

	using ICSharpCode.AvalonEdit;
	using ICSharpCode.AvalonEdit.Document;
	using ICSharpCode.AvalonEdit.Rendering;

	internal class KrlPreviewItemSeparatorGenerator : VisualLineElementGenerator, IDisposable
	{
		private bool isEnabled;

		private TextEditor textEditor;

		public KrlPreviewItemSeparatorGenerator(TextEditor textEditor)
		{
			this.textEditor = textEditor;
			this.isEnabled = true;

			this.textEditor.TextArea.TextView.SizeChanged += this.TextViewSizeChanged;
			this.textEditor.Document.PropertyChanged += this.DocumentLineCountChanged;
		}

		public void Dispose()
		{
			this.textEditor.TextArea.TextView.SizeChanged -= this.TextViewSizeChanged;
			this.textEditor.Document.PropertyChanged -= this.DocumentLineCountChanged;
			this.textEditor = null;
		}

		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}

			set
			{
				if (value == this.isEnabled)
				{
					return;
				}

				this.isEnabled = value;
				this.textEditor.TextArea.TextView.Redraw();
			}
		}

		public override VisualLineElement ConstructElement(int offset)
		{
			// The element consumes ItemSeparatorText.Length characters, the whole separator line,
			// since offsets are only reported at the start of such a line.
			return new InlineObjectElement(KrlPreviewItem.ItemSeparatorText.Length, this.CreateItemSeparator());
		}

		/// <summary>
		/// Only the start offset of a line whose full text equals the separator text is reported;
		/// any other offset, or a disabled generator, returns -1 and no element is built.
		/// </summary>
		public override int GetFirstInterestedOffset(int startOffset)
		{
			if (!this.IsEnabled)
			{
				return -1;
			}

			TextDocument document = this.CurrentContext.Document;
			DocumentLine lineByOffset = document.GetLineByOffset(startOffset);

			if (startOffset == lineByOffset.Offset && document.GetText(lineByOffset) == KrlPreviewItem.ItemSeparatorText)
			{
				return startOffset;
			}

			return -1;
		}

		private UIElement CreateItemSeparator()
		{
			double width = this.CurrentContext.TextView.ActualWidth;
			// The 40-pixel margin is removed only when there is room for it: a 500-wide view gives
			// a 460-wide separator, a 30-wide view keeps 30.
			if (width > 40)
			{
				width -= 40;
			}

			return new System.Windows.Controls.Separator
			{
				Height = 30,
				Width = width
			};
		}

		private void DocumentLineCountChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "LineCount")
			{
				this.textEditor.TextArea.TextView.Redraw();
			}
		}

		private void TextViewSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.textEditor.TextArea.TextView.Redraw();
		}
	}
}
