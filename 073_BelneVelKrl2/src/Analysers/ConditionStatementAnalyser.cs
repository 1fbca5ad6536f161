/*
 * Type-checks the conditions of control statements in source and sub files. It reports errors for
 * non-boolean conditions, incompatible comparison operands, an enumeration constant on the left of
 * a comparison and wrongly typed trigger parameters. Analyse walks each function's statements, and
 * the statement overload picks the expression to check by statement kind before descending into
 * nested statement lists. An expression is a left and a right logical operand joined by an
 * optional equality operator; each logical operand is a chain of additions joined by logical
 * operators, down through multiplications and unary negations to terms. The top expression must be
 * boolean, while bracketed sub-expressions inside it are validated again without that requirement.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class ConditionStatementAnalyser : BackgroundAnalyser
    {
        #region Fields

        /// <summary>
        /// Message ids for the five kinds of finding; each is a key in the default severity table.
        /// </summary>
        internal const string BooleanExpressionRequired = "BooleanExpressionRequired";
        internal const string IncompatibleComparisonTypes = "IncompatibleComparisonTypes";
        internal const string LeftOperandInvalid = "LeftOperandInvalid";
        internal const string OnlyIntAllowed = "OnlyIntAllowed";
        internal const string OnlyIntAndRealAllowed = "OnlyIntAndRealAllowed";
        /// <summary>
        /// Returned by reference from DefaultResultTypes, so callers share this instance's table.
        /// </summary>
        readonly Dictionary<string, AnalyserResultType> defaultIds;

        #endregion Fields

        #region Constructors

        public ConditionStatementAnalyser()
        {
            // All five ids default to Error severity.
            defaultIds = new Dictionary<string, AnalyserResultType>
                             {
                                 { BooleanExpressionRequired, AnalyserResultType.Error },
                                 { LeftOperandInvalid, AnalyserResultType.Error },
                                 { IncompatibleComparisonTypes, AnalyserResultType.Error },
                                 { OnlyIntAndRealAllowed, AnalyserResultType.Error },
                                 { OnlyIntAllowed, AnalyserResultType.Error }
                             };
        }

        #endregion Constructors

        #region Properties

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return defaultIds;
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Throws ArgumentNullException for a null module; otherwise each function's top-level
        /// statements are analysed, and nested ones are reached through the statement overload.
        /// </summary>
        public override void Analyse([NotNull] IKrlModule module, string filePath)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }
            foreach (var function in module.SourceFile.GetFunctions())
            {
                Analyse(function.GetStatements(), filePath);
            }
        }

        public override FileType GetAnalyserType()
        {
            // The flags are combined, so the analyser is requested for both source and sub files.
            return FileType.Src
                   | FileType.Sub;
        }

        #endregion Methods

        public override object Clone()
        {
            // Returns a new analyser with a fresh default table rather than a copy of this one.
            return new ConditionStatementAnalyser();
        }

        /// <summary>
        /// Reports a non-boolean operand of a logical chain; Length is EndColumn minus Column, so
        /// Column 5 and EndColumn 9 give Length 4.
        /// </summary>
        private void AddResult(IKrlAddition addition, string filePath)
        {
            var result = new AnalyserResult(this, BooleanExpressionRequired)
                             {
                                 Line = addition.Line,
                                 Column = addition.Column,
                                 Length = addition.EndColumn - addition.Column,
                                 Path = filePath,
                                 Message = AnalyserResources.BooleanExpressionRequired,
                                 Node = addition
                             };
            AddResult(result);
        }

        /// <summary>
        /// Reports an enumeration constant used as the left operand of a comparison; the parameter
        /// order, path first, is what separates this overload from the one above.
        /// </summary>
        private void AddResult(string filePath, IKrlLogicalExpression left)
        {
            var result = new AnalyserResult(this, LeftOperandInvalid)
                             {
                                 Line = left.Line,
                                 Column = left.Column,
                                 Length = left.EndColumn - left.Column,
                                 Path = filePath,
                                 Message = AnalyserResources.LeftOperandInvalid,
                                 Node = left
                             };
            AddResult(result);
        }

        /// <summary>
        /// Statements are handled in order by the statement overload, which comes back here for
        /// nested statement lists.
        /// </summary>
        private void Analyse(IEnumerable<IKrlStatement> statements, string filePath)
        {
            foreach (var statement in statements)
            {
                Analyse(statement, filePath);
            }
        }

        /// <summary>
        /// Only the condition itself must be boolean; nested bracket expressions are passed with
        /// mustBeBoolean false, so (a + 1) in IF (a + 1) &gt; 2 is type-checked by
        /// ValidatExpression but is not reported as needing a boolean value.
        /// </summary>
        private void Analyse(IKrlExpression expression, string filePath, bool mustBeBoolean)
        {
            if (mustBeBoolean)
            {
                EnsureBooleanExpression(expression, filePath);
            }
            ValidatExpression(expression, filePath);
            foreach (var nested in GetNestedExpression(expression))
            {
                Analyse(nested, filePath, false);
            }
        }

        private void Analyse(IKrlStatement statement, string filePath)
        {
            // Chooses the condition by statement kind: IF and WHILE conditions, the UNTIL of
            // REPEAT, an interrupt declaration's condition, a trigger's parameters, or the right
            // side of an assignment to a boolean variable.
            If ifSt = statement as If;
            if (ifSt != null)
            {
                Analyse(ifSt.Expression, filePath, true);
            }
            else
            {
                While whileSt = statement as While;
                if (whileSt != null)
                {
                    Analyse(whileSt.Expression, filePath, true);
                }
                else
                {
                    Repeat repeatSt = statement as Repeat;
                    if (repeatSt != null)
                    {
                        Analyse(repeatSt.Until.Expression, filePath, true);
                    }
                    else
                    {
                        InterruptDeclaration interruptSt = statement as InterruptDeclaration;
                        if (interruptSt != null)
                        {
                            Analyse(interruptSt.Condition, filePath, true);
                        }
                        else
                        {
                            Trigger trigger = statement as Trigger;
                            if (trigger != null)
                            {
                                AnalyseTrigger(filePath, trigger);
                            }
                            else
                            {
                                Assignment assign = statement as Assignment;
                                // Only an assignment whose target has a known BOOL type has its
                                // right side checked as a condition; an assignment to an INT, or
                                // one whose target type is null, returns here and so also skips
                                // the holder walk below.
                                if (assign?.IdReference != null)
                                {
                                    var dataType = assign.IdReference.GetDataType();
                                    if (dataType == null || !dataType.IsBool())
                                    {
                                        return;
                                    }
                                    Analyse(assign.Expression, filePath, true);
                                }
                            }
                        }
                    }
                }
            }

            // Runs after whichever branch matched, so any statement that holds a statement list,
            // of whatever kind, has that list analysed recursively.
            IStatementHolder holder = statement as IStatementHolder;
            if (holder != null)
            {
                Analyse(holder.GetStatements(), filePath);
            }
        }

        /// <summary>
        /// The four trigger parameters are checked independently: delay and path accept INT or REAL
        /// terms, while priority and distance accept INT only.
        /// </summary>
        private void AnalyseTrigger(string filePath, Trigger trigger)
        {
            AnalyseTriggerDelay(trigger.DelayExpression, filePath);
            AnalyseTriggerPath(trigger.PathExpression, filePath);
            AnalyseTriggerPrio(trigger.PrioExpression, filePath);
            AnalyseTriggerDistance(trigger.Distance, filePath);
        }

        /// <summary>
        /// Precondition: the delay expression must be present, since GetAllTerms is called on it
        /// without a null check. One result is produced however many terms are wrong; for a delay
        /// of flag + 2 with flag BOOL, a single OnlyIntAndRealAllowed covers the whole expression.
        /// </summary>
        private void AnalyseTriggerDelay(IKrlAddition triggerDelayExpression, string filePath)
        {
            bool isValid = true;
            foreach (var term in triggerDelayExpression.GetAllTerms())
            {
                if (!Equals(term.GetDataType(), BaseDataType.Int) && !Equals(term.GetDataType(), BaseDataType.Real))
                {
                    isValid = false;
                }
            }
            if (!isValid)
            {
                // The span starts one column before the expression and ends at EndColumn: Column
                // 12 and EndColumn 16 give Column 11 and Length 5.
                var result = new AnalyserResult(this, OnlyIntAndRealAllowed)
                                 {
                                     Line = triggerDelayExpression.Line,
                                     Column = triggerDelayExpression.Column - 1,
                                     Length = triggerDelayExpression.EndColumn - triggerDelayExpression.Column + 1,
                                     Path = filePath,
                                     Message = AnalyserResources.OnlyIntAndRealAllowed

                                 };
                AddResult(result);
            }
        }

        private void AnalyseTriggerDistance(IKrlAddition triggerDistance, string filePath)
        {
           CompareAdditionToInt(triggerDistance, filePath);
        }

        private void AnalyseTriggerPath(IKrlAddition triggerPathExpression, string filePath)
        {
            // A trigger without a path expression produces no finding for it.
            if (triggerPathExpression == null)
            {
                return;
            }

            bool isValid = true;
            foreach (var term in triggerPathExpression.GetAllTerms())
            {
                if (!Equals(term.GetDataType(), BaseDataType.Int) && !Equals(term.GetDataType(), BaseDataType.Real))
                {
                    isValid = false;
                }
            }
            if (!isValid)
            {
                // Same span as the delay result, with the expression attached as Node.
                var result = new AnalyserResult(this, OnlyIntAndRealAllowed)
                                 {
                                     Line = triggerPathExpression.Line,
                                     Column = triggerPathExpression.Column - 1,
                                     Length = triggerPathExpression.EndColumn - triggerPathExpression.Column + 1,
                                     Path = filePath,
                                     Message = AnalyserResources.OnlyIntAndRealAllowed,
                                     Node = triggerPathExpression
                                 };
                AddResult(result);
            }
        }

        private void AnalyseTriggerPrio(IKrlAddition triggerPrioExpression, string filePath)
        {
            CompareAdditionToInt(triggerPrioExpression, filePath);
        }

        /// <summary>
        /// Shared by priority and distance. Every term must be INT, so a term such as 1.5 produces
        /// one OnlyIntAllowed for the whole addition; a null addition, where the parameter is
        /// absent, produces nothing.
        /// </summary>
        private void CompareAdditionToInt(IKrlAddition addition, string filePath)
        {
            if (addition == null)
            {
                return;
            }

            bool isValid = true;
            foreach (var term in addition.GetAllTerms())
            {
                if (!Equals(term.GetDataType(), BaseDataType.Int))
                {
                    isValid = false;
                }
            }
            if (!isValid)
            {
                var result = new AnalyserResult(this, OnlyIntAllowed)
                                 {
                                     Line = addition.Line,
                                     Column = addition.Column - 1,
                                     Length = addition.EndColumn - addition.Column + 1,
                                     Path = filePath,
                                     Message = AnalyserResources.OnlyIntAllowed,
                                     Node = addition
                                 };
                AddResult(result);
            }
        }

        /// <summary>
        /// Reports only when the resulting type is known and not BOOL: IF count with count INT is
        /// reported, while a null or unknown type is not.
        /// </summary>
        private void EnsureBooleanExpression(IKrlExpression expression, string filePath)
        {
            if (expression != null)
            {
                IKrlDataType dataType = expression.GetResultingType();
                if (dataType == null
                    || dataType.Equals(BaseDataType.Bool)
                    || dataType.IsUnknown())
                {
                    return;
                }
                var result = new AnalyserResult(this, BooleanExpressionRequired)
                                 {
                                     Line = expression.Line,
                                     Column = expression.Column,
                                     Length = expression.EndColumn - expression.Column,
                                     Path = filePath,
                                     Message = AnalyserResources.BooleanExpressionRequired,
                                     Node = expression
                                 };
                AddResult(result);
            }
        }

        /// <summary>
        /// Called for a factor carrying a NOT operator. It accepts a boolean constant, a variable
        /// whose type is BOOL, unknown or null, a call to a function that cannot be resolved or
        /// returns BOOL, or a bracketed expression of BOOL, unknown or null type. Anything else,
        /// such as NOT 5 or a call returning INT, is reported. A term that matches a kind but fails
        /// its test falls through the later kind tests and is reported.
        /// </summary>
        private void EnsureBooleanFactor(IKrlNegation negation, string filePath)
        {
            if (negation.Term is IKrlConstantBoolean)
            {
                return;
            }
            IdReference id = negation.Term as IdReference;
            if (id != null)
            {
                // For an access path such as s.flag, the type of the last element is checked
                // rather than the root variable's.
                IKrlDataType type = id.HasPath() ? id.Path.Last().GetDataType() : id.GetDataType();
                if (type == null || type.IsUnknown())
                {
                    return;
                }
                if (type.IsBool())
                {
                    return;
                }
            }
            Call call = negation.Term as Call;
            if (call != null)
            {
                IKrlFunction function = call.GetCalledFunction();
                if (function == null)
                {
                    return;
                }
                // A function with no return type is reported like one returning another type.
                if (function.ReturnType != null && function.ReturnType.Equals(BaseDataType.Bool))
                {
                    return;
                }
            }
            IKrlExpressionWithBrackets bracketExpression = negation.Term as IKrlExpressionWithBrackets;
            if (bracketExpression != null)
            {
                var type = bracketExpression.GetResultingType();
                if (type == null || type.IsUnknown())
                {
                    return;
                }
                if (type.IsBool())
                {
                    return;
                }
            }
            var result = new AnalyserResult(this, BooleanExpressionRequired)
                             {
                                 Line = negation.Line,
                                 Column = negation.Column,
                                 Length = negation.EndColumn - negation.Column,
                                 Path = filePath,
                                 Message = AnalyserResources.BooleanExpressionRequired,
                                 Node = negation
                             };
            AddResult(result);
        }

        /// <summary>
        /// Only comparisons are checked; with no equality operator there is nothing to compare. An
        /// enumeration constant on the left is reported as LeftOperandInvalid, and the type check
        /// is then skipped.
        /// </summary>
        private void EnsureCompatibelTypes(IKrlExpression expression, string filePath)
        {
            if (expression.Operator.OperatorType == EqualityOperatorType.None)
            {
                return;
            }
            IKrlLogicalExpression left = expression.LeftOperand;
            if (left.IsConstantEnumeration())
            {
                AddResult(filePath, left);
                return;
            }
            EnsureCompatibelTypes(expression, filePath, left, expression.RightOperand);
        }

        /// <summary>
        /// Types are resolved in two passes, because an operand's type can depend on the other side
        /// as context. First the left type is taken alone, the right type is resolved against it,
        /// and the pair is accepted if either type is assignable from the other. Otherwise the
        /// right type is taken alone, the left is resolved against it, and the pair is tested
        /// again. A missing right operand, or an unknown type in the first pass, ends the check
        /// with no result.
        /// </summary>
        private void EnsureCompatibelTypes(IKrlExpression expression, string filePath, IKrlLogicalExpression left, IKrlLogicalExpression right)
        {
            if (right == null)
            {
                return;
            }
            var leftType = left.GetDataType();
            if (leftType.IsUnknown())
            {
                return;
            }
            var rightType = right.GetDataType(leftType);
            if (rightType.IsUnknown())
            {
                return;
            }
            if (leftType.IsAssignableFrom(rightType) || rightType.IsAssignableFrom(leftType))
            {
                return;
            }
            rightType = right.GetDataType();
            leftType = left.GetDataType(rightType);
            if (leftType.IsAssignableFrom(rightType) || rightType.IsAssignableFrom(leftType))
            {
                return;
            }
            // The message names the types from the second pass.
            var result = new AnalyserResult(this, IncompatibleComparisonTypes)
                             {
                                 Line = expression.Line,
                                 Column = expression.Column,
                                 Length = expression.EndColumn - expression.Column,
                                 Path = filePath,
                                 Message = string.Format(AnalyserResources.IncompatibleComparisonTypes, leftType.GetName(), rightType.GetName()),
                                 Node = expression
                             };
            AddResult(result);
        }

        /// <summary>
        /// Yields bracketed sub-expressions of both operands, left first, each one followed depth
        /// first by those inside it.
        /// </summary>
        private IEnumerable<IKrlExpression> GetNestedExpression(IKrlExpression expression)
        {
            foreach (var expr in GetNestedExpression(expression.LeftOperand))
            {
                yield return expr;
            }
            foreach (var expr in GetNestedExpression(expression.RightOperand))
            {
                yield return expr;
            }
        }

        private IEnumerable<IKrlExpression> GetNestedExpression(IKrlLogicalExpression logicalExpression)
        {
            // A null logical operand, as for an expression without a right side, yields nothing.
            if (logicalExpression == null)
            {
                yield break;
            }
            foreach (var addition in logicalExpression.Operands)
            {
                foreach (var expr in GetNestedExpressions(addition))
                {
                    yield return expr;
                }
            }
        }

        private IEnumerable<IKrlExpression> GetNestedExpressions(IKrlAddition addition)
        {
            foreach (var mult in addition.Operands)
            {
                foreach (var expr in GetNestedExpressions(mult))
                {
                    yield return expr;
                }
            }
        }

        /// <summary>
        /// Only terms in brackets are yielded; other terms, including calls, are not searched.
        /// </summary>
        private IEnumerable<IKrlExpression> GetNestedExpressions(IKrlMultiplication multiplication)
        {
            foreach (var unary in multiplication.Operands)
            {
                IKrlTerm term = unary.Negation.Term;
                IKrlExpressionWithBrackets expressionTerm = term as IKrlExpressionWithBrackets;
                if (expressionTerm != null)
                {
                    yield return expressionTerm;
                    foreach (var expr in GetNestedExpression(expressionTerm))
                    {
                        yield return expr;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a rule by the number of additions in the chain: none leaves nothing to check,
        /// one checks only NOT factors, two checks the sides of a single logical operator, and
        /// three or more are checked by their neighbouring operators.
        /// </summary>
        private void ValidateLogicalExpressions(IKrlLogicalExpression logicalExpression, string filePath)
        {
            if (logicalExpression == null)
            {
                return;
            }
            if (logicalExpression.Operands.Count == 0)
            {
                return;
            }
            // The count is 1 here because the zero case has returned; each factor of the single
            // addition that carries NOT goes to EnsureBooleanFactor.
            if (logicalExpression.Operands.Count <= 1)
            {
                foreach (var mult in logicalExpression.Operands[0].Operands)
                {
                    foreach (var unary in mult.Operands)
                    {
                        if (unary.Negation.Operators.Any(o => o.IsNot()))
                        {
                            EnsureBooleanFactor(unary.Negation, filePath);
                        }
                    }
                }
            }
            else if (logicalExpression.Operands.Count == 2)
            {
                IKrlAddition left = logicalExpression.Operands[0];
                IKrlAddition right = logicalExpression.Operands[1];
                // With two operands only the first operator matters; without any operator nothing
                // is checked.
                IKrlLogicalOperator logOp = logicalExpression.Operators.FirstOrDefault();
                if (logOp == null)
                {
                    return;
                }
                // Both sides are typed with BOOL as context, and each non-BOOL side is reported on
                // its own, so in 5 AND x with x BOOL only the 5 is reported. An unknown type on
                // either side ends the check for both, and operators other than AND, OR and EXOR
                // are not checked.
                if (IsBooleanLogicalOperator(logOp))
                {
                    IKrlDataType leftType = left.GetDataType(BaseDataType.Bool);
                    IKrlDataType rightType = right.GetDataType(BaseDataType.Bool);
                    if (leftType.IsUnknown())
                    {
                        return;
                    }
                    if (rightType == null || rightType.IsUnknown())
                    {
                        return;
                    }
                    if (!leftType.Equals(BaseDataType.Bool))
                    {
                        AddResult(left, filePath);
                    }
                    if (!rightType.Equals(BaseDataType.Bool))
                    {
                        AddResult(right, filePath);
                    }
                }
            }
            else
            {
                // Chains of three or more operands: every operand next to AND, OR or EXOR must be
                // boolean; unknown types are not reported.
                var operators = logicalExpression.Operators.ToList();
                for (int i = 0; i < logicalExpression.Operands.Count; i++)
                {
                    // Operator i sits between operands i and i+1, so operand i is checked when
                    // operator i-1 or operator i is AND, OR or EXOR. With operators [OR, X] and X
                    // not one of these, operands 0 and 1 are checked and operand 2 is not; the
                    // bounds tests keep indices inside the operator list.
                    bool logicalBefore = i > 0 && i - 1 < operators.Count && IsBooleanLogicalOperator(operators[i - 1]);
                    bool logicalAfter = i < operators.Count && IsBooleanLogicalOperator(operators[i]);
                    if (!logicalBefore && !logicalAfter)
                    {
                        continue;
                    }
                    IKrlAddition operand = logicalExpression.Operands[i];
                    IKrlDataType operandType = operand.GetDataType(BaseDataType.Bool);
                    if (operandType == null || operandType.IsUnknown())
                    {
                        continue;
                    }
                    if (!operandType.Equals(BaseDataType.Bool))
                    {
                        AddResult(operand, filePath);
                    }
                }
            }
        }

        /// <summary>
        /// A null operator counts as non-boolean.
        /// </summary>
        private static bool IsBooleanLogicalOperator(IKrlLogicalOperator op)
        {
            return op != null
                   && (op.OperatorType == LogicalOperatorType.And
                       || op.OperatorType == LogicalOperatorType.Or
                       || op.OperatorType == LogicalOperatorType.Exor);
        }

        /// <summary>
        /// Each check runs only when its id is not suppressed; the boolean check on NOT factors and
        /// logical chains covers both operands of the comparison.
        /// </summary>
        private void ValidatExpression(IKrlExpression expression, string filePath)
        {
            if (expression == null)
            {
                return;
            }
            if (!IsSuppressed(IncompatibleComparisonTypes))
            {
                EnsureCompatibelTypes(expression, filePath);
            }
            if (!IsSuppressed(BooleanExpressionRequired))
            {
                ValidateLogicalExpressions(expression.LeftOperand, filePath);
                ValidateLogicalExpressions(expression.RightOperand, filePath);
            }
        }
    }
}
