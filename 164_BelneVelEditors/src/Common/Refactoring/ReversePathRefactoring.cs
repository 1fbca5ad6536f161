/*
 * Reverses the order of the statements covered by the editor selection within the current function
 * of a source or sub file. Execute takes the selected line range and collects the current
 * function's statements whose start line falls inside it. It groups those statements with
 * ManipulationFactory and reverses the order of the groups. The refactoring manager then replaces
 * the text from the first statement's start to the last statement's end with the reversed groups,
 * one per line. A selection covering fewer than two statements produces no change. The parameter
 * overloads ignore their parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using System.Text;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Manipulation;
using IRefactoring = BelneVel.Editors.Krl.Refactoring.IRefactoring<BelneVel.Editors.Common.Refactoring.IKrlContext>;
using RefactoringParameters = BelneVel.Editors.Krl.Refactoring.RefactoringParameters;

namespace BelneVel.Editors.Common.Refactoring
{
    public interface IReversePathRefactoring : IRefactoring
    {
    }

    internal class ReversePathRefactoring : IReversePathRefactoring
    {
        #region Constructors

        private readonly IRefactoringManager refactoringManager;

        public ReversePathRefactoring(IRefactoringManager refactoringManager)
        {
            this.refactoringManager = refactoringManager;
        }

        #endregion

        #region Methods

        public bool CanExecute(IKrlContext context)
        {
            // Availability depends only on the file type, not on the selection.
            return context.Path.IsSrcOrSubFile();
        }

        public bool CanExecute(IKrlContext context, Editors.Krl.Refactoring.IRefactoringParameters parameters)
        {
            return CanExecute(context);
        }

        public void Execute(IKrlContext context, Editors.Krl.Refactoring.IRefactoringParameters parameters)
        {
            var textEditor = context.GetService<TextEditor>();
            var selection = GetSelectionInfo(textEditor);
            var selectedStatements = GetSelectedStatements(context, selection);
            var firstStatement = selectedStatements.FirstOrDefault();
            var lastStatement = selectedStatements.LastOrDefault();

            // Nothing is done when no statement, or only one, is selected, since reversing would
            // change nothing.
            if (firstStatement == null || lastStatement == null || Equals(firstStatement, lastStatement))
            {
                return;
            }

            // These offsets only serve to compute the replaced length.
            var start = textEditor.Document.GetOffset(firstStatement.Line, firstStatement.Column);
            var end = textEditor.Document.GetOffset(lastStatement.Line, lastStatement.EndColumn);

            // The groups are reversed as units, so statements inside one group keep their relative
            // order.
            var statementGroups = new ManipulationFactory().CreateStatementGoups(selectedStatements).Reverse().ToList();

            // The replacement is anchored at the first statement's line and column and covers end
            // - start characters of the original text.
            refactoringManager.MakeChange(new ReplaceChange(firstStatement.GetPath(), firstStatement.Line, firstStatement.Column, end - start, GetCode(statementGroups)));
        }

        public void Execute(IKrlContext context)
        {
            Execute(context, new RefactoringParameters());
        }

        private static IList<IKrlStatement> GetSelectedStatements(IKrlContext context, SelectionInfo selection)
        {
            IList<IKrlStatement> result = new List<IKrlStatement>();
            foreach (var statement in context.CurrentFunction.Statements)
            {
                // Only a statement's start line is tested. A statement that begins above the
                // selection is excluded even if it ends inside it.
                if (statement.Line >= selection.StartLine && statement.Line <= selection.EndLine)
                {
                    result.Add(statement);
                }
            }
            return result;
        }

        public void Execute()
        {
            Execute(refactoringManager.CurrentContext<IKrlContext>());
        }

        public void Execute(Editors.Krl.Refactoring.IRefactoringParameters parameters)
        {
            // The given parameters are not forwarded; this behaves like the parameterless Execute.
            Execute(refactoringManager.CurrentContext<IKrlContext>());
        }

        /// <summary>
        /// AppendLine puts each group on its own line, so the generated text also ends with a line
        /// break.
        /// </summary>
        private string GetCode(IList<StatementGroup> movements)
        {
            var code = new StringBuilder();
            foreach (var statementGroup in movements)
            {
                code.AppendLine(statementGroup.ToKrl());
            }

            return code.ToString();
        }

        private SelectionInfo GetSelectionInfo(TextEditor textEditor)
        {
            var textEditorSelection = textEditor.TextArea.Selection;
            var line1 = textEditorSelection.StartPosition.Line;
            var line2 = textEditorSelection.EndPosition.Line;
            // Min and Max normalise a selection made upward, where the end position lies before
            // the start.
            return new SelectionInfo { StartLine = Math.Min(line1, line2), EndLine = Math.Max(line1, line2) };
        }

        #endregion

        #region  Nested Classes

        /// <summary>
        /// An inclusive range of selected line numbers, with StartLine never greater than EndLine.
        /// </summary>
        private class SelectionInfo
        {
            #region  Properties

            public int EndLine { get; set; }

            public int StartLine { get; set; }

            #endregion
        }

        #endregion
    }
}
