/*
 * Offers an editor action that wraps the KRL assignment under the caret in an ON_ERROR_PROCEED
 * guard followed by an error-number check. The check is inserted as an editable snippet that
 * replaces the assignment's line. The public constructor builds the root action, whose change
 * emits an IF $ERR.NUMBER block. GetChildActions yields one child, built through the private
 * constructor, whose change emits an ;ASSERT comment line instead. Both actions share
 * GetAssignment to find the target and IsAvailable to hide themselves when the assignment is
 * already guarded. Execute passes the built change to the refactoring manager.
 */
using System;
using System.Collections.Generic;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

using JetBrains.Annotations;
using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Krl.ContextActions
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    public class CheckForError : ContextAction
    {
        /// <summary>
        /// Only the public constructor sets this, so a child built through the private constructor
        /// stays false and yields no further children; nesting stops after one level.
        /// </summary>
        private readonly bool isRootAction;

        public CheckForError([NotNull] IRefactoringManager refactoringManager)
            : this(refactoringManager, "CheckForError", Editors.Properties.Resources.CheckForError, CreateDefaultChange)
        {
            isRootAction = true;
        }

        private CheckForError([NotNull] IRefactoringManager refactoringManager, [NotNull] string id, [NotNull] string title, [NotNull] Func<IKrlAssignment, ChangeBase> createChange)
        {
            RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Title = title ?? throw new ArgumentNullException(nameof(title));
            CreateChange = createChange ?? throw new ArgumentNullException(nameof(createChange));
        }

        public override int Priority => int.MinValue + 2000;

        public override string Id { get; }

        public override string Title { get; }

        /// <summary>
        /// Set per instance: CreateDefaultChange for the root, or an AssertErrorNumber lambda for
        /// the child. Execute calls it with the located assignment.
        /// </summary>
        [NotNull]
        internal Func<IKrlAssignment, ChangeBase> CreateChange { get; }

        [NotNull]
        internal IRefactoringManager RefactoringManager { get; }

        public override void Execute(EditorContext context)
        {
            IKrlAssignment assignment = GetAssignment(context);

            // Returns without making any change when the caret is neither on an assignment nor
            // inside one.
            if (assignment == null)
            {
                return;
            }

            RefactoringManager.MakeChange(CreateChange(assignment), true);
        }

        public override IEnumerable<IContextAction> GetChildActions(EditorContext context)
        {
            if (isRootAction)
            {
                // The child reuses this instance's refactoring manager and pre-fills 1422 as the
                // editable error number.
                yield return new CheckForError(RefactoringManager, "AssertErrorNumber", "Assert error number", a => AssertErrorNumber(a, 1422));
            }
        }

        public override bool IsAvailable(EditorContext context)
        {
            try
            {
                IKrlAssignment assignment = GetAssignment(context);

                if (assignment == null)
                {
                    return false;
                }

                // Hides the action when the statement before the assignment is already an
                // ON_ERROR_PROCEED, so an assignment is not wrapped twice. Any exception while
                // inspecting the model also yields false.
                return !(assignment.Previous is IKrlOnErrorProceed);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ChangeBase AssertErrorNumber([NotNull] IKrlAssignment assignment, int errorNumber)
        {
            // Column is treated as 1-based: an assignment at column 5 gives four spaces, and that
            // indent is repeated on every emitted line.
            string indent = "".PadRight(assignment.Column - 1);

            Snippet snippet = new Snippet();

            snippet.Elements.Add(new SnippetTextElement { Text = indent + "ON_ERROR_PROCEED" + Environment.NewLine });

            snippet.Elements.Add(new SnippetTextElement { Text = indent + assignment.ToKrl() + Environment.NewLine });
            snippet.Elements.Add(new SnippetTextElement { Text = indent + ";ASSERT $ERR.NUMBER == " });
            // The number is a replaceable element the user can overtype; the caret element after
            // it places the cursor at the end of the snippet.
            snippet.Elements.Add(new SnippetReplaceableTextElement { Text = $"{errorNumber}" });
            snippet.Elements.Add(new SnippetCaretElement());

            // Inserts at the assignment's line, column 1. ReplaceLine makes the snippet replace
            // the original line, which is why the snippet re-emits the assignment through ToKrl.
            return new InsertSnippetChange(assignment.GetPath(), assignment.Line, 1, snippet)
            {
                ReplaceLine = true,
                AutoLineInsertion = false
            };
        }

        private static ChangeBase CreateDefaultChange([NotNull] IKrlAssignment assignment)
        {
            string indent = "".PadRight(assignment.Column - 1);

            Snippet snippet = new Snippet();

            snippet.Elements.Add(new SnippetTextElement { Text = indent + "ON_ERROR_PROCEED" + Environment.NewLine });

            snippet.Elements.Add(new SnippetTextElement { Text = indent + assignment.ToKrl() + Environment.NewLine });
            // For an assignment at column 3 whose ToKrl text is x = 1, the snippet yields the
            // lines "  ON_ERROR_PROCEED", "  x = 1", "  IF $ERR.NUMBER == 1422 THEN", "
            // ;handle error here" and "  ENDIF".
            snippet.Elements.Add(new SnippetTextElement { Text = indent + "IF $ERR.NUMBER == " });
            snippet.Elements.Add(new SnippetReplaceableTextElement { Text = "1422" });
            snippet.Elements.Add(new SnippetTextElement { Text = " THEN" + Environment.NewLine + indent + "   " });
            snippet.Elements.Add(new SnippetReplaceableTextElement { Text = ";handle error here" });
            snippet.Elements.Add(new SnippetTextElement { Text = Environment.NewLine + indent + "ENDIF" });
            snippet.Elements.Add(new SnippetCaretElement());

            return new InsertSnippetChange(assignment.GetPath(), assignment.Line, 1, snippet)
            {
                ReplaceLine = true,
                AutoLineInsertion = false
            };
        }

        private IKrlAssignment GetAssignment(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            // The caret's element may be the assignment itself or a node inside it; the fallback
            // walks up to the nearest enclosing assignment and yields null when there is none.
            IKrlAssignment assignment = krlInfo.CurrentElement as IKrlAssignment;

            return assignment ?? krlInfo.CurrentElement?.GetParentNode<IKrlAssignment>();
        }
    }
}
