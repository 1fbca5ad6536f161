/*
 * Deletes the constant TRUE/FALSE operand and its comparison operator from "RedundantBoolCompare"
 * results. It can do this for one occurrence, for every occurrence in the same function, or for
 * every occurrence in the file. ProvideResolutions builds a parent "Remove" resolution with two
 * child resolutions, and Solve dispatches on the resolution Id. Every variant gets its text edits
 * from ComputeChangesForResult, which cuts the span between the kept operand and the constant.
 * When the comparison is bracketed around a simple operand, it also replaces each bracket with a
 * space or with nothing, depending on adjacent operators and IF/RETURN keywords.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Removes redundant expressions 'a == TRUE' or 'a == FALSE'
    /// </summary>
    [AnalyserId("RedundantBoolCompare")]
    internal class RemoveRedundantBoolComparison : QuickFixResolverBase
    {
        public RemoveRedundantBoolComparison(Common.Contracts.IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            // Without an expression node there is nothing to edit, so no resolution is offered.
            if (!result.ContainsNode<IKrlExpression>())
            {
                return Array.Empty<Resolution>();
            }

            var remove = new Resolution(this, "Remove", result, Resources.RemoveRedundantComparison);
            // Both children share the parent's result; Solve tells the three apart only by Id.
            remove.ChildResolutions.Add(new Resolution(this, "RemoveInFunction", result, Resources.RemoveRedundantComparisonInFunction));
            remove.ChildResolutions.Add(new Resolution(this, "RemoveInFile", result, Resources.RemoveAllRedundantComparisonInFile));

            return new Resolution[] { remove };
        }

        public override bool Solve(Resolution resolution)
        {
            switch (resolution.Id)
            {
                case "Remove":
                    return Remove(resolution);

                case "RemoveInFunction":
                    return RemoveInFunction(resolution.Result);

                case "RemoveInFile":
                    return RemoveInFile(resolution);
            }

            // Any other Id returns false without changes.
            return false;
        }

        private bool Remove(Resolution resolution)
        {
            var changes = ComputeChangesForResult(resolution.Result);

            // An empty list, for example when neither operand is a constant boolean, returns false
            // so that no empty change set reaches the manager.
            if (changes.Count == 0)
            {
                return false;
            }

            RefactoringManager.MakeChanges(changes, makeMultiChanges: false, rehighlightAfterChange: true);

            return true;
        }

        private bool RemoveInFile(Resolution resolution)
        {
            // Gathers the results that this result returns for its own analyser Id and flattens
            // the edits of each into one array, applied as a single multi-change.
            var changes = resolution.Result.GetResults(resolution.Result.Id)
                                    .SelectMany(ComputeChangesForResult)
                                    .ToArray();

            if (changes.Length == 0)
            {
                return false;
            }

            RefactoringManager.MakeChanges(changes, makeMultiChanges: true, rehighlightAfterChange: true);

            return true;
        }

        private bool RemoveInFunction(AnalyserResult result)
        {
            // The function enclosing the clicked result is the filter key; a node outside any
            // function returns false.
            var expression = result.GetNode<IKrlNode>();
            var function = expression?.GetParentNode<IKrlFunction>();
            if (function is null)
            {
                return false;
            }

            // Results without a node or without an enclosing function never equal the non-null
            // function, so they drop out of the filter.
            var changes = result.GetResults(result.Id)
                                .Where(x => Equals(x.GetNode<IKrlNode>()?.GetParentNode<IKrlFunction>(), function))
                                .SelectMany(ComputeChangesForResult)
                                .ToArray();

            if (changes.Length == 0)
            {
                return false;
            }

            RefactoringManager.MakeChanges(changes, makeMultiChanges: true, rehighlightAfterChange: true);

            return true;
        }

        /// <summary>
        /// All edits use expression.Line with column offsets, so the comparison is handled as lying
        /// on one line. Trace, assuming EndColumn is one past the last character (as the
        /// closing-bracket offset EndColumn - 1 implies): in "(a == TRUE)" starting at column 10, a
        /// ends at 12 and TRUE ends at 20. That removes 8 characters, " == TRUE", and then replaces
        /// the brackets at 10 and 20.
        /// </summary>
        private static IList<ChangeBase> ComputeChangesForResult(AnalyserResult result)
        {
            var expression = result.GetNode<IKrlExpression>();
            if (expression is null)
            {
                return Array.Empty<ChangeBase>();
            }

            // The capacity of 3 covers the operand removal plus the two bracket edits.
            var list = new List<ChangeBase>(3);

            // An expression without a right operand is not a comparison, so no edits are produced.
            if (expression.RightOperand is null)
            {
                return list;
            }

            if (expression.RightOperand.IsConstantBoolean())
            {
                // GetEndColumn is used so that a bracketed or dotted left operand is cut after its
                // real last character.
                var column = GetEndColumn(expression.LeftOperand);
                var length = expression.RightOperand.EndColumn - column;

                list.Add(new ReplaceChange(result.Path, expression.Line, column, length, string.Empty));
            }
            else if (expression.LeftOperand.IsConstantBoolean())
            {
                // When the constant is on the left, the cut runs from the constant's start to the
                // right operand's start, so "TRUE == b" loses "TRUE == ".
                var column = expression.LeftOperand.Column;
                var length = expression.RightOperand.Column - column;

                list.Add(new ReplaceChange(result.Path, expression.Line, column, length, string.Empty));
            }
            else
            {
                return list;
            }

            // Brackets are dropped only when the kept operand is a call or an identifier
            // reference, so "(a == TRUE)" can become plain "a".
            if (CanBracesBeRemoved(expression))
            {
                list.Add(new ReplaceChange(result.Path, expression.Line, expression.Column, 1, ComputeBraceBeginReplacement(expression)));
                list.Add(new ReplaceChange(result.Path, expression.Line, expression.EndColumn - 1, 1, ComputeBraceEndReplacement(expression)));
            }

            return list;
        }

        /// <summary>
        /// Requires the expression itself to be an IKrlExpressionWithBrackets and one side to be a
        /// constant boolean with the other side simple.
        /// </summary>
        private static bool CanBracesBeRemoved(IKrlExpression expression)
        {
            if (expression is IKrlExpressionWithBrackets)
            {
                if (expression.RightOperand.IsConstantBoolean() && IsSimpleOperand(expression.LeftOperand))
                {
                    return true;
                }
                else if (expression.LeftOperand.IsConstantBoolean() && IsSimpleOperand(expression.RightOperand))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsSimpleOperand(IKrlLogicalExpression expression)
        {
            if (expression.IsCall())
            {
                return true;
            }

            if (expression.IsIdentifierReference())
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Prefers the end of an embraced inner expression, then the end of the last path segment
        /// of an identifier reference, and otherwise the operand's own EndColumn.
        /// </summary>
        private static int GetEndColumn(IKrlLogicalExpression logicalExpression)
        {
            var innerExpression = logicalExpression.GetInnerEmbracedExpression();
            if (innerExpression != null)
            {
                return innerExpression.EndColumn;
            }

            if (logicalExpression.TryGetIdentifierReference(out var idref) && idref.HasPath())
            {
                return idref.Path.Last().EndColumn;
            }

            return logicalExpression.EndColumn;
        }

        /// <summary>
        /// Returns a space when an operator ends exactly where the opening bracket starts, so "x
        /// AND(a == TRUE)" keeps "x AND a". It also returns a space when the bracket directly
        /// follows IF (+2) or RETURN (+6) on the same line; otherwise it returns nothing. For
        /// example, with IF at column 5, a bracket at 7 turns "IF(" into "IF ".
        /// </summary>
        private static string ComputeBraceBeginReplacement(IKrlExpression expression)
        {
            if (GetPreviousAdjacentOperator(expression) != null)
            {
                return " ";
            }

            var ifExpression = expression.GetParentNode<IKrlIf>();
            if (ifExpression != null
                && ifExpression.Line == expression.Line)
            {
                if (ifExpression.Column + 2 != expression.Column)
                {
                    return string.Empty;
                }

                return " ";
            }

            var returnExpression = expression.GetParentNode<IKrlReturn>();
            if (returnExpression != null
                && returnExpression.Line == expression.Line)
            {
                if (returnExpression.Column + 6 != expression.Column)
                {
                    return string.Empty;
                }

                return " ";
            }

            return string.Empty;
        }

        /// <summary>
        /// The closing counterpart returns a space when an operator begins at the expression's end,
        /// or when the enclosing IF's THEN keyword starts there, so "...)THEN" becomes "... THEN".
        /// </summary>
        private static string ComputeBraceEndReplacement(IKrlExpression expression)
        {
            if (GetNextAdjacentOperator(expression) != null)
            {
                return " ";
            }

            var ifExpression = expression.GetParentNode<IKrlIf>();
            if (ifExpression is null
                || ifExpression.Then.Column != expression.EndColumn)
            {
                return string.Empty;
            }

            return " ";
        }

        /// <summary>
        /// Matches only an operator that begins at the expression's EndColumn, that is, one
        /// touching the closing bracket with no whitespace in between.
        /// </summary>
        private static IKrlNode GetNextAdjacentOperator(IKrlExpression expression)
        {
            var logicalExpression = expression.GetParentNode<IKrlLogicalExpression>();
            if (logicalExpression != null)
            {
                foreach (var op in logicalExpression.Operators)
                {
                    if (op.Column == expression.EndColumn)
                    {
                        return op;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches only an operator whose EndColumn equals the expression's start column, that is,
        /// one touching the opening bracket.
        /// </summary>
        private static IKrlNode GetPreviousAdjacentOperator(IKrlExpression expression)
        {
            var logicalExpression = expression.GetParentNode<IKrlLogicalExpression>();
            if (logicalExpression != null)
            {
                foreach (var op in logicalExpression.Operators)
                {
                    if (expression.Column == op.EndColumn)
                    {
                        return op;
                    }
                }
            }

            return null;
        }
    }
}
