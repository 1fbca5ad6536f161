/*
 * Selects the tag name of the element at the caret so it can be typed over, and supplies the input
 * handler that leaves that mode when Enter or Escape is pressed.
 */
using System.Windows.Input;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Xml;

using BelneVel.Editors.Common.ContextActions;


namespace BelneVel.Editors.Xml.ContextActions {
    public class RenameElementContextAction : ContextActionBase {

        public RenameElementContextAction() : base("RenameElement", "Rename element", ContextActionImages.Refactoring) { }

        public override void Execute(EditorContext context) {
            var handler = new RenamingInputHandler(context.Editor.TextArea);
            context.Editor.TextArea.PushStackedInputHandler(handler);


            XmlCotextInfo cInfo = context.GetCached<XmlCotextInfo>();
            // An anchor follows later edits, so the selection covers the element's tag name as it
            // currently sits in the document.
            var anchor = new AnchorSegment(context.Editor.Document, cInfo.ExpandedAndEmptyElement);

            // Skips the '<'; the scan stops at whitespace, '>' or '/', so for "<item id="1">" at
            // offset 0 it selects four characters from offset 1, the name "item".
            int nameStart = anchor.Offset + 1;
            int nameEnd = nameStart;
            // Bounded by the anchor's end, so the scan stays inside the element even when no stop
            // character is found.
            while (nameEnd < anchor.EndOffset) {
                char ch = context.Editor.Document.GetCharAt(nameEnd);
                if (char.IsWhiteSpace(ch) || ch == '>' || ch == '/') {
                    break;
                }
                nameEnd++;
            }
            context.Editor.Select(nameStart, nameEnd - nameStart);
        }

        public bool CanExecute(EditorContext c) {
            if (c.GetCached<XmlCotextInfo>().ExpandedAndEmptyElement == null) {
                return false;
            }
            return true;
        }
    }


    #region Input Handler

    /// <summary>
    /// Only listens to the end of key-down events of ENTER and ESC and closes the inputhandler
    /// </summary>
    internal class RenamingInputHandler : TextAreaStackedInputHandler {
        public RenamingInputHandler(TextArea textArea) : base(textArea) { }

        /// <summary>
        /// Escape and Return pop this handler and are marked handled before the base handler runs;
        /// other keys pass through unchanged.
        /// </summary>
        public override void OnPreviewKeyDown(KeyEventArgs e) {
            if (e.Key == Key.Escape || e.Key == Key.Return) {
                TextArea.PopStackedInputHandler(this);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Key release gets the same treatment as key press.
        /// </summary>
        public override void OnPreviewKeyUp(KeyEventArgs e) {
            if (e.Key == Key.Escape || e.Key == Key.Return) {
                TextArea.PopStackedInputHandler(this);
                e.Handled = true;
            }
            base.OnPreviewKeyUp(e);
        }
    }

    #endregion
}
