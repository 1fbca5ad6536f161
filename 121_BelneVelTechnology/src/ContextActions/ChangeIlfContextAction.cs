/*
 * Offers a change inline form action when four things hold: the context's editor is the current
 * editor, the controller reports inline forms as available, the caret line starts a fold or end
 * fold, and the file's technology handler has a provider. Execute moves the caret to the fold's
 * opening line, skipping marked folds in favour of their parent, and remembers where the caret
 * was. It then calls InlineFormRenderer.Change. Its completion callback puts the caret back at the
 * remembered location and tolerates failure if the text has shifted.
 */
using System;
using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.ContextActions;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Krl2.Contracts;
using BelneVel.Technology.Resources;
using KrlInfo = BelneVel.Editors.Krl.ContextActions.KrlInfo;

namespace BelneVel.Technology.ContextActions
{
    public class ChangeIlfContextAction : ContextAction
    {
        private readonly IEditorEnvironment editorEnvironment;
        [NotNull]
        private readonly IControllerInfoProvider controllerInfoProvider;
        private readonly ITechnologyHandlerManager manager;

        /// <exception cref="ArgumentNullException"/>
        public ChangeIlfContextAction(
            [NotNull] ITechnologyHandlerManager manager,
            [NotNull] IControllerInfoProvider controllerInfoProvider,
            [NotNull] IEditorEnvironment editorEnvironment)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            this.controllerInfoProvider = controllerInfoProvider ?? throw new ArgumentNullException(nameof(controllerInfoProvider));
            this.editorEnvironment = editorEnvironment ?? throw new ArgumentNullException(nameof(editorEnvironment));
        }

        public override string Id => nameof(ChangeIlfContextAction);

        public override string Title => Properties.Resources.ChangeInlineForm;

        public override object Image => TechnologyContextActionImages.InlineFormEdit;

        public override void Execute(EditorContext context)
        {
            // Without a technology handler for the file the action silently does nothing, even
            // though IsAvailable checked the same lookup earlier.
            var technologyHandler = this.manager.GetTechnologyHandler(context.Path);
            if (technologyHandler == null)
            {
                return;
            }

            // The returned value is the caret position from before the move, not the fold line, so
            // the callback can return the user to where they were.
            var caretLocation = SetCaretToRootFold(context);
            // CanChangeFold returns an object rather than a bool, and any non-null result counts
            // as able to change.
            InlineFormHandling.InlineFormRenderer.Change(context.Editor,
                t => t.ChangeFold(),
                t => t.CanChangeFold() != null,
                x =>
                {
                    this.RestoreCaretLocation(context, caretLocation);
                });
        }

        /// <summary>
        /// Every exception type is swallowed, so on failure the caret simply stays where the inline
        /// form handling left it.
        /// </summary>
        private void RestoreCaretLocation(EditorContext context, TextLocation originalCaretLocation)
        {
            try
            {
                context.Editor.TextArea.Caret.Location = originalCaretLocation;
            }
            catch
            {
                // Suppress this exception as it may happen that
                // within InlineFormHandling.CreateRichInlineFormBox
                // the changes for the InlineForms are applied
                // to unmatching text lines which will throw
                // a TextLocationOutOfRangeException when this
                // callback is enabled.
            }
        }

        /// <summary>
        /// On an end fold the matching opening fold is used, so either end of a fold resolves to
        /// the same start line; any other element yields null through the cast.
        /// </summary>
        private TextLocation SetCaretToRootFold(EditorContext context)
        {
            var krlInfo = context.GetCached<KrlInfo>();
            if (krlInfo.CurrentElement is IKrlEndFold k)
            {
                return SetCaretToFold(context, k.Fold);
            }

            return SetCaretToFold(context, krlInfo.CurrentElement as IKrlFold);
        }

        /// <summary>
        /// The fold is resolved recursively: a null fold or one with a blank value stops the walk
        /// and leaves the caret untouched, and a marked fold defers to its parent. In every case
        /// the location from before any move is returned.
        /// </summary>
        private static TextLocation SetCaretToFold(EditorContext context, IKrlFold fold)
        {
            if (string.IsNullOrWhiteSpace(fold?.Value))
            {
                return context.Editor.TextArea.Caret.Location;
            }

            if (IsHiddenFold(fold))
            {
                // A null ParentFold ends the recursion through the null check above, returning the
                // current caret location.
                return SetCaretToFold(context, fold.ParentFold);
            }

            var originalCaretLocation = context.Editor.TextArea.Caret.Location;
            context.Editor.TextArea.Caret.Line = fold.Line;

            return originalCaretLocation;
        }

        private static bool IsHiddenFold(IKrlFold fold)
        {
            // Spaces are removed before the case-insensitive search, so a value such as "; FOLD
            // PTP P1 ;%{ H }" becomes ";FOLDPTPP1;%{H}" and matches.
            return fold.Value.Replace(" ", string.Empty).IndexOf(";%{H}", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public override bool IsAvailable(EditorContext context)
        {
            if (!this.IsValidContext(context))
            {
                return false;
            }

            // Both conditions are evaluated only after the editor check, and the controller info
            // is fetched for the context's path on every call.
            return this.controllerInfoProvider.GetControllerInfo(context.Path).AreInlineFormsAvailable()
                   && IsAvailable(context.Editor, this.manager, context.Path);
        }

        private bool IsValidContext(EditorContext context)
        {
            var editor = editorEnvironment.CurrentEditor;
            if (editor == null)
            {
                return false;
            }

            // The action applies only to the editor that is currently active; a null current
            // editor makes it unavailable.
            return editor.Equals(context.Editor);
        }

        /// <summary>
        /// This is also callable from elsewhere in the assembly. Leading spaces and tabs are
        /// trimmed and the text is matched case-insensitively, so "\t;FOLD PTP" and ";ENDFOLD" both
        /// qualify. The handler lookup runs whether or not the line is a fold.
        /// </summary>
        internal static bool IsAvailable(LandaliaTextEditor editor, ITechnologyHandlerManager technologyHandlerManager,
            string filePath)
        {
            var line = editor.Document.GetLineByNumber(editor.TextArea.Caret.Line);
            var text = editor.Document.GetText(line).TrimStart(' ', '\t');

            var containsFold = text.StartsWith(";fold", StringComparison.InvariantCultureIgnoreCase) ||
                               text.StartsWith(";endfold", StringComparison.InvariantCultureIgnoreCase);

            var technologyHandler = technologyHandlerManager.GetTechnologyHandler(filePath);
            if (technologyHandler == null)
            {
                return false;
            }

            // TryGetProvider's out value is discarded; only whether a provider exists matters
            // here.
            return containsFold && technologyHandler.TryGetProvider(out _);
        }
    }
}
