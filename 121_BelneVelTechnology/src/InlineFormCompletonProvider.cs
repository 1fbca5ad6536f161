/*
 * Feeds inline forms into the editor's code completion list. ProvideData asks IInlineFormManager
 * for the forms available at the context's path and keeps those whose display name starts with the
 * typed filter text. It wraps each one in an InlineFormCompletionItem. When the user picks an
 * item, Complete deletes the word before the caret and hands the form's provider, command and
 * variant to InlineFormRenderer, which opens the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using JetBrains.Annotations;
using BelneVel.CoreUtil;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology.InlineFormHandling;
using BelneVel.Technology.Properties;

namespace BelneVel.Technology
{
    internal class InlineFormCompletonProvider : ICompletionDataProvider, IDisposable
    {
        private readonly IInlineFormManager inlineFormManager;

        public InlineFormCompletonProvider([NotNull] IInlineFormManager inlineFormManager)
        {
            this.inlineFormManager = inlineFormManager ?? throw new ArgumentNullException(nameof(inlineFormManager));
        }

        public IEnumerable<ICompletionData> ProvideData(CompletionScope scope, CompletionContext context)
        {
            // Without a path no forms can be looked up. Key token and directive token completions
            // get no inline forms either.
            if (context?.Path == null)
            {
                yield break;
            }

            if (context.CompletionType == CompletionType.KeyToken)
            {
                yield break;
            }

            if (context.CompletionType == CompletionType.DirectiveToken)
            {
                yield break;
            }

            IEnumerable<IInlineFormDescription> forms =
                inlineFormManager.GetAvailableInlineForms(context.Path);

            foreach (IInlineFormDescription inlineForm in forms)
            {
                // The prefix match ignores case, and an empty filter keeps every form.
                if (!inlineForm.DisplayName.StartsWith(context.FilterText, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                yield return new InlineFormCompletionItem(inlineForm);
            }
        }

        /// <summary>
        /// Standard dispose pattern. Nothing is held, so Dispose(bool) only serves as an override
        /// point for subclasses.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        internal sealed class InlineFormCompletionItem : CompletionData
        {
            private readonly IInlineFormDescription inlineForm;

            private ImageSource image;

            public InlineFormCompletionItem([NotNull] IInlineFormDescription inlineForm)
            {
                this.inlineForm = inlineForm ?? throw new ArgumentNullException(nameof(inlineForm));
                Text = inlineForm.DisplayName;
                Priority = 200;
            }

            /// <summary>
            /// The resource format string receives the display name as its single argument.
            /// </summary>
            public override object Description =>
                string.Format(Properties.Resources.InlineFormCodeCompletionDescription, Text);

            /// <summary>
            /// The bitmap is built on first access and then reused by this item.
            /// </summary>
            public override ImageSource Image => image ?? (image = Properties.Resources.SymbolInfo.ToBitmapSource());

            public override string Text { get; }

            /// <summary>
            /// Does nothing when the text area offers no TextEditor service.
            /// </summary>
            public override void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
            {
                if (!(textArea.GetService(typeof(TextEditor)) is TextEditor textEditor))
                {
                    return;
                }

                // A LandaliaTextEditor supplies its own word parts, so the word boundary matches
                // that editor's rules.
                string word = (textEditor is LandaliaTextEditor landaliaTextEditor)
                    ? textEditor.GetWordBeforeCaret(landaliaTextEditor.GetWordParts())
                    : textEditor.GetWordBeforeCaret();

                // Removes the typed word so the opened form takes its place. For example, a caret
                // at 40 with the word "Pos" deletes offsets 37 to 39.
                textEditor.Document.Replace(textEditor.CaretOffset - word.Length, word.Length, string.Empty);

                // The first delegate displays the form and the second tells the renderer whether
                // it can be opened; both use the same provider, command and variant.
                InlineFormRenderer.OpenNew(
                    textEditor,
                    t => t.DisplayInlineForm(inlineForm.Provider, inlineForm.Command, inlineForm.Variant),
                    t => t.CanOpenInlineForm(inlineForm.Provider, inlineForm.Command, inlineForm.Variant));
            }
        }
    }
}
