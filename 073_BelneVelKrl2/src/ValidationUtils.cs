/*
 * Validates KRL expression text by parsing it and inferring its result type bottom-up through the
 * object model. Each expression is split into logical-expression operands, then additions, then
 * multiplications, then unary operands. Each level returns a ResultingTypeInfo that is a concrete
 * type, Unknown or Ambiguous. The public methods turn that inferred type into an
 * ExpressionValidationResult, using one of the static key strings and a formatted message from
 * Resources. When the type stays unknown and the expression belongs to a module, unresolved
 * variables and then unresolved calls are searched for to explain the failure.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;
using System.Linq;
using Expression = BelneVel.Krl2.ObjectModel.Expression;

namespace BelneVel.Krl2
{
    public static class ValidationUtils
    {
        /// <summary>
        /// Each key is its own field name through nameof, so InvalidExpression holds
        /// "InvalidExpression"; callers can match ValidationResult keys against these names.
        /// </summary>
        internal static readonly string InvalidExpression = nameof(InvalidExpression);
        internal static readonly string InvalidDataType = nameof(InvalidDataType);
        internal static readonly string AmbiguousDataType = nameof(AmbiguousDataType);
        internal static readonly string UnknownFunction = nameof(UnknownFunction);
        internal static readonly string UnknownVariable = nameof(UnknownVariable);

        /// <summary>
        /// Tri-state result: false when parsing fails, true or false when a type can be resolved,
        /// and null when the model-free inference cannot determine a type.
        /// </summary>
        public static bool? IsValidBooleanExpression(string expressionCode, IKrlNode parent)
        {
            Expression expression;
            if (TryParseExpression(expressionCode, parent, out expression) == false)
            {
                // Expression could not be parsed
                return false;
            }
            
            // Both a parent and a module are needed before the model's own GetResultingType is
            // trusted; otherwise the local inference below is used.
            if (parent != null && expression.HasModule)
            {
                // Resolve the resulting type
                return Equals(expression.GetResultingType(BaseDataType.Bool), BaseDataType.Bool);
            }

            return IsValidBooleanExpressionWithoutModel(expression);
        }

        public static ExpressionValidationResult ValidateBooleanExpression(string expressionCode, IKrlNode parent)
        {
            Expression expression;
            if (TryParseExpression(expressionCode, parent, out expression) == false)
            {
                // Expression could not be parsed
                return new ExpressionValidationResult
                       {
                           IsValid = false,
                           ValidationKey = InvalidExpression,
                           ValidationMessage = Resources.InvalidExpression
                       };
            }

            // Bool is passed as the expected type so that the operands are resolved with a boolean
            // hint from the start.
            var validationOptions = new ValidationOptions { ExpectedType = BaseDataType.Bool };
            ResultingTypeInfo resultType = GetResultTypeInfo(expression, validationOptions);

            // Ambiguous is checked before Unknown because an ambiguous info may also carry no
            // usable type.
            if (resultType.IsAmbiguous)
            {
                // Contradicting types in the expression.
                // Which does almost never occur since most functions expect normal identifiers or constants
                return new ExpressionValidationResult
                       {
                           IsValid = false,
                           ValidationKey = AmbiguousDataType,
                           ValidationMessage = Resources.UndefinedDataType
                       };
            }

            // An unknown type is not automatically an error: GetReasonForUnknownType returns valid
            // unless it finds an unresolved variable or call.
            if (resultType.Type.IsUnknown())
            {
                return GetReasonForUnknownType(expression);
            }

            if (Equals(resultType.Type, BaseDataType.Bool))
            {
                // Valid boolean expression
                return new ExpressionValidationResult { IsValid = true };
            }

            // Reached for any resolvable non-boolean type; the type's name is inserted into the
            // message so the user sees what was inferred instead of BOOL.
            return new ExpressionValidationResult
                   {
                       IsValid = false,
                       ValidationKey = InvalidDataType,
                       ValidationMessage = string.Format(Resources.InvalidDataType, resultType.Type.GetName())
                   };
        }

        public static ExpressionValidationResult ValidateBooleanExpression(string expressionCode)
        {
            // Validates without a parent node, so no surrounding declarations are supplied to the
            // parser.
            return ValidateBooleanExpression(expressionCode, null);
        }

        internal static bool TryParseExpression(string expressionCode, IKrlNode parent, out Expression expression)
        {
            // A fresh error strategy per call keeps errors from earlier parses from affecting this
            // result.
            var errorStrategy = new DefaultErrorStrategy();
            expression = Statements.FromString<Expression>(expressionCode, errorStrategy, parent);

            // On parse errors false is returned even if the parser still produced an expression
            // object, so callers must not use the out value then.
            if (errorStrategy.HasErrors)
            {
                // Parse error. Failure is desired.
                return false;
            }

            return expression != null;
        }

        /// <summary>
        /// With one multiplication its type passes through unchanged, so a lone BOOL or enum term
        /// is allowed. With several terms, every term must be arithmetic-compatible; otherwise the
        /// result is Ambiguous. The first term's type is kept unless a later term is REAL, which
        /// widens the result. For example, INT + REAL gives REAL, while REAL + INT keeps REAL from
        /// the first term.
        /// </summary>
        private static ResultingTypeInfo GetResultTypeInfo(IKrlAddition addition, ValidationOptions validationOptions)
        {
            IKrlMultiplication firstMultiplication = addition.Operands.FirstOrDefault();

            // An addition without operands yields Unknown instead of throwing.
            if(firstMultiplication == null)
            {
                return ResultingTypeInfo.Unknown;
            }

            ResultingTypeInfo multiplicationResultType = GetResultTypeInfo(firstMultiplication, validationOptions);

            if (addition.Operands.Count == 1)
            {
                return multiplicationResultType;
            }

            if (addition.Operands.Count > 1 && multiplicationResultType.IsArithmeticCompatible() == false)
            {
                return ResultingTypeInfo.Ambiguous;
            }

            var resultType = multiplicationResultType;

            foreach (IKrlMultiplication multiplication in addition.Operands.Skip(1))
            {
                ResultingTypeInfo nextMultiplicationResultType = GetResultTypeInfo(multiplication, validationOptions);

                if (nextMultiplicationResultType.IsArithmeticCompatible() == false)
                {
                    return ResultingTypeInfo.Ambiguous;
                }

                // Unknown or ambiguous later terms end the loop at once and are returned as they
                // are, so one unresolved operand makes the whole sum unresolved.
                if (nextMultiplicationResultType.IsAmbiguous || nextMultiplicationResultType.IsUnknown())
                {
                    return nextMultiplicationResultType;
                }

                if (nextMultiplicationResultType.IsReal())
                {
                    resultType = new ResultingTypeInfo { Type = BaseDataType.Real };
                }
            }

            return resultType;
        }

        /// <summary>
        /// Operands[0] is read before the count check, so at least one operand is required. A
        /// single operand is evaluated with the caller's options. With several operands, as in a
        /// AND b, every operand is evaluated with a Bool hint. The result starts as Bool and
        /// becomes Ambiguous as soon as any operand is ambiguous or non-boolean.
        /// </summary>
        private static ResultingTypeInfo GetResultTypeInfo(IKrlLogicalExpression logicalExpression, ValidationOptions validationOptions)
        {
            IKrlAddition firstOperand = logicalExpression.Operands[0];

            if(logicalExpression.Operands.Count == 1)
            {
                return GetResultTypeInfo(firstOperand, validationOptions);
            }

            ResultingTypeInfo result = new ResultingTypeInfo { Type = BaseDataType.Bool };

            foreach (var additionResult in logicalExpression.Operands.Select(addition => GetResultTypeInfo(addition, new ValidationOptions { ExpectedType = BaseDataType.Bool })))
            {
                // An unknown operand makes the result unknown but the loop continues, so a later
                // non-boolean operand still turns the whole result into Ambiguous.
                if (additionResult.IsUnknown())
                {
                    result = additionResult;
                }
                else if (additionResult.IsAmbiguous || additionResult.IsBoolean() == false)
                {
                    // Unexpected type
                    return ResultingTypeInfo.Ambiguous;
                }
            }

            return result;
        }

        /// <summary>
        /// Without a module there is nothing to resolve against, so the fallback accepts the
        /// expression. Unknown variables are reported before unknown calls.
        /// </summary>
        private static ExpressionValidationResult GetReasonForUnknownType(Expression expression)
        {
            if (expression.HasModule)
            {
                ExpressionValidationResult validationResult;
                
                if (TryFindUnknownVariable(expression, out validationResult))
                {
                    return validationResult;
                }

                if (TryFindUnknownCall(expression, out validationResult))
                {
                    return validationResult;
                }
            }

            // default fallback
            return new ExpressionValidationResult { IsValid = true };
        }

        /// <summary>
        /// Without a right operand, the type comes from the left side with the caller's options.
        /// For a comparison, the left side is inferred with no hint and its type becomes the hint
        /// for the right side. Either side being unknown is propagated. Sides match if their infos
        /// are equal or both are arithmetic-compatible.
        /// </summary>
        private static ResultingTypeInfo GetResultTypeInfo(IKrlExpression expression, ValidationOptions validationOptions)
        {
            if (expression.RightOperand == null)
            {
                // The result type of this expression is
                // defined by the leftmost operand only
                // Examples: a; b XOR c
                return GetResultTypeInfo(expression.LeftOperand, validationOptions);
            }

            // Example: a == b

            ResultingTypeInfo leftOperandResultType = GetResultTypeInfo(expression.LeftOperand, new ValidationOptions());
            
            if (leftOperandResultType.IsUnknown())
            {
                return leftOperandResultType;
            }

            // Using the left type as the expected type lets the right operand be resolved in the
            // same type domain as the value it is compared with.
            ResultingTypeInfo rightOperandResultType = GetResultTypeInfo(expression.RightOperand, new ValidationOptions { ExpectedType = leftOperandResultType.Type });

            if (rightOperandResultType.IsUnknown())
            {
                return rightOperandResultType;
            }

            // Type mismatch can always be ignored. Since type checked multiplications are either enums or of base type INT, AXIS, POS
            // The check below is the best we can do here
            if (leftOperandResultType.Equals(rightOperandResultType) ||
                leftOperandResultType.IsArithmeticCompatible() && rightOperandResultType.IsArithmeticCompatible())
            {
                // Expected return is boolean.
                return (expression.Operator?.OperatorType ?? EqualityOperatorType.Assignment) == EqualityOperatorType.Assignment
                           ? leftOperandResultType
                           : new ResultingTypeInfo { Type = BaseDataType.Bool };
            }

            return ResultingTypeInfo.Ambiguous;
        }

        /// <summary>
        /// Only the first factor may be of any type, so a single BOOL or enum unary is accepted.
        /// When more than one factor exists, the first must be arithmetic-compatible and later ones
        /// must be INT or REAL. The result is always the first factor's type: unlike additions, no
        /// widening to REAL happens here.
        /// </summary>
        private static ResultingTypeInfo GetResultTypeInfo(IKrlMultiplication multiplication, ValidationOptions validationOptions)
        {
            ResultingTypeInfo firstOperandResultType = GetTypeInfo(multiplication.Operands.FirstOrDefault(),
                                                                   true,
                                                                   validationOptions);

            if(firstOperandResultType.IsArithmeticCompatible() == false && multiplication.Operands.Count > 1)
            {
                return ResultingTypeInfo.Ambiguous;
            }

            foreach (IKrlUnary unary in multiplication.Operands.Skip(1))
            {
                ResultingTypeInfo resultType = GetTypeInfo(unary, false, validationOptions);

                if (resultType.IsArithmeticCompatible() == false)
                {
                    return ResultingTypeInfo.Ambiguous;
                }

                if (resultType.IsUnknown() || resultType.IsAmbiguous)
                {
                    return resultType;
                }
            }

            return firstOperandResultType;
        }

        /// <summary>
        /// The operand resolves its own data type using the expected type as a hint. allowAnyType
        /// lets the first factor of a multiplication keep types such as BOOL, CHAR or enums; other
        /// factors must be INT or REAL or the result is Ambiguous.
        /// </summary>
        private static ResultingTypeInfo GetTypeInfo(IKrlUnary operand, bool allowAnyType, ValidationOptions validationOptions)
        {
            IKrlDataType operandResultType = operand.GetDataType(validationOptions.ExpectedType);
            if (operandResultType.IsUnknown())
            {
                return ResultingTypeInfo.Unknown;
            }

            if (allowAnyType || operandResultType.IsInt() || operandResultType.IsReal())
            {
                // invalid type cannot be in multiplication, for example BOOL, CHAR or Enums
                return new ResultingTypeInfo { Type = operandResultType };
            }

            return ResultingTypeInfo.Ambiguous;
        }

        /// <summary>
        /// Maps inference onto the tri-state of IsValidBooleanExpression: Unknown gives null,
        /// otherwise whether the inferred type is boolean.
        /// </summary>
        private static bool? IsValidBooleanExpressionWithoutModel(Expression expression)
        {
            var validationOptions = new ValidationOptions { ExpectedType = BaseDataType.Bool };
            ResultingTypeInfo result = GetResultTypeInfo(expression, validationOptions);

            if (result.IsUnknown())
            {
                return null;
            }

            return result.IsBoolean();
        }

        private static bool TryFindUnknownCall(Expression expression, out ExpressionValidationResult validationResult)
        {
            // A call counts as unknown when GetCalledFunction finds no target function; only the
            // first such call is reported.
            IKrlCall unknownCall = CallFinder.GetCalls(expression, null).FirstOrDefault(call => call.GetCalledFunction() == null);

            if (unknownCall != null)
            {
                validationResult = new ExpressionValidationResult
                                   {
                                       IsValid = false,
                                       ValidationKey = UnknownFunction,
                                       ValidationMessage = string.Format(Resources.UnknownFunction, unknownCall.FunctionName)
                                   };
                return true;
            }

            // The out value is a default, invalid-looking result and is only meaningful when true
            // is returned.
            validationResult = new ExpressionValidationResult();
            return false;
        }

        private static bool TryFindUnknownVariable(Expression expression, out ExpressionValidationResult validationResult)
        {
            // A reference is unknown when no declaration is found for it; only the first one is
            // named in the message.
            IKrlIdentifierReference unknownVariable =
                ModelWalker.GetIdReferences(expression).FirstOrDefault(reference => reference.As<IdReference>().GetDeclaration(false) == null);

            if (unknownVariable != null)
            {
                validationResult = new ExpressionValidationResult
                                   {
                                       IsValid = false,
                                       ValidationKey = UnknownVariable,
                                       ValidationMessage = string.Format(Resources.UnknownVariable, unknownVariable.Name)
                                   };
                return true;
            }

            validationResult = new ExpressionValidationResult();
            return false;
        }

        /// <summary>
        /// The identifier is parsed only for its errors; the parsed Id is discarded. The
        /// "InvalidIdentifier" key is a literal and is not among the static key fields. The message
        /// is the first parser error's text, or null if the error list is empty.
        /// </summary>
        public static ExpressionValidationResult ValidateVariableDeclarationIdentifier(string identifierCode)
        {
            var errorStrategy = new DefaultErrorStrategy();
            Statements.FromString<Id>(identifierCode, errorStrategy, null);

            if (errorStrategy.HasErrors)
            {
                return new ExpressionValidationResult
                       {
                           IsValid = false,
                           ValidationKey = "InvalidIdentifier",
                           ValidationMessage = errorStrategy.Errors.FirstOrDefault()?.Text
                       };
            }

            return new ExpressionValidationResult { IsValid = true };
        }

        public static ExpressionValidationResult ValidateExpression(string expressionCode)
        {
            return ValidateExpression(expressionCode, null);
        }

        /// <summary>
        /// Passes a null expected type, so any resolvable type is accepted.
        /// </summary>
        public static ExpressionValidationResult ValidateExpression(string expressionCode, IKrlNode parent)
        {
            return ValidateExpression(expressionCode, null, parent);
        }

        /// <summary>
        /// Uses the same order of checks as ValidateBooleanExpression: parse, ambiguity, unknown,
        /// then type. The expected type is optional, and a null hint leaves operands to resolve
        /// their own types.
        /// </summary>
        public static ExpressionValidationResult ValidateExpression(string expressionCode, IKrlDataType expectedType, IKrlNode parent)
        {
            Expression expression;
            if (TryParseExpression(expressionCode, parent, out expression) == false)
            {
                // Expression could not be parsed
                return new ExpressionValidationResult
                {
                    IsValid = false,
                    ValidationKey = InvalidExpression,
                    ValidationMessage = Resources.InvalidExpression
                };
            }

            var validationOptions = new ValidationOptions
                                    {
                                        ExpectedType = expectedType
                                    };

            var resultType = GetResultTypeInfo(expression, validationOptions);

            if (resultType.IsAmbiguous)
            {
                // Contradicting types in the expression.
                // Which does almost never occur since most functions expect normal identifiers or constants
                return new ExpressionValidationResult
                {
                    IsValid = false,
                    ValidationKey = AmbiguousDataType,
                    ValidationMessage = Resources.UndefinedDataType
                };
            }

            if (resultType.Type.IsUnknown())
            {
                return GetReasonForUnknownType(expression);
            }

            // With no expected type, any concrete inferred type counts as valid.
            if (expectedType == null)
            {
                // Valid expression since no type restriction
                return new ExpressionValidationResult { IsValid = true };
            }

            // The inferred type must equal the expected one exactly; for example, INT is not
            // accepted where REAL is expected.
            if (Equals(resultType.Type, expectedType))
            {
                // Expected type
                return new ExpressionValidationResult { IsValid = true };
            }

            return new ExpressionValidationResult
            {
                IsValid = false,
                ValidationKey = InvalidDataType,
                ValidationMessage = string.Format(Resources.InvalidDataType, resultType.Type.GetName())
            };
        }
    }
}
