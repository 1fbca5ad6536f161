/*
 * A stacked input handler on an AvalonEdit TextArea catches Ctrl+PageDown and Ctrl+PageUp
 * (Key.Next and Key.Prior). It moves the caret to the next or previous marker reported by the text
 * marker service and scrolls that spot into view. Other keys are left unhandled and fall through
 * to the rest of the input stack.
 */
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.Sidebars.MarkerBar
{
	public class GoToNextMarkerInputHandler : TextAreaStackedInputHandler
	{
		public GoToNextMarkerInputHandler(TextArea textArea) : base(textArea)
		{
		}

		public override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// Keyboard.Modifiers must equal Control alone, so Ctrl+Shift+PageDown is not caught.
			// Setting Handled stops the editor's own page movement for the caught keys.
			if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				if (e.Key == Key.Next)
				{
					this.GoToNext();
					e.Handled = true;

					return;
				}

				if (e.Key == Key.Prior)
				{
					this.GoToPrevious();
					e.Handled = true;

					return;
				}
			}
		}

		/// <summary>
		/// Both services are looked up on every key press. If either is not registered, or no
		/// marker lies after the caret offset, the call does nothing. The marker's offset is turned
		/// into a line and column because ScrollTo takes those, not an offset.
		/// </summary>
		private void GoToNext()
		{
			var service = this.TextArea.GetService(typeof(ITextMarkerService)) as ITextMarkerService;
			if (service != null)
			{
				var editor = this.TextArea.GetService(typeof(TextEditor)) as TextEditor;
				if (editor != null)
				{
					TextMarker marker = service.GetNextMarker(this.TextArea.Caret.Offset);
					if (marker != null)
					{
						var location = editor.Document.GetLocation(marker.Offset);
						editor.ScrollTo(location.Line, location.Column);
						editor.CaretOffset = marker.Offset;
					}
				}
			}
		}

		/// <summary>
		/// Mirrors GoToNext but asks for the marker before the caret offset, with the same silent
		/// exits.
		/// </summary>
		private void GoToPrevious()
		{
			var service = this.TextArea.GetService(typeof(ITextMarkerService)) as ITextMarkerService;
			if (service != null)
			{
				var editor = this.TextArea.GetService(typeof(TextEditor)) as TextEditor;
				if (editor != null)
				{
					TextMarker marker = service.GetPreviousMarker(this.TextArea.Caret.Offset);
					if (marker != null)
					{
						var location = editor.Document.GetLocation(marker.Offset);
						editor.ScrollTo(location.Line, location.Column);
						editor.CaretOffset = marker.Offset;
					}
				}
			}
		}
	}
}
