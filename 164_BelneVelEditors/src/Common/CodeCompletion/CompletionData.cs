using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Editors.Krl.CompletionData;

namespace BelneVel.Editors.Common.CodeCompletion
{
    /// <summary>
    /// Base for completion entries. Complete puts Text into the document and updates the
    /// usage-based priority.
    /// </summary>
    public abstract class CompletionData : ICompletionData
    {
        public abstract string Text { get; }

        public virtual object Content
        {
            get { return Text; }
        }

        public virtual object Description => "Description";

        public virtual ImageSource Image => null;

        public virtual double Priority { get; protected set; }

        public virtual void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            TextEditor textEditor = textArea.GetService(typeof(TextEditor)) as TextEditor;

            // If we don't have an editor we cannot complete the word.
            if (textEditor == null)
            {
                return;
            }

            LandaliaTextEditor landaliaTextEditor = textEditor as LandaliaTextEditor;
            string word;
            // Word detection uses the editor's own word parts when it is a LandaliaTextEditor.
            word = landaliaTextEditor == null
                ? DocumentUtilitites.GetWordBeforeCaret(textEditor)
                : DocumentUtilitites.GetWordBeforeCaret(landaliaTextEditor, landaliaTextEditor.GetWordParts());

            // When set, the word before the caret is replaced even if it does not match. Otherwise
            // the match is case-insensitive: the word "lin" with Text "LIN_REL" is replaced, while
            // "xyz" stays and Text is inserted at the caret. An empty word always matches, so the
            // replace becomes an insert at the caret.
            if (AllwaysReplaceWordBevoreCaret)
            {
                textEditor.Document.Replace(textEditor.CaretOffset - word.Length, word.Length, Text);
            }
            else if (Text.StartsWith(word, StringComparison.InvariantCultureIgnoreCase) ||
                     Text.ToLowerInvariant().Contains(word.ToLowerInvariant()))
            {
                // Replace word right before caret with suggestion.
                textEditor.Document.Replace(textEditor.CaretOffset - word.Length, word.Length, Text);
            }
            else
            {
                // Insert the suggestion after the caret.
                textEditor.Document.Insert(textEditor.CaretOffset, Text);
            }

            // Only entries with a UsageName count their uses and get a recomputed priority. Each
            // completion raises the count.
            if (UsageName != null)
            {
                CodeCompletionDataUsageCache.IncrementUsage(UsageName);
                Priority = CodeCompletionDataUsageCache.GetPriority(UsageName, false);
            }
        }

        /// <summary>
        /// Set to true, to ignore the CaretIndex completion. By default the old behaviour is used to fit the
        /// AvalonEdit behaviour. That means when the user typed a whole word and does a code completion then
        /// with this code the word before the caret is replaced by the suggestion.
        /// Attention!!! Suggestions can be subsets of other suggestions, therefore
        /// the word before the caret must be longer or same as the suggestions.
        /// </summary>
        public bool AllwaysReplaceWordBevoreCaret { get; set; }

        /// <summary>
        /// This is important for the normal code completion list ordering.
        /// Eg. pressing Ctrl + Space in an empty file to check what the user uses the most.
        /// Therefor the CodeCompletionDataUsageCache is used.
        /// </summary>
        protected string UsageName { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
