using System;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using JetBrains.Annotations;
using BelneVel.Editors.Krl.CompletionData;

namespace BelneVel.Editors.Common.CodeCompletion
{
    /// <summary>
    /// Completion entry with fixed text, used both for display and for insertion. Null is rejected,
    /// and an empty string is accepted.
    /// </summary>
    public class SimpleCompletionData : CompletionData
    {
        private readonly string text;

        /// <summary>
        /// Creates a new code completion entry.
        /// </summary>
        /// <param name="text">The text displayed in the code completion window.
        /// The text will also be inserted into the document when the item is selected by default.
        /// </param>
        public SimpleCompletionData([NotNull] string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            this.text = text;
        }

        public override string Text => text;
    }
}
