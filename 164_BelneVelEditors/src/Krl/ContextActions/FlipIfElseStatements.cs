/*
 * Swaps the branches of the IF statement under the caret and negates its condition. Execute
 * removes the original lines from IF to ENDIF and inserts the text built by CreateInvertedIf. That
 * text moves the ELSE statements into the THEN part and the THEN statements after ELSE, is
 * formatted, and is indented like the original IF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using ICSharpCode.AvalonEdit.Document;
using StringBuilder = System.Text.StringBuilder;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class FlipIfElseStatements : ContextAction
    {
        public FlipIfElseStatements(IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager;
        }

        public override String Id => nameof(FlipIfElseStatements);

        public override String Title => Editors.Properties.Resources.FlipIfElseStatements;

        private IRefactoringManager RefactoringManager { get; set; }

        public override void Execute(EditorContext context)
        {
            IKrlIf ifStatement = GetIfStatement(context);
            if (ifStatement == null)
            {
                return;
            }

            var changes = new List<Common.Refactoring.ChangeBase>();
            // The two changes work as a pair: the old block's lines are removed, and the rebuilt
            // block is inserted at the line before them.
            var removeChange = new RemoveLinesChange(context.Editor.FilePath, ifStatement.Line, ifStatement.EndIf.Line);
            changes.Add(removeChange);
            var ifText = CreateInvertedIf(context, ifStatement);
            var insertChange = new InsertLineChange(context.Editor.FilePath, ifStatement.Line - 1, ifText, true);
            changes.Add(insertChange);
            RefactoringManager.MakeChanges(changes, true, false);
        }

        public override Boolean IsAvailable(EditorContext context)
        {
            return GetIfStatement(context) != null;
        }

        private static String CreateInvertedIf(EditorContext context, IKrlIf originalIf)
        {
            var thenBlock = originalIf.Then;
            var elseBlock = originalIf.Else;
            var ifBuilder = new StringBuilder();
            // For example, IF A THEN x ELSE y ENDIF becomes an IF on the negation of A, then y,
            // ELSE, x, ENDIF.
            ifBuilder.AppendLine($"IF {originalIf.Expression.CreateInvertedExpression().ToKrl()} THEN");
            if (elseBlock != null && elseBlock.Statements.Count > 0)
            {
                foreach (var statement in elseBlock.GetStatements())
                {
                    ifBuilder.AppendLine(statement.ToKrl());
                }
            }

            // ELSE is written only when the original THEN part had statements. An IF without ELSE
            // therefore becomes one with an empty THEN part and the old body under ELSE.
            if (thenBlock != null && thenBlock.Statements.Count > 0)
            {
                ifBuilder.AppendLine("ELSE");
                foreach (var statement in thenBlock.GetStatements())
                {
                    ifBuilder.AppendLine(statement.ToKrl());
                }
            }

            ifBuilder.Append("ENDIF");
            var ifText = ifBuilder.ToString();
            var textDoc = new TextDocument(ifText);
            // The editor's own formatter is preferred; the fallback uses the editor's indentation
            // string and removes empty lines.
            IDocumentFormatter formatter = context.Editor.Formatter;
            if (formatter == null)
            {
                formatter = new KrlFormatter
                {
                    IndentString = context.Editor.Options.IndentationString,
                    RemoveEmptyLinesWhenFormatting = true
                };
            }

            formatter.Format(textDoc, context.Path);
            var document = context.Editor.Document;
            var line = document.GetLineByNumber(originalIf.Line);
            // The leading whitespace of the original IF line is put before each formatted line, so
            // the rebuilt block keeps its place in the enclosing code.
            var whiteSpace = TextUtilities.GetWhitespaceAfter(document, line.Offset);
            var whiteSpaceText = document.GetText(whiteSpace);
            foreach (var ifLine in textDoc.Lines)
            {
                textDoc.Insert(ifLine.Offset, whiteSpaceText);
            }

            return textDoc.GetText(0, textDoc.TextLength);
        }

        /// <summary>
        /// Returns the current element when it is itself an IF. Otherwise it returns an enclosing
        /// IF only if that IF starts on the element's line, as with a caret in the condition. A
        /// caret inside a branch body yields null.
        /// </summary>
        private IKrlIf GetIfStatement(EditorContext context)
        {
            var info = context.GetCached<KrlInfo>();
            if (info == null)
            {
                return null;
            }

            if (info.CurrentElement is IKrlIf)
            {
                return info.CurrentElement as IKrlIf;
            }

            var parent = info.CurrentElement?.GetParentNode<IKrlIf>();
            return parent != null && parent.Line == info.CurrentElement?.Line ? parent : null;
        }
    }
}
