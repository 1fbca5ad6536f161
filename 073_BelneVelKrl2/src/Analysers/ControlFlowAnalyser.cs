/*
 * Warns about conditions in source and sub files whose boolean result is already fixed by what is
 * known about the variables at that point. Each function gets a VariableScope seeded from its
 * leading declarations. Its statements are then walked in order: assignments set known values,
 * calls clear values passed to out parameters, triggers mark their target dynamic, and nested
 * blocks or switch bodies mark every variable they may write as unknown. An IF condition is
 * checked first against the valid range of a variable compared with an integer. If that gives no
 * answer, the condition or its operands are evaluated. RangeBuilder and IfScopeInitializer then
 * derive scopes for the THEN and ELSE branches, and Promote merges them back into the outer scope.
 * The scope is changed as the walk goes on, so statement order decides what is known at each
 * condition.
 */
namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Analysers.ControlFlow;
    using BelneVel.Krl2.ControlFlow;
    using Contracts;
    using Interfaces;
    using ObjectModel;

    using Range = BelneVel.Krl2.ControlFlow.Range;

    public class ControlFlowAnalyser : BackgroundFileAnalyser
    {
        /// <summary>
        /// Result id; it keys the default severities, the suppression check and every
        /// AnalyserResult this class creates.
        /// </summary>
        internal const string ConstantExpressionValue = "ConstantExpressionValue";

        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ControlFlowAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { ConstantExpressionValue, AnalyserResultType.Warning },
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
            // Only the Src and Sub flags are set, so this analyser has no dat file handling.
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new ControlFlowAnalyser();
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            // When the id is suppressed for the whole analyser, no function is walked.
            if (this.IsSuppressed(ConstantExpressionValue))
            {
                return;
            }

            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        /// <summary>
        /// Assignments whose target the scope cannot resolve are ignored. A failed evaluation
        /// clears the value and marks the variable unknown, so later conditions are not judged on a
        /// value it no longer holds.
        /// </summary>
        private static void ProcessAssignment(VariableScope scope, IKrlAssignment assignment)
        {
            if (scope.TryGetOrCreateVariable(assignment.IdReference, out Variable variable))
            {
                var evaluationValue = scope.Evaluate(assignment.Expression);
                if (evaluationValue.Succeeded())
                {
                    variable.Value = evaluationValue.Value;
                }
                else
                {
                    variable.Value = null;
                    variable.State = VariableStates.Unknown;
                }
            }
        }

        /// <summary>
        /// The boolean is also stored under "ConstantValue" in Userdata, next to the formatted
        /// message.
        /// </summary>
        private void AddResult(IKrlNode expressionOrPart, bool value)
        {
            var result = new AnalyserResult(this, ConstantExpressionValue)
            {
                Line = expressionOrPart.Line,
                Column = expressionOrPart.Column,
                Message = string.Format(AnalyserResources.ConstantExpressionValue, value),
                Length = expressionOrPart.EndColumn - expressionOrPart.Column,
                Path = expressionOrPart.GetPath(),
                Node = expressionOrPart,
            };

            result.Userdata["ConstantValue"] = value;
            this.AddResult(result);
        }

        private void AnalyseExpression(
            IKrlExpression expression,
            VariableScope scope)
        {
            // The range check runs first; plain evaluation runs only when it gives no answer, so
            // one condition is reported at most once here.
            var constantBoolean = this.CheckConstraints(expression, scope);
            if (constantBoolean != null)
            {
                var result = new AnalyserResult(this, ConstantExpressionValue)
                {
                    Line = expression.Line,
                    Column = expression.Column,
                    Message = string.Format(AnalyserResources.ConstantExpressionValue, constantBoolean.Value),
                    Length = expression.EndColumn - expression.Column,
                    Path = expression.GetPath(),
                    Node = expression,
                };

                result.Userdata["ConstantValue"] = constantBoolean.Value;
                this.AddResult(result);
            }
            else
            {
                this.CheckForConstantExpressions(expression, scope);
            }
        }

        /// <summary>
        /// The scope is built from the declarations at the top of the function before any statement
        /// is analysed.
        /// </summary>
        private void AnalyseFunction(IKrlFunction function)
        {
            var scope = this.BuildVariableInfo(function);
            this.AnalyseStatements(function.Statements, scope);
        }

        private void AnalyseStatements(
            IEnumerable<IKrlStatement> statements,
            VariableScope scope)
        {
            // Each test is separate, so a statement that matches several of these interfaces goes
            // through every matching handler, in this order.
            foreach (var statement in statements)
            {
                if (statement is IKrlAssignment assignment)
                {
                    ProcessAssignment(scope, assignment);
                }

                if (statement is IKrlCall call)
                {
                    ProcessCall(scope, call);
                }

                if (statement is IKrlTrigger trigger)
                {
                    ProcessTrigger(scope, trigger);
                }

                if (statement is IKrlIf ifStatement)
                {
                    this.ProcessIfStatement(scope, ifStatement);
                }

                if (statement is IStatementContainer statementContainer)
                {
                    // Statements inside containers are not searched for constant conditions; the
                    // only effect is that variables they may write become unknown in the current
                    // scope.
                    ProcessNestedStatements(statementContainer.Statements, scope);
                }

                if (statement is IKrlSwitchStatement switchStatement)
                {
                    ProcessSwitchStatement(switchStatement, scope);
                }
            }
        }

        /// <summary>
        /// Only declarations at the start of the function are added. Empty lines, folds, fold ends
        /// and signal declarations are stepped over, and the first other statement ends the scan,
        /// so later declarations are not seeded here.
        /// </summary>
        private VariableScope BuildVariableInfo(IKrlFunction function)
        {
            var scope = new VariableScope(function.GetSignatureString());
            foreach (var statement in function.Statements)
            {
                if (statement is IVariableDeclaration variableDeclaration)
                {
                    scope.Add(variableDeclaration);
                    continue;
                }

                if (!this.IsIgnorable(statement))
                {
                    break;
                }
            }

            return scope;
        }

        private bool? CheckConstraints(
            IKrlExpression expression,
            VariableScope scope)
        {
            // Each comparison gets two checks. The first is used when the variable is the left
            // operand. The second is the mirrored check for a variable on the right: for "5 < x"
            // the test becomes x > 5, so Less pairs with GreaterThan.
            switch (expression.Operator.OperatorType)
            {
                case EqualityOperatorType.None:
                    // Without a comparison operator, only a parenthesised inner expression is
                    // examined, recursively through this method.
                    return CheckForEmbracedExpression(expression, scope);
                case EqualityOperatorType.Equal:
                    return CheckConstraints(
                        scope,
                        expression,
                        this.EqualTo,
                        this.EqualTo);
                case EqualityOperatorType.NotEqual:
                    return CheckConstraints(
                        scope,
                        expression,
                        this.NotEqualTo,
                        this.NotEqualTo);
                case EqualityOperatorType.Less:
                    return CheckConstraints(
                        scope,
                        expression,
                        this.LessThan,
                        this.GreaterThan);
                case EqualityOperatorType.LessEqual:
                    return CheckConstraints(
                        scope,
                        expression,
                        this.LessOrEqualThan,
                        this.GreaterOrEqualThan);
                case EqualityOperatorType.Greater:
                    return CheckConstraints(
                        scope,
                        expression,
                        this.GreaterThan,
                        this.LessThan);
                case EqualityOperatorType.GreaterEqual:
                    return CheckConstraints(
                        scope,
                        expression,
                        this.GreaterOrEqualThan,
                        this.LessOrEqualThan);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A variable on the left with an integer on the right is tried first; the swapped
        /// arrangement is tried only if that fails. Null means the comparison cannot be decided
        /// from the ranges.
        /// </summary>
        private bool? CheckConstraints(
            VariableScope scope,
            IKrlExpression expression,
            Func<Range, int, bool?> left,
            Func<Range, int, bool?> right)
        {
            var leftVariable = GetVariable(scope, expression.LeftOperand);
            if (leftVariable != null && this.TryEvaluate(scope, expression.RightOperand, out int value))
            {
                return left(leftVariable.ValidRange, value);
            }

            var rightVariable = GetVariable(scope, expression.RightOperand);
            if (rightVariable != null && this.TryEvaluate(scope, expression.LeftOperand, out int rightValue))
            {
                return right(rightVariable.ValidRange, rightValue);
            }

            return null;
        }

        /// <summary>
        /// A successful evaluation is reported only when it yields a bool; other result types are
        /// dropped silently. A failed evaluation descends into the left and right operands.
        /// </summary>
        private void CheckForConstantExpressions(
            IKrlExpression expression,
            VariableScope scope)
        {
            var evaluationValue = scope.Evaluate(expression);
            if (evaluationValue.Succeeded())
            {
                if (evaluationValue.Value is bool value)
                {
                    this.AddResult(expression, value);
                }
            }
            else
            {
                this.CheckOperandsForConstantExpressions(expression, scope);
            }
        }

        private void CheckForConstantExpressions(
            IKrlLogicalExpression expression,
            VariableScope scope)
        {
            var evaluationValue = scope.Evaluator.Evaluate(expression);
            if (evaluationValue.Succeeded())
            {
                if (evaluationValue.Value is bool value)
                {
                    // Expressions for which IsConstantBoolean holds are not reported even though
                    // they evaluate to a bool.
                    if (!expression.IsConstantBoolean())
                    {
                        this.AddResult(expression, value);
                    }
                }
            }
            else if (expression.Operands.Count > 1)
            {
                foreach (var operand in expression.Operands)
                {
                    this.CheckForConstantExpressions(operand, scope);
                }
            }
        }

        /// <summary>
        /// Additions are evaluated once and not descended into when evaluation fails.
        /// </summary>
        private void CheckForConstantExpressions(
            IKrlAddition addition,
            VariableScope scope)
        {
            var evaluationValue = scope.Evaluator.Evaluate(addition);
            if (evaluationValue.Succeeded())
            {
                if (evaluationValue.Value is bool value)
                {
                    this.AddResult(addition, value);
                }
            }
        }

        private bool? CheckForEmbracedExpression(IKrlExpression expression, VariableScope scope)
        {
            var innerExpression = expression.GetInnerEmbracedExpression();
            if (innerExpression == null)
            {
                return null;
            }

            return this.CheckConstraints(innerExpression, scope);
        }

        private void CheckOperandsForConstantExpressions(
            IKrlExpression expression,
            VariableScope scope)
        {
            this.CheckForConstantExpressions(expression.LeftOperand, scope);
            if (expression.RightOperand != null)
            {
                this.CheckForConstantExpressions(expression.RightOperand, scope);
            }
        }

        private void CreateChildScopes(
            VariableScope scope,
            IKrlIf ifStatement,
            out VariableScope ifScope,
            out VariableScope elseScope)
        {
            // The ranges come from the IF condition. Any range with a terminating node marks a
            // part of the condition whose outcome is already settled, and that part is reported
            // with its terminating result.
            var rangeBuilder = new RangeBuilder(scope.Evaluator);
            var ranges = rangeBuilder.FromExpression(ifStatement.Expression);
            foreach (var range in ranges)
            {
                if (range.TerminatingNode != null)
                {
                    this.AddResult(range.TerminatingNode, range.TerminatingResult);
                }
            }

            // The child scopes are built from the outer scope and the derived ranges; ElseScope
            // may be null, which the callers check.
            var scopeInitializer = new IfScopeInitializer(scope);
            scopeInitializer.Initialize(ifStatement, ranges);

            ifScope = scopeInitializer.IfScope;
            elseScope = scopeInitializer.ElseScope;
        }

        /// <summary>
        /// Returns false when the value is outside the range, true when the range equals exactly
        /// that value, and null otherwise. Example: for range 1..5, 7 gives false, while 3 gives
        /// null.
        /// </summary>
        private bool? EqualTo(Range constraint, int value)
        {
            if (!constraint.Contains(value))
            {
                return false;
            }

            return constraint.Equals(value) ? true : null;
        }

        private Variable GetVariable(VariableScope scope, IKrlLogicalExpression expression)
        {
            if (expression.TryGetIdentifierReference(out IKrlIdentifierReference identifierReference))
            {
                if (scope.TryGetOrCreateVariable(identifierReference, out Variable variable))
                {
                    return variable;
                }
            }

            return null;
        }

        /// <summary>
        /// Example for x &gt;= value: with minimum 3, x &gt;= 2 is always true; with maximum 10, x
        /// &gt;= 11 is always false; an exact value is compared directly.
        /// </summary>
        private bool? GreaterOrEqualThan(Range allowedRange, int value)
        {
            if (allowedRange.TryGetValue(out int exactValue))
            {
                return exactValue >= value;
            }

            if (allowedRange.TryGetMinimum(out int minimum) && value <= minimum)
            {
                return true;
            }

            if (allowedRange.TryGetMaximum(out int maximum) && value > maximum)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Example for x &gt; value: with minimum 3, x &gt; 2 is true; with maximum 10, x &gt; 10
        /// is false because value &gt;= maximum.
        /// </summary>
        private bool? GreaterThan(Range allowedRange, int value)
        {
            if (allowedRange.TryGetValue(out int exactValue))
            {
                return exactValue > value;
            }

            if (allowedRange.TryGetMinimum(out int minimum) && value < minimum)
            {
                return true;
            }

            if (allowedRange.TryGetMaximum(out int maximum) && value >= maximum)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Statements that may sit between leading declarations without ending the declaration
        /// scan.
        /// </summary>
        private bool IsIgnorable(IKrlStatement statement)
        {
            return statement is IKrlEmptyLine ||
                   statement is IKrlFold ||
                   statement is IKrlEndFold ||
                   statement is IKrlSignalDeclaration;
        }

        /// <summary>
        /// An unresolved function or an index past its parameter list counts as out. A parameter
        /// whose In flag is unset counts as in.
        /// </summary>
        private bool IsOutParameter(IKrlFunction function, int parameterIndex)
        {
            if (function == null || function.ParameterDefinitions.Count <= parameterIndex)
            {
                return true;
            }

            return !function.ParameterDefinitions[parameterIndex].In.GetValueOrDefault(true);
        }

        /// <summary>
        /// Example for x &lt;= value: with maximum 10, x &lt;= 10 is true; with minimum 3, x &lt;=
        /// 2 is false.
        /// </summary>
        private bool? LessOrEqualThan(Range allowedRange, int value)
        {
            if (allowedRange.TryGetValue(out int exactValue))
            {
                return exactValue <= value;
            }

            if (allowedRange.TryGetMaximum(out int maximum) && value >= maximum)
            {
                return true;
            }

            if (allowedRange.TryGetMinimum(out int minimum) && value < minimum)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Example for x &lt; value: with maximum 10, x &lt; 11 is true; with minimum 3, x &lt; 3
        /// is false.
        /// </summary>
        private bool? LessThan(Range allowedRange, int value)
        {
            if (allowedRange.TryGetValue(out int exactValue))
            {
                return exactValue < value;
            }

            if (allowedRange.TryGetMaximum(out int maximum) && value > maximum)
            {
                return true;
            }

            if (allowedRange.TryGetMinimum(out int minimum) && value <= minimum)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// The inverse of EqualTo: a value outside the range gives true, and an exact match gives
        /// false.
        /// </summary>
        private bool? NotEqualTo(Range constraint, int value)
        {
            if (!constraint.Contains(value))
            {
                return true;
            }

            return constraint.Equals(value) ? false : null;
        }

        private void ProcessCall(VariableScope scope, IKrlCall call)
        {
            var function = call.GetCalledFunction();
            // Only arguments that are plain identifier references and resolve in the scope are
            // affected. Only Value is cleared, and the variable's state is left as it is.
            for (int index = 0; index < call.Arguments.Count; index++)
            {
                if (call.Arguments[index].TryGetIdentifierReference(out var identifierReference) &&
                    scope.TryGetOrCreateVariable(identifierReference.Name, out Variable variable) &&
                    this.IsOutParameter(function, index))
                {
                    variable.Value = null;
                }
            }
        }

        private void ProcessIfStatement(VariableScope scope, IKrlIf ifStatement)
        {
            // The condition is judged in the outer scope, before either branch changes anything.
            this.AnalyseExpression(ifStatement.Expression, scope);

            this.CreateChildScopes(scope, ifStatement, out var ifScope, out var elseScope);

            this.AnalyseStatements(ifStatement.Then.Statements, ifScope);
            // The ELSE branch is walked only when both an else scope and an ELSE block exist.
            if (elseScope != null && ifStatement.Else != null)
            {
                this.AnalyseStatements(ifStatement.Else.Statements, elseScope);
            }

            // Merging must follow both branch walks, so that statements after the IF see the
            // combined knowledge.
            this.Promote(scope, ifScope, elseScope);
        }

        private void ProcessNestedStatements(IList<IKrlStatement> statements, VariableScope scope)
        {
            // Collects every name that is written or has an unknown access mode, without
            // duplicates and ignoring case.
            var identifiers = statements
                .GetIdReferences()
                .Where(x => x.AccessMode == AccessMode.Write || x.AccessMode == AccessMode.Unknown)
                .Select(x => x.Name)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToDictionary(x => x, x => x, StringComparer.OrdinalIgnoreCase);

            foreach (var identifier in identifiers.Keys)
            {
                if (scope.TryGetOrCreateVariable(identifier, out var variable))
                {
                    variable.State = VariableStates.Unknown;
                }
            }
        }

        private void ProcessSwitchStatement(
            IKrlSwitchStatement switchStatement,
            VariableScope scope)
        {
            // The cases and the default are not analysed as branches; every variable they may
            // write becomes unknown.
            foreach (var switchCase in switchStatement.Cases)
            {
                ProcessNestedStatements(switchCase.Statements, scope);
            }

            if (switchStatement.Default != null)
            {
                ProcessNestedStatements(switchStatement.Default.Statements, scope);
            }
        }

        private void ProcessTrigger(VariableScope scope, IKrlTrigger trigger)
        {
            var variableName = trigger.Assignment?.IdReference?.Name;
            if (variableName != null && scope.TryGetOrCreateVariable(variableName, out Variable variable))
            {
                // Variables assigned by a trigger may change at any time, so they are marked
                // dynamic.
                variable.State = VariableStates.Dynamic;
            }
        }

        private void Promote(VariableScope outerScope, VariableScope ifScope, VariableScope elseScope)
        {
            // Outer variables are reset against the branch copies before promotion.
            this.ResetModifiedVariables(outerScope, ifScope, elseScope);

            // Without an else scope, only the IF branch can be merged.
            if (elseScope == null)
            {
                this.PromoteIf(outerScope, ifScope);
            }
            else
            {
                var ifOptimistic = ifScope.GetPromotableVariables()
                    .ToDictionary(x => x.Name, x => x);

                var elseOptimistic = elseScope.GetPromotableVariables()
                    .ToDictionary(x => x.Name, x => x);

                // Only variables promotable in both branches are merged; a name found in just one
                // branch is not promoted here.
                foreach (var ifVariable in ifOptimistic.Values)
                {
                    if (elseOptimistic.TryGetValue(ifVariable.Name, out Variable elseVariable))
                    {
                        Promote(outerScope, ifVariable, elseVariable);
                    }
                }
            }
        }

        /// <summary>
        /// Each outer variable is compared with its copies in the IF scope and, if present, the
        /// else scope.
        /// </summary>
        private void ResetModifiedVariables(
            VariableScope outerScope,
            VariableScope ifScope,
            VariableScope elseScope)
        {
            foreach (var outerVariable in outerScope.GetVariables())
            {
                Variable ifVariable = ifScope.GetVariable(outerVariable.Name);
                Variable elseVariable = elseScope?.GetVariable(outerVariable.Name);

                this.ResetVariable(outerVariable, ifVariable, elseVariable);
            }
        }

        private void ResetVariable(
            Variable outerVariable,
            Variable ifVariable,
            Variable elseVariable)
        {
            // A variable in neither branch keeps its outer state. A variable in one branch is
            // reset if that branch changed its value. A variable in both keeps the value when the
            // branches agree and becomes unknown when they differ.
            if (ifVariable != null || elseVariable != null)
            {
                if (ifVariable != null && elseVariable == null)
                {
                    this.SetUnknownIfValuesIsNotEqual(outerVariable, ifVariable);
                }
                else if (ifVariable == null)
                {
                    this.SetUnknownIfValuesIsNotEqual(outerVariable, elseVariable);
                }
                else if (object.Equals(ifVariable.Value, elseVariable.Value))
                {
                    outerVariable.Value = ifVariable.Value;
                }
                else
                {
                    outerVariable.State = VariableStates.Unknown;
                }
            }
        }

        private void SetUnknownIfValuesIsNotEqual(Variable outerVariable, Variable branchVariable)
        {
            if (!object.Equals(outerVariable.Value, branchVariable.Value))
            {
                outerVariable.Reset();
            }
        }

        /// <summary>
        /// Equal branch values are copied to the outer variable. Differing values that are
        /// confirmed in both branches become the union of the two valid ranges.
        /// </summary>
        private static void Promote(
            VariableScope outerScope,
            Variable ifVariable,
            Variable elseVariable)
        {
            // Names the outer scope cannot resolve are skipped.
            if (!outerScope.TryGetOrCreateVariable(ifVariable.Name, out Variable promotionVariable))
            {
                return;
            }

            if (object.Equals(ifVariable.Value, elseVariable.Value))
            {
                promotionVariable.Value = ifVariable.Value;
            }
            else if (ifVariable.ValueConfirmed() &&
                     elseVariable.ValueConfirmed())
            {
                promotionVariable.ValidRange = ifVariable.ValidRange.Union(elseVariable.ValidRange);
            }
        }

        /// <summary>
        /// With no ELSE, the branch may be skipped. For each confirmed integer variable, the outer
        /// range is the inverse of the branch's initial range united with its valid range at the
        /// end of the branch.
        /// </summary>
        private void PromoteIf(VariableScope outerScope, VariableScope ifScope)
        {
            foreach (var ifVariable in ifScope.GetVariables())
            {
                if (ifVariable.ValueConfirmed() &&
                    ifVariable.Value is int &&
                    outerScope.TryGetOrCreateVariable(ifVariable.Name, out var promotionVariable))
                {
                    var invertedIfInitialRange = ifVariable.InitialRange.Invert();
                    promotionVariable.ValidRange = invertedIfInitialRange.Union(ifVariable.ValidRange);
                }
            }
        }

        /// <summary>
        /// Only integer results count. A failed evaluation or any other result type gives false and
        /// a value of 0.
        /// </summary>
        private bool TryEvaluate(VariableScope scope, IKrlLogicalExpression expression, out int value)
        {
            if (scope.TryEvaluate(expression, out object result) &&
                result is int intResult)
            {
                value = intResult;
                return true;
            }

            value = 0;
            return false;
        }
    }
}
