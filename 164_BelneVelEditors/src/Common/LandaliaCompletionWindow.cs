/*
 * Adapts the completion popup for a LandaliaTextEditor by keeping the list selection in step with
 * the word before the caret and deciding which keys commit, close the window or pass through. The
 * window subscribes to the editor's TextChanged in its constructor and drops that subscription,
 * and its own Unloaded handler, when it unloads.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Common
{
    public class LandaliaCompletionWindow : CompletionWindow
    {
        private readonly LandaliaTextEditor editor;

        public LandaliaCompletionWindow(LandaliaTextEditor editor)
            : base(editor.TextArea)
        {
            this.editor = editor;
            // Removed again in OnUnloaded; without that the editor would keep calling into a
            // window that has closed.
            editor.TextChanged += OnEditorTextChanged;
            AllowsTransparency = true;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Has no storage of its own and reads and writes CompletionList.IsFiltering directly.
        /// </summary>
        public bool SmartFiltering
        {
            get { return CompletionList.IsFiltering; }
            set { CompletionList.IsFiltering = value; }
        }

        public bool UseEnterToComplete { get; set; }
        public bool UseSpaceToComplete { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return && TextArea.StackedInputHandlers.OfType<SnippetInputHandler>().Any())
            {
                // The user might be pressing enter to navigate snippets. So don't trigger insertion of the selected content.
                // Just call base to trigger the inherit behaviour of pressing enter
                base.OnKeyDown(e);
                e.Handled = false;
                return;
            }
            if (e.Key == Key.OemPeriod)
            {
                // When the word at the caret parses as an integer, as when "3" is followed by a
                // period, the period is left for the number instead of committing a completion.
                if (!IsNumberBeforePeriod())
                {
                    CompletionList.RequestInsertion(e);
                }
            }
            else
            {
                if (UseSpaceToComplete && e.Key == Key.Space)
                {
                    CompletionList.RequestInsertion(e);
                    e.Handled = true;
                    return;
                }
                // With Enter completion off, Enter closes the window and inserts a line break at
                // the caret itself; the key is marked handled so nothing else processes it.
                if (!UseEnterToComplete && e.Key == Key.Return)
                {
                    e.Handled = true;
                    Close();
                    editor.Document.Insert(editor.CaretOffset, Environment.NewLine);
                    return;
                }
                // Tab commits the selected item regardless of the Enter and Space settings.
                if (e.Key == Key.Tab)
                {
                    CompletionList.RequestInsertion(e);
                    e.Handled = true;
                    return;
                }
                base.OnKeyDown(e);
            }
        }

        private bool IsNumberBeforePeriod()
        {
            int number;
            return Int32.TryParse(editor.CurrentWord, out number);
        }

        /// <summary>
        /// After each edit, reselects the list entry that matches the word before the caret, split
        /// by the editor's own word-part rules.
        /// </summary>
        private void OnEditorTextChanged(object sender, EventArgs eventArgs)
        {
            string wordBeforeCaret = DocumentUtilitites.GetWordBeforeCaret(editor, editor.GetWordParts());
            CompletionList.SelectItem(wordBeforeCaret);
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            editor.TextChanged -= OnEditorTextChanged;
            Unloaded -= OnUnloaded;
        }
    }
}
