/*
 * Completion list entry for one snippet under one of its shortcuts. Its priority comes from a
 * usage cache keyed by "Snippet." plus the shortcut. On completion, the word typed before the
 * caret is removed and the snippet is inserted. The use is then counted, which raises the entry's
 * priority for later lists.
 */
using System;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Editors.Common.CodeCompletion;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Completion item for a code snippet: listed under one of its shortcuts, described by the
    /// snippet's tooltip; choosing it replaces the word before the caret by the snippet.
    /// </summary>
    public class SnippetCompletionData : CompletionData
    {
        private readonly SnippetInfo snippetInfo;

        private readonly string shortcut;

        public SnippetCompletionData(SnippetInfo snippetInfo, string shortcut)
        {
            this.snippetInfo = snippetInfo ?? throw new ArgumentNullException(nameof(snippetInfo));
            this.shortcut = shortcut;
            // Each shortcut gets its own usage key, so two shortcuts of one snippet rank
            // separately.
            this.UsageName = "Snippet." + shortcut;
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
        }

        public SnippetInfo SnippetInfo => this.snippetInfo;

        public override string Text => this.shortcut;

        public override object Description => new SnippetToolTip(this.snippetInfo);

        public override void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            // Completion needs the hosting TextEditor; without it nothing is inserted and no usage
            // is counted.
            TextEditor textEditor = textArea.GetService(typeof(TextEditor)) as TextEditor;
            if (textEditor == null)
            {
                return;
            }

            LandaliaTextEditor landaliaTextEditor = textEditor as LandaliaTextEditor;
            // A LandaliaTextEditor supplies its own word parts for finding the word; other editors
            // use the default word rule.
            string word = landaliaTextEditor == null
                ? DocumentUtilitites.GetWordBeforeCaret(textEditor)
                : DocumentUtilitites.GetWordBeforeCaret(landaliaTextEditor, landaliaTextEditor.GetWordParts());
            // Example: caret at offset 20 after typing "for" removes offsets 17 to 19; the given
            // completionSegment is not used.
            textEditor.Document.Replace(textEditor.CaretOffset - word.Length, word.Length, string.Empty);
            this.snippetInfo.Snippet.Insert(textArea);

            // The count is updated first, so the refreshed priority already includes this use.
            CodeCompletionDataUsageCache.IncrementUsage(this.UsageName);
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
        }
    }
}
