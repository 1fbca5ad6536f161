namespace BelneVel.Editors.Krl
{
	using System.ComponentModel;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using ICSharpCode.AvalonEdit;
	using ICSharpCode.AvalonEdit.Document;
	using ICSharpCode.AvalonEdit.Rendering;

	/// <summary>
	/// This is used to draw a grey line between two consecutive FUNCTION's.
	/// </summary>
	public class FunctionSepatatorElementGenerator : VisualLineElementGenerator, System.IDisposable
	{
		private TextEditor textEditor;
		private bool disposed;
		private bool isEnabled = true;
		private readonly Regex endExpression = new Regex(@"^\s*(END|ENDFCT)((;.*)|(\s*)|(\s*;.*))$", RegexOptions.IgnoreCase);

		public FunctionSepatatorElementGenerator(TextEditor textEditor)
		{
			this.textEditor = textEditor;
			this.textEditor.TextArea.TextView.SizeChanged += this.TextViewSizeChanged;
			this.textEditor.Document.PropertyChanged += this.DocumentLineCountChanged;
		}

		public bool IsEnabled
		{
			get { return this.isEnabled; }

			set
			{
				if (value != this.isEnabled)
				{
					this.isEnabled = value;
					// A redraw is needed because the generator is only asked for offsets while
					// lines are being built.
					this.textEditor.TextArea.TextView.Redraw();
				}
			}
		}

		/// <summary>
		/// This will construct a grey horizontal line with the width of the text editor.
		/// </summary>
		/// <param name="offset">The offset of the END/ENDFCT line.</param>
		/// <returns>A separator element.</returns>
		public override VisualLineElement ConstructElement(int offset)
		{
			UIElement control = this.CreateControl();

			// Length 0 means the element is inserted without replacing any document text, so the
			// text and offsets are untouched.
			return new InlineObjectElement(0, control);
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Handlers are detached before the editor reference is dropped, so events no longer
			// reach a disposed generator.
			if (!this.disposed && disposing)
			{
				this.textEditor.TextArea.TextView.SizeChanged -= this.TextViewSizeChanged;
				this.textEditor.Document.PropertyChanged -= this.DocumentLineCountChanged;
				this.textEditor = null;
			}

			this.disposed = true;
		}

		/// <summary>
		/// Gets the first offset at or after <paramref name="startOffset"/> where
		/// the element generator is interested in constructing elements.
		/// Return -1 to signal no interest.
		/// </summary>
		public override int GetFirstInterestedOffset(int startOffset)
		{
			if (!this.IsEnabled)
			{
				return -1;
			}

			return this.CalculateOffset(startOffset);
		}

		private bool AreThereOnlyEmptyLinesAfterThis(TextDocument document, DocumentLine theLine)
		{
			DocumentLine nextLine = theLine.NextLine;

			if (nextLine == null)
			{
				return true;
			}

			string text = document.GetText(nextLine);

			// Recurses once per following line, so a long run of trailing blank lines means a
			// matching call depth.
			return this.IsEmpty(text) && this.AreThereOnlyEmptyLinesAfterThis(document, nextLine);
		}

		private int CalculateOffset(int startOffset)
		{
			TextDocument document = this.CurrentContext.Document;

			DocumentLine current = document.GetLineByOffset(startOffset);
			DocumentLine previous = current.PreviousLine;

			if (previous == null)
			{
				return -1;
			}

			string currentLine = document.GetText(current);

			// Only blank lines (spaces and tabs only) can host the separator.
			if (!this.IsEmpty(currentLine))
			{
				return -1;
			}

			string endLine = document.GetText(previous);

			// The previous line must match END or ENDFCT alone, optionally followed by whitespace
			// and/or a ";" comment; "END x" or "ENDFCT;x" with text before the semicolon gets no
			// separator.
			if (this.endExpression.Match(endLine).Success)
			{
				// No separator after the last routine: if every line from here to the end of the
				// document is blank, nothing is drawn.
				if (this.AreThereOnlyEmptyLinesAfterThis(document, current))
				{
					return -1;
				}

				// The separator goes at the end of the first blank line after END, so a routine
				// directly followed by code gets none.
				return current.EndOffset;
			}

			return -1;
		}

		/// <summary>
		/// Constructs the actual grey horizontal marker.
		/// </summary>
		/// <returns>A control to present to the user.</returns>
		private UIElement CreateControl()
		{
			double width = this.CurrentContext.TextView.ActualWidth;

			// Leave some room for the scroll bar
			if (width > 40)
			{
				width -= 40;
			}

			return new Separator()
			{
				Height = 16,
				Width = width
			};
		}

		/// <summary>
		/// The document changes length when a new block is inserted.
		/// This will indicate, if the editor needs redrawing.
		/// </summary>
		/// <param name="sender">Not used.</param>
		/// <param name="e">Property containing LineCount.</param>
		private void DocumentLineCountChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "LineCount")
			{
				// Inserting or deleting lines moves which line follows an END, so a full redraw
				// re-evaluates every separator position.
				this.textEditor.TextArea.TextView.Redraw();
			}
		}

		private bool IsEmpty(string current)
		{
			foreach (char c in current)
			{
				if (c != ' ' && c != '\t')
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The size of the editor window has changed.
		/// This will indicate, that the marker needs to be redrawn in the new width.
		/// </summary>
		/// <param name="sender">Not used.</param>
		/// <param name="e">Not used.</param>
		private void TextViewSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.textEditor.TextArea.TextView.Redraw();
		}
	}
}
