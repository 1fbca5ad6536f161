/*
 * Suggests dropping comparisons that leave a boolean unchanged: equal to a constant true, or not
 * equal to a constant false. Every IKrlExpression in each source function is visited. An Equal
 * operator is checked for a constant true and a NotEqual one for a constant false, first on the
 * right operand and then on the left. The reported span covers only the operator and the constant,
 * and Userdata carries the expression and line for later use.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    [System.Runtime.InteropServices.Guid("56F7E3DF-23FB-46C6-86DE-F88D04A84875")]
    public class ExpressionAnalyser : BackgroundFileAnalyser
    {
        internal const string RedundantBoolCompare = "RedundantBoolCompare";

        private readonly Dictionary<string, AnalyserResultType> defaultIds;


        public ExpressionAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>()
            {
                { RedundantBoolCompare, AnalyserResultType.Suggestion | AnalyserResultType.Unused }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new ExpressionAnalyser();
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            // With the rule switched off, no function is visited.
            if (this.IsSuppressed(RedundantBoolCompare))
            {
                return;
            }

            foreach (IKrlFunction function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        /// <summary>
        /// The caller supplies the span as column and endColumn, and value fills the message with
        /// the constant being compared.
        /// </summary>
        private void AddResult(IKrlExpression expression, int column, int endColumn, bool value)
        {
            AnalyserResult result = new AnalyserResult(this, RedundantBoolCompare)
            {
                Line = expression.Line,
                Column = column,
                Length = endColumn - column,
                Message = string.Format(AnalyserResources.RedundantBooleanComparison, value),
                Path = expression.GetPath(),
                Node = expression
            };

            // ModifierId and Root both hold the compared expression, SuppressCommentLine its line,
            // and messageId the rule id.
            result.Userdata.Add("ModifierId", expression);
            result.Userdata.Add("SuppressCommentLine", expression.Line);
            result.Userdata.Add("messageId", RedundantBoolCompare);
            result.Userdata["Root"] = expression;

            this.AddResult(result);
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            function.Visit<IKrlExpression>(this.VisitExpression);
        }

        private void CheckFor(IKrlExpression expression, bool value)
        {
            if (this.IsSuppressed(this.GetComment(expression), RedundantBoolCompare))
            {
                return;
            }

            // When an operand consists of a single null term, the whole comparison is skipped.
            if (this.IsInvalidExpression(expression))
            {
                return;
            }

            // A constant on the right is marked from the end of the left operand to the end of the
            // constant. With a at columns 1 to 2 and the constant at 6 to 10, Column is 2 and
            // Length is 8.
            if (expression.RightOperand.TryGetConstantBoolean(out bool boolValue) && boolValue == value)
            {
                int endColumn = expression.RightOperand.EndColumn;

                this.AddResult(expression, this.ComputeEndColumn(expression.LeftOperand), endColumn, value);
            }
            else
            {
                // The left operand is tried only when the right one doesn't match. The span then
                // runs from the start of the constant to the start of the right operand, which
                // covers the constant and the operator.
                if (expression.LeftOperand.TryGetConstantBoolean(out boolValue) && boolValue == value)
                {
                    this.AddResult(expression, expression.LeftOperand.Column, expression.RightOperand.Column, value);
                }
            }
        }

        private bool IsInvalidExpression(IKrlExpression expression)
        {
            if (this.IsInvalidExpression(expression.LeftOperand))
            {
                return true;
            }

            if (this.IsInvalidExpression(expression.RightOperand))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An operand counts as invalid only when it has exactly one term and that term is null;
        /// any other number of terms passes.
        /// </summary>
        private bool IsInvalidExpression(IKrlLogicalExpression expression)
        {
            IKrlTerm[] terms = expression.GetAllTerms().ToArray();

            if (terms.Length == 1)
            {
                if (terms[0] is null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds where the left operand ends. That is the end of the expression returned by
        /// GetInnerEmbracedExpression, otherwise the end of the last member in an identifier's
        /// path, otherwise the operand's own EndColumn.
        /// </summary>
        private int ComputeEndColumn(IKrlLogicalExpression expression)
        {
            IKrlExpression innerEmbracedExpression = expression.GetInnerEmbracedExpression();
            if (innerEmbracedExpression != null)
            {
                return innerEmbracedExpression.EndColumn;
            }

            if (expression.TryGetIdentifierReference(out IKrlIdentifierReference variable))
            {
                if (variable.HasPath())
                {
                    IKrlMemberPath lastInPath = variable.Path.Last();
                    return lastInPath.EndColumn;
                }
            }

            return expression.EndColumn;
        }

        private void VisitExpression(IKrlExpression expression)
        {
            // Without a right operand there is no comparison to inspect, and left operands for
            // which IsEmptyAddition holds are skipped as well.
            if (expression.RightOperand is null)
            {
                return;
            }

            if (expression.LeftOperand.IsEmptyAddition())
            {
                return;
            }

            // Any operator other than Equal or NotEqual produces nothing.
            if (expression.Operator.OperatorType == EqualityOperatorType.Equal)
            {
                this.CheckFor(expression, true);
            }

            if (expression.Operator.OperatorType == EqualityOperatorType.NotEqual)
            {
                this.CheckFor(expression, false);
            }
        }
    }
}
