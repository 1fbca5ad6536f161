/*
 * Checks assignments in every function of a module for type problems. Analyse hands each function
 * statement to AnalyseStatement, which recurses into nested statement holders. For each assignment
 * it resolves the target's type from a module or global declaration, or from a signal's IO kind.
 * Enum targets accept a matching enum constant; otherwise the right-hand side's arithmetic
 * operands are checked, then AnalyseTypes compares target and result types and records a precision
 * warning or a mismatch error. A finding is skipped when the assignment's comment contains
 * "Suppress " followed by that finding's message id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    /// <summary>
    ///     <para>Determines wrong assignments and expressions.</para>
    /// </summary>
    public class AssignmentAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Each message id is also a key into defaultIds, into user Settings and into the Suppress
        /// comment text, so renaming one changes all three lookups.
        /// </summary>
        private const string UnknownMember = "UnknownMember";
        private const string AssignmentLoosesPrecision = "AssignmentLoosesPrecision";
        private const string AssignmentTypeMissmatch = "AssignmentTypeMissmatch";
        private const string ExpressionTypeMissmatch = "ExpressionTypeMissmatch";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public AssignmentAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                {UnknownMember, AnalyserResultType.Error},
                {AssignmentLoosesPrecision, AnalyserResultType.Warning},
                {AssignmentTypeMissmatch, AnalyserResultType.Error},
                {ExpressionTypeMissmatch, AnalyserResultType.Error}
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }

        public override void Analyse(KrlModel model, Module module)
        {
            foreach (var function in module.GetFunctions())
            {
                foreach (var statement in function.Statements)
                {
                    // Each top-level statement goes to the recursive walker, which descends into
                    // nested blocks by itself.
                    AnalyseStatement(model, module, statement);
                }
            }
        }

        private void AnalyseStatement(KrlModel model, Module module, Statement statement)
        {
            // Children of a block statement are analysed first; the holder itself is then checked,
            // which only matters if it is also an Assignment.
            var statementHolder = statement as IStatementHolder;
            if (statementHolder != null)
            {
                foreach (var statementChild in statementHolder.GetStatements())
                    AnalyseStatement(model, module, statementChild);
            }

            var assignment = statement as Assignment;
            if (assignment == null)
                return;

            // get assigned variable
            var idDeclaration = module.GetDeclaration(assignment.IdReference.Name);
            // A name not declared in the module is looked up among the model's global
            // declarations; if neither knows it, the assignment is skipped with no finding.
            if (idDeclaration == null)
            {
                ContextId tmpVar = model.GetGlobalDeclaration(assignment.IdReference.Name);
                if (tmpVar == null)
                    return;
                idDeclaration = tmpVar.Declaration;
            }

            DataType targetType;
            if (idDeclaration is DeclarationWithDataType)
            {
                // With no member path the target is the variable itself; with a path such as a.b.c
                // the type of the last part, c, is used.
                targetType = assignment.IdReference.Path.Count == 0 ? assignment.IdReference.GetDataType() : assignment.IdReference.Path.Last().GetDataType();
                // A struct member that does not exist resolves to the InvalidStrucMember marker
                // and is reported as an unknown member instead of being type-checked.
                if (targetType.Equals(CustomDataType.InvalidStrucMember))
                {
                    MarkInvalidStructMember(module, assignment);
                    // Returning here skips every further check for this assignment.
                    return;
                }
            }
            else if (idDeclaration is Signal)
            {
                var signal = (Signal) idDeclaration;
                if (signal.EndIo != null)
                    // not supported yet
                    return;
                // An analog signal is treated as REAL, any other signal as BOOL.
                targetType = signal.StartIo.Analog ? BaseDataType.Real : BaseDataType.Bool;
            }
            else
                return;

            // e6pos = enum; is allowed
            var enumType = targetType as CustomDataType;
            // For an enum target, a lone enum constant found in an enumeration of that type ends
            // the check with no finding; anything else falls through to the generic checks below.
            if (enumType != null && enumType.Type == KnownCustomTypes.Enum)
            {
                CustomDataType ct;
                if (IsAssignableFrom(enumType, assignment.Expression, out ct, module))
                    return;
            }

            // unknown
            if (targetType.Equals(DataType.Unknown) || (enumType != null && enumType.Type == KnownCustomTypes.Unknown))
                return;

            // Operand checks inside the expression run before the overall result type is compared,
            // so one assignment can yield both an expression mismatch and an assignment finding.
            AnalyseExpressiont(assignment.Expression, assignment);

            DataType theResultType = assignment.Expression.GetResultingType();
            // An expression whose type cannot be determined is reported only when the target is an
            // enum, as an unknown member spanning the expression's KRL text; for other targets it
            // is passed over without a finding.
            if (theResultType == DataType.Unknown)
            {
                var customDataType = targetType as CustomDataType;
                if (customDataType != null && customDataType.Type == KnownCustomTypes.Enum)
                {
                    if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + UnknownMember))
                        return;

                    AnalyserResult result = new AnalyserResult(this, UnknownMember)
                                                        {
                                                            Line = assignment.Expression.ParsedFromLine,
                                                            Column = assignment.Expression.ParsedFromColumn,
                                                            Length = assignment.Expression.ToKrl().Length,
                                                            Message = string.Format(AnalyserResources.UnknownMember, assignment.Expression.ToKrl()),
                                                            ResultType = GetResultType(UnknownMember),
                                                            Path = module.Path + ".src"
                                                        };
                    result.Userdata["messageId"] = UnknownMember;
                    AddResult(result);
                }
                return;
            }
            // default types test
            AnalyseTypes(targetType, theResultType, statement, assignment, module);
        }

        private bool IsAssignableFrom(DataType type, IdReference idReference, Expression expression)
        {
            DataType dt = expression.GetResultingType();
            return false;
        }

        /// <summary>
        /// Succeeds only when the expression is a lone enum constant and some enumeration from the
        /// module has the target's name (ignoring case), contains that value and has a type equal
        /// to the target. In that case matched is set to that enumeration's type; otherwise matched
        /// is null.
        /// </summary>
        private bool IsAssignableFrom(CustomDataType targetType, Expression expression, out CustomDataType matched, Module module)
        {
            string foundValue = GetValue(expression);
            if (foundValue != null)
            {
                // ToList materialises the enumerations before the loop, and the first enumeration
                // that matches wins.
                var enumerations = module.GetEnumerations(SearchScope.Ascending).ToList();
                foreach (Enumeration enumeration in enumerations)
                {
                    if (enumeration.Name.Equals(targetType.Name, StringComparison.InvariantCultureIgnoreCase) && enumeration.Contains(foundValue)
                        && enumeration.Type.Equals(
                                                   targetType))
                    {
                        matched = (CustomDataType) enumeration.Type;
                        return true;
                    }
                }
            }
            matched = null;
            return false;
        }

        private string GetValue(Expression expression)
        {
            // x = (y == ZERO)
            // we expect constant value in here
            if (expression.ComparableLeft != null && expression.ComparableLeft.Entities.Count == 1 && expression.ComparableLeft.Entities[0].ArithmeticExpression != null
                && expression.ComparableLeft.Entities[0].ArithmeticExpression.Entities.Count == 1)
            {
                // Only an expression whose left side is a single comparable entity holding a
                // single arithmetic entity is inspected, and that factor must be an enum constant;
                // any other shape returns null.
                var factor = expression.ComparableLeft.Entities[0].ArithmeticExpression.Entities[0].Factor as ExpressionFactorConstant;
                if (factor != null)
                {
                    var enumType = factor.Constant as ConstantEnum;
                    if (enumType != null)
                    {
                        return enumType.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Equal target and result types pass. Unequal pairs are handled in order: allowed
        /// widenings return silently, FRAME from E6POS/POS and INT from REAL give a precision
        /// warning, and everything else gives an assignment type mismatch.
        /// </summary>
        private void AnalyseTypes(DataType targetType, DataType theResultType, Statement statement, Assignment assignment, Module module)
        {
            if (!targetType.Equals(theResultType))
            {
                if (targetType.Equals(BaseDataType.Real) && theResultType.Equals(BaseDataType.Int))
                {
                    // int assigned to real without loos of precision
                    return;
                }
                // A CHAR target accepts INT or REAL results; any other type drops through to the
                // mismatch at the end.
                if (targetType.Equals(BaseDataType.Char))
                {
                    if (theResultType.Equals(BaseDataType.Int) || theResultType.Equals(BaseDataType.Real))
                    {
                        // char assigned is o.k.
                        return;
                    }
                }
                // E6POS and POS targets accept a FRAME result without a finding.
                if (targetType.Equals(BaseDataType.E6Pos) && theResultType.Equals(BaseDataType.Frame))
                {
                    // getsprung
                    return;
                }
                if (targetType.Equals(BaseDataType.Pos) && theResultType.Equals(BaseDataType.Frame))
                {
                    // getsprung
                    return;
                }
                var targetReference = assignment.IdReference;
                // A FRAME target accepts nothing silently: E6POS/POS give a warning, and any other
                // differing type falls past this block to the mismatch error.
                if (targetType.Equals(BaseDataType.Frame))
                {
                    if (theResultType.Equals(BaseDataType.E6Pos) || theResultType.Equals(BaseDataType.Pos))
                    {
                        // r = e6pos is possible, r will be calced
                        if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + AssignmentLoosesPrecision))
                            return;
                        AnalyserResult result = new AnalyserResult(this, AssignmentLoosesPrecision)
                                                            {
                                                                Line = statement.ParsedFromLine,
                                                                Column = targetReference.ParsedFromColumn,
                                                                Message = string.Format(AnalyserResources.LoosOfPrecision, theResultType.ToKrl(), targetType.ToKrl()),
                                                                ResultType = GetResultType(AssignmentLoosesPrecision),
                                                                Path = module.Path + ".src"
                                                            };
                        // Only this warning and the final mismatch record SuppressCommentLine, the
                        // statement's line; the INT-from-REAL warning does not.
                        result.Userdata["SuppressCommentLine"] = statement.ParsedFromLine;
                        result.Userdata["messageId"] = AssignmentLoosesPrecision;
                        AddResult(result);
                        return;
                    }
                }
                else if (targetType.Equals(BaseDataType.Int) && theResultType.Equals(BaseDataType.Real))
                {
                    // int = real losses precision
                    if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + AssignmentLoosesPrecision))
                        return;
                    // INT assigned from REAL gives a warning at the target reference's column,
                    // with no Length set.
                    AnalyserResult result = new AnalyserResult(this, AssignmentLoosesPrecision)
                                                        {
                                                            Line = statement.ParsedFromLine,
                                                            Column = targetReference.ParsedFromColumn,
                                                            Message = string.Format(AnalyserResources.LoosOfPrecision, theResultType.ToKrl(), targetType.ToKrl()),
                                                            ResultType = GetResultType(AssignmentLoosesPrecision),
                                                            Path = module.Path + ".src"
                                                        };
                    result.Userdata["messageId"] = AssignmentLoosesPrecision;
                    AddResult(result);
                    return;
                }

                // Every unequal pair not handled above ends here, e.g. a BOOL expression assigned
                // to an INT target.
                if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + AssignmentTypeMissmatch))
                    return;
                // unknown return value, error
                var tmpResult = new AnalyserResult(this, AssignmentTypeMissmatch)
                                {
                                    Line = statement.ParsedFromLine,
                                    Column = targetReference.ParsedFromColumn,
                                    Message = string.Format(AnalyserResources.TypeMissmatch, theResultType.ToKrl(), targetType.ToKrl()),
                                    ResultType = GetResultType(AssignmentTypeMissmatch),
                                    Path = module.Path + ".src"
                                };
                tmpResult.Userdata["SuppressCommentLine"] = statement.ParsedFromLine;
                tmpResult.Userdata["messageId"] = AssignmentTypeMissmatch;
                AddResult(tmpResult);
            }
        }

        /// <summary>
        /// Reports the last path part, the member name that could not be resolved, at its own
        /// position and with its own length.
        /// </summary>
        private void MarkInvalidStructMember(Module module, Assignment assignment)
        {
            if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + UnknownMember))
                return;
            IdReferencePathPart path = assignment.IdReference.Path.Last();
            AnalyserResult result = new AnalyserResult(this, UnknownMember)
                                                {
                                                    Line = path.ParsedFromLine,
                                                    Column = path.ParsedFromColumn,
                                                    Length = path.Name.Length,
                                                    Message = string.Format(AnalyserResources.UnknownMember, path.Name),
                                                    ResultType = GetResultType(UnknownMember),
                                                    Path = module.Path + ".src"
                                                };
            result.Userdata["messageId"] = UnknownMember;
            AddResult(result);
        }

        /// <summary>
        /// Only the arithmetic parts on both sides of a comparison are checked; the comparison
        /// itself is not type-checked here.
        /// </summary>
        private void AnalyseExpressiont(Expression expression, Assignment assignment)
        {
            if (expression.ComparableLeft != null)
            {
                foreach (var comparableEntity in expression.ComparableLeft.Entities)
                    AnalyseArithmeticExpression(comparableEntity.ArithmeticExpression, assignment);
            }

            if (expression.ComparableRight != null)
            {
                foreach (var comparableEntity in expression.ComparableRight.Entities)
                    AnalyseArithmeticExpression(comparableEntity.ArithmeticExpression, assignment);
            }
        }

        /// <summary>
        /// Checks operand types only when the arithmetic expression has more than one entity, so a
        /// single operand is never reported. Entities are visited in order: INT continues, while
        /// REAL, E6POS, FRAME, unknown or null types end the whole check. Any other type is
        /// reported and the loop moves on. E.g. for i + b with i INT and b BOOL, b is reported; for
        /// r + b with r REAL nothing is.
        /// </summary>
        private void AnalyseArithmeticExpression(ExpressionArithmetic arithmetic, Assignment assignment)
        {
            if (arithmetic == null)
                return;
            if (arithmetic.Entities.Count > 1)
            {
                // view expression 
                foreach (var expressionArithmetic in arithmetic.Entities)
                {
                    DataType dataType = expressionArithmetic.GetDataType();
                    if (dataType == null)
                        return;
                    if (dataType.Equals(BaseDataType.Real) || dataType.Equals(BaseDataType.Int))
                    {
                        if (dataType.Equals(BaseDataType.Real))
                        {
                            return;
                        }
                        continue;
                    }
                    if (dataType.Equals(BaseDataType.E6Pos) || dataType.Equals(BaseDataType.Frame))
                        return;
                    if (dataType == DataType.Unknown)
                        return;

                    // A suppress comment ends the check for all remaining entities, not just this
                    // one.
                    if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + ExpressionTypeMissmatch))
                        return;

                    AnalyserResult result = new AnalyserResult(this, ExpressionTypeMissmatch)
                                                        {
                                                            Line = expressionArithmetic.ParsedFromLine,
                                                            Column = expressionArithmetic.ParsedFromColumn,
                                                            Message = string.Format(AnalyserResources.TypeMissmatchInExpression, dataType.ToKrl()),
                                                            Length = expressionArithmetic.ToKrl().Length,
                                                            Path = expressionArithmetic.Module.Path + ".src",
                                                            ResultType = GetResultType(ExpressionTypeMissmatch)
                                                        };
                    result.Userdata["messageId"] = ExpressionTypeMissmatch;
                    AddResult(result);
                }
            }
        }

        private DataType GetTargetDataType(IdReference reference)
        {
            if (reference.Path != null)
                return GetTargetDataType(reference);
            return reference.GetDataType();
        }
    }
}
