/*
 * Checks KRL assignments and dat-file declarations for type mismatches, narrowing conversions,
 * writes to constants and unknown members, and reports each finding through AddResult. For dat
 * files, each declaration goes to AnalyseDeclaration, which handles array initializations and
 * variable declarations that have a constant initializer. For source files, each function's
 * statements are walked recursively, and every Assignment goes through AnalyzeAssignment. That
 * method resolves the target declaration (local first, then a global one from a public dat list)
 * and derives the target type. It then runs the constant-write, enum, arithmetic-operand and
 * char-string checks, and finally compares left and right types with TypesAreCompatible and
 * PrecisionIsLost. Each report is skipped when its id is suppressed globally or by a comment on
 * the node.
 */
namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Contracts;

    using Interfaces;

    using ObjectModel;

    using CustomDataType = ObjectModel.CustomDataType;

    /// <summary>
    /// Analyses assignments.
    /// </summary>
    public class AssignmentAnalyser : BackgroundFileAnalyser
    {
        /// <summary>
        /// Occurs when there is a loss of precision.
        /// </summary>
        internal const string AssignmentLoosesPrecision = nameof(AssignmentLoosesPrecision);

        /// <summary>
        /// Occurs when a type missmatch occurs in an assignment.
        /// </summary>
        internal const string AssignmentTypeMismatch = "AssignmentTypeMissmatch";

        /// <summary>
        /// Occurs when a type missmatch occurs in an expression.
        /// </summary>
        internal const string ExpressionTypeMismatch = "ExpressionTypeMissmatch";

        /// <summary>
        /// Occurs when a constant is assigned a new value.
        /// </summary>
        internal const string NoAssignmentToConstant = nameof(NoAssignmentToConstant);

        /// <summary>
        /// Occurs when an unknown path member is used in an assignment.
        /// </summary>
        internal const string UnknownMember = nameof(UnknownMember);

        /// <summary>
        /// The default ids.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentAnalyser"/> class.
        /// </summary>
        public AssignmentAnalyser()
        {
            // Maps each result id to its default severity: only precision loss is a warning, the
            // other four ids are errors. DefaultResultTypes hands out this same dictionary
            // instance, not a copy.
            this.defaultIds = new Dictionary<string, AnalyserResultType>
                                  {
                                      { UnknownMember, AnalyserResultType.Error },
                                      { AssignmentLoosesPrecision, AnalyserResultType.Warning },
                                      { AssignmentTypeMismatch, AnalyserResultType.Error },
                                      { NoAssignmentToConstant, AnalyserResultType.Error },
                                      { ExpressionTypeMismatch, AnalyserResultType.Error }
                                  };
        }

        /// <summary>
        /// Gets the default result type.
        /// </summary>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => this.defaultIds;

        /// <summary>
        /// Gets the analyser type.
        /// </summary>
        /// <returns>Returns the analyser type.</returns>
        public override FileType GetAnalyserType()
        {
            // Returns All rather than one file type, matching the two overrides below, which
            // handle dat declarations and source statements.
            return FileType.All;
        }

        /// <summary>
        /// Clones an analyser instance.
        /// </summary>
        /// <returns>A copy of the instance.</returns>
        public override object Clone()
        {
            // The only field is defaultIds, which the constructor rebuilds, so a fresh instance is
            // a full copy.
            return new AssignmentAnalyser();
        }

        /// <summary>
        /// Analyses the dat file.
        /// </summary>
        /// <param name="datFile">The dat file.</param>
        /// <exception cref="ArgumentNullException">datFile</exception>
        protected override void AnalyseDatFile(IDatFile datFile)
        {
            // A null dat file is a caller error and throws before any suppression check.
            if (datFile == null)
            {
                throw new ArgumentNullException(nameof(datFile));
            }

            // Every report produced on the dat path uses the AssignmentTypeMismatch id, including
            // enum and array initialization checks. Suppressing that id globally therefore skips
            // the whole dat walk up front.
            if (this.IsSuppressed(AssignmentTypeMismatch))
            {
                return;
            }

            foreach (IKrlDeclaration declaration in datFile.DeclarationList)
            {
                // The file path is threaded through so every result points at this dat file.
                this.AnalyseDeclaration(declaration, datFile.GetPath());
            }
        }

        /// <summary>
        /// Analyses the source.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        /// <exception cref="ArgumentNullException">sourceFile</exception>
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            // A null source file throws, mirroring the dat override.
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            // No global suppression check here, because the assignment path reports several
            // different ids and each is checked where it is raised. Nested statements are reached
            // through AnalyseStatement's recursion.
            foreach (IKrlFunction function in sourceFile.GetFunctions())
            {
                foreach (IKrlStatement statement in function.Statements)
                {
                    this.AnalyseStatement(statement, sourceFile.GetPath());
                }
            }
        }

        /// <summary>
        /// Checks if a left type and a right type are compatible.
        /// </summary>
        /// <param name="leftType">Left type.</param>
        /// <param name="rightType">Right type.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>Returns a value indicating whether the types can be used in assignments.</returns>
        private static bool TypesAreCompatible(IKrlDataType leftType, IKrlDataType rightType, string filePath)
        {
            // Compatibility is one-directional: the left side is the assignment target and the
            // right side is the value. Accepted pairs return true, and anything unmatched falls
            // through to false. For example, E6POS from FRAME returns true, while FRAME from E6POS
            // returns false here and is later classed as precision loss by PrecisionIsLost.
            // Integer targets also accept char values.
            if (leftType.IsInt() && rightType.Equals(BaseDataType.Char))
            {
                // dont ask why ...
                return true;
            }

            if (leftType.IsReal())
            {
                // Real targets accept int and char values, since both widen without loss.
                if (rightType.Equals(BaseDataType.Int) || rightType.Equals(BaseDataType.Char))
                {
                    return true;
                }
            }

            // E6POS accepts the smaller position types FRAME, POS and E3POS.
            if (leftType.Equals(BaseDataType.E6Pos))
            {
                if (rightType.Equals(BaseDataType.Frame) || rightType.Equals(BaseDataType.Pos) || rightType.Equals(BaseDataType.E3Pos))
                {
                    return true;
                }
            }

            // E3POS accepts only POS among the position types.
            if (leftType.Equals(BaseDataType.E3Pos))
            {
                if (rightType.Equals(BaseDataType.Pos))
                {
                    return true;
                }
            }

            // The axis family follows the same widening scheme: E6AXIS accepts E3AXIS and AXIS.
            if (leftType.Equals(BaseDataType.E6Axis))
            {
                if (rightType.Equals(BaseDataType.E3Axis) || rightType.Equals(BaseDataType.Axis))
                {
                    return true;
                }
            }

            if (leftType.Equals(BaseDataType.E3Axis))
            {
                if (rightType.Equals(BaseDataType.Axis))
                {
                    return true;
                }
            }

            // POS accepts FRAME.
            if (leftType.Equals(BaseDataType.Pos))
            {
                if (rightType.Equals(BaseDataType.Frame))
                {
                    return true;
                }
            }

            // Char targets accept int values.
            if (leftType.Equals(BaseDataType.Char))
            {
                if (rightType.Equals(BaseDataType.Int))
                {
                    return true;
                }

                // Char from real is not compatible. PrecisionIsLost does not list that pair
                // either, so the caller reports it as a type mismatch error.
                if (rightType.IsReal())
                {
                    bool isDatFile = filePath.IsDatFile();
                    return false;
                }
            }

            // Every other pair, including the reverse direction of each entry above, counts as
            // incompatible.
            return false;
        }

        /// <summary>
        /// Adds the type mismatch result.
        /// </summary>
        /// <param name="assignment">The assignment.</param>
        /// <param name="leftType">Type of the left.</param>
        /// <param name="rightType">Type of the right.</param>
        /// <param name="filePath">The file path.</param>
        private void AddTypeMismatchResult(Assignment assignment, IKrlDataType leftType, IKrlDataType rightType, string filePath)
        {
            // Checks the global suppression first, then a suppression on the assignment's own
            // comment.
            if (this.IsSuppressed(AssignmentTypeMismatch))
            {
                return;
            }

            if (this.IsSuppressed(assignment.GetComment(), AssignmentTypeMismatch))
            {
                return;
            }

            // The report spans the right-hand expression from Column to EndColumn. The message is
            // formatted with the right type name first and the left type name second.
            var result = new AnalyserResult(this, AssignmentTypeMismatch)
                             {
                                 Line = assignment.Line,
                                 Column = assignment.Expression.Column,
                                 Length = assignment.Expression.EndColumn - assignment.Expression.Column,
                                 Message = string.Format(AnalyserResources.TypeMissmatch, rightType.GetName(), leftType.GetName()),
                                 Path = filePath,
                                 Node = assignment
                             };
            this.AddResult(result);
        }

        /// <summary>
        /// Adds the type mismatch result.
        /// </summary>
        /// <param name="arrayInitialization">The array initialization.</param>
        /// <param name="leftType">Type of the left.</param>
        /// <param name="rightType">Type of the right.</param>
        /// <param name="filePath">The file path.</param>
        private void AddTypeMismatchResult(ArrayInitialization arrayInitialization, IKrlDataType leftType, IKrlDataType rightType, string filePath)
        {
            // Same suppression order as the assignment overload, but checked against the array
            // initialization's comment.
            if (this.IsSuppressed(AssignmentTypeMismatch))
            {
                return;
            }

            if (this.IsSuppressed(arrayInitialization.GetComment(), AssignmentTypeMismatch))
            {
                return;
            }

            // Here the report spans only the initializing constant, not the whole declaration.
            var result = new AnalyserResult(this, AssignmentTypeMismatch)
                             {
                                 Line = arrayInitialization.Line,
                                 Column = arrayInitialization.Constant.Column,
                                 Length = arrayInitialization.Constant.EndColumn - arrayInitialization.Constant.Column,
                                 Message = string.Format(AnalyserResources.TypeMissmatch, rightType.GetName(), leftType.GetName()),
                                 Path = filePath,
                                 Node = arrayInitialization
                             };
            this.AddResult(result);
        }

        /// <summary>
        /// Analyses an arithmetic expression.
        /// </summary>
        /// <param name="addition">The addition which is not an addition.</param>
        /// <param name="assignment">The assignment.</param>
        private void AnalyseArithmeticExpression(IKrlAddition addition, Assignment assignment)
        {
            // A null addition is ignored.
            if (addition == null)
            {
                return;
            }

            // only if there is an arithmetic expression
            if (addition.Operands.Count <= 1)
            {
                // An addition with one operand has no arithmetic operator, so there is nothing to
                // check.
                return;
            }

            // all operands must be int, real or a variable -> this is only a valid substraction
            foreach (IKrlMultiplication operand in addition.Operands)
            {
                // The loop returns at the first operand whose type is null, real, int or unknown,
                // so only operands before it are reported. For example, operands typed BOOL, INT,
                // BOOL report only the first BOOL.
                IKrlDataType type = operand.GetDataType();
                if (type == null || type.IsReal() || type.IsInt())
                {
                    return;
                }

                if (type.IsUnknown())
                {
                    return;
                }

                // The comment suppression is re-checked for each operand, but it does not change
                // between iterations.
                if (this.IsSuppressed(assignment.GetComment(), ExpressionTypeMismatch))
                {
                    return;
                }

                // Results from this check carry Root, messageId and SuppressCommentLine in
                // Userdata instead of setting Node. The length is taken from the operand's KRL
                // text.
                var result = new AnalyserResult(this, ExpressionTypeMismatch)
                                 {
                                     Line = operand.Line,
                                     Column = operand.Column,
                                     Message = string.Format(AnalyserResources.TypeMissmatchInExpression, type.ToKrl()),
                                     Length = operand.ToKrl().Length,
                                     Path = assignment.GetPath()
                                 };
                result.Userdata["Root"] = operand;
                result.Userdata["messageId"] = ExpressionTypeMismatch;
                result.Userdata["SuppressCommentLine"] = operand.Line;
                this.AddResult(result);
            }
        }

        private void AnalyseArrayInitialization(ArrayInitialization arrayInitialization)
        {
            // The target type comes from the identifier being initialized, e.g. the declared
            // element type of the array.
            IKrlDataType typeDefinition = arrayInitialization.IdReference.GetDataType();

            // Char arrays accept only string or char constants; any other constant is a mismatch.
            if (typeDefinition.IsCharArray())
            {
                if (!(arrayInitialization.Constant is ConstantString) && !(arrayInitialization.Constant is ConstantChar))
                {
                    this.AddTypeMismatchResult(arrayInitialization, typeDefinition, arrayInitialization.Constant.GetDataType(), arrayInitialization.GetPath());
                    return;
                }
            }
            else if (typeDefinition.IsChar() && arrayInitialization.Constant is ConstantString constant)
            {
                // A single char accepts a string of length 0 or 1. A string like "AB" is reported,
                // with ArrayOf.Char as the right type so the message names a char array.
                if (constant.Value.Length > 1)
                {
                    this.AddTypeMismatchResult(arrayInitialization, typeDefinition, ArrayOf.Char, arrayInitialization.GetPath());
                }

                return;
            }
            else if (!typeDefinition.IsAssignableFrom(arrayInitialization.Constant))
            {
                // For all other types, the declared type itself decides whether the constant is
                // assignable.
                this.AddTypeMismatchResult(arrayInitialization, typeDefinition, arrayInitialization.Constant.GetDataType(), arrayInitialization.GetPath());
            }
        }

        private void AnalyseDeclaration(IKrlDeclaration declaration, string filePath)
        {
            // Declaration kinds other than these two are not checked.
            switch (declaration)
            {
                case ArrayInitialization arrayInitialization:
                    this.AnalyseArrayInitialization(arrayInitialization);
                    break;
                case VariableDeclaration variableDeclaration:
                    this.AnalyzeVariableDeclaration(filePath, variableDeclaration);
                    break;
            }
        }

        private void AnalyseDeclaration(IKrlDataType targetType, IKrlDataType resultType, VariableDeclaration variableDeclaration, Constant constant, string filePath)
        {
            // The checks run in the same order as AnalyseTypes: exact match, then the
            // compatibility table, then an unknown right type is skipped. There is no
            // precision-loss branch, so a declaration such as INT from a REAL constant is reported
            // as a mismatch error, not a warning.
            if (targetType.Equals(resultType))
            {
                // exact same type
                return;
            }

            if (TypesAreCompatible(targetType, resultType, filePath))
            {
                return;
            }

            if (resultType.IsUnknown())
            {
                return;
            }

            var messageFormat = resultType.IsUnknown() ? AnalyserResources.TypeMissmatchForUnknownAggregate : AnalyserResources.TypeMissmatch;
            var twoType = resultType.IsUnknown() ? targetType.ToKrl() : resultType.ToKrl();
            // The report uses the declaration's line, but its columns span only the constant.
            var result = new AnalyserResult(this, AssignmentTypeMismatch)
                             {
                                 Line = variableDeclaration.Line,
                                 Column = constant.Column,
                                 Length = constant.EndColumn - constant.Column,
                                 Message = string.Format(messageFormat, twoType, targetType.ToKrl()),
                                 Path = filePath,
                                 Node = variableDeclaration
                             };
            this.AddResult(result);
        }

        private void AnalyseExpression(IKrlExpression expression, Assignment assignment)
        {
            // Either side of the expression may be null and is then skipped. Each addition on
            // either side is checked on its own.
            if (expression.LeftOperand != null)
            {
                foreach (IKrlAddition addition in expression.LeftOperand.Operands)
                {
                    this.AnalyseArithmeticExpression(addition, assignment);
                }
            }

            if (expression.RightOperand != null)
            {
                foreach (IKrlAddition addition in expression.RightOperand.Operands)
                {
                    this.AnalyseArithmeticExpression(addition, assignment);
                }
            }
        }

        private void AnalyseStatement(IKrlStatement statement, string filePath)
        {
            // if it has other statements like if then
            if (statement is IStatementHolder statementHolder)
            {
                // Statement holders such as IF blocks are searched depth-first, so assignments at
                // any nesting level are reached.
                foreach (IKrlStatement subStatement in statementHolder.GetStatements())
                {
                    this.AnalyseStatement(subStatement, filePath);
                }
            }

            // This check is separate from the holder check, so a statement that is both a holder
            // and an assignment gets both treatments.
            if (statement is Assignment assignment)
            {
                this.AnalyzeAssignment(filePath, assignment);
            }
        }

        /// <summary>
        /// Checks for the types if are assignable.
        /// </summary>
        /// <param name="leftType">The left type.</param>
        /// <param name="rightType">The right type.</param>
        /// <param name="assignment">The assignment.</param>
        /// <param name="filePath">The file path.</param>
        private void AnalyseTypes(IKrlDataType leftType, IKrlDataType rightType, Assignment assignment, string filePath)
        {
            // Same-type and compatible pairs end here, so only incompatible pairs reach the
            // precision and mismatch reports.
            if (leftType.Equals(rightType))
            {
                // exact same type
                return;
            }

            if (TypesAreCompatible(leftType, rightType, filePath))
            {
                return;
            }

            var identifierReference = assignment.IdReference;

            // A narrowing pair becomes a warning instead of an error. For example, INT from REAL
            // gives AssignmentLoosesPrecision, while CHAR from REAL is not a narrowing pair and
            // gives AssignmentTypeMismatch.
            if (this.PrecisionIsLost(leftType, rightType))
            {
                if (this.IsSuppressed(AssignmentLoosesPrecision))
                {
                    return;
                }

                // Comment suppression here is a plain substring test for "Suppress
                // AssignmentLoosesPrecision" in the assignment's comment.
                if (assignment.Comment != null && (assignment.Comment.Contains("Suppress " + nameof(AssignmentLoosesPrecision))))
                {
                    return;
                }

                // The warning is anchored at the target identifier's column and sets no Length.
                var result = new AnalyserResult(this, AssignmentLoosesPrecision)
                                 {
                                     Line = assignment.Line,
                                     Column = identifierReference.Column,
                                     Message = string.Format(AnalyserResources.DangerousCast, rightType.ToKrl(), leftType.ToKrl()),
                                     Path = filePath,
                                     Node = assignment
                                 };
                this.AddResult(result);
                return;
            }

            // Every remaining incompatible pair is reported as a mismatch error.
            this.AddTypeMismatchResult(assignment, leftType, rightType, filePath);
        }

        private void AnalyzeAssignment(string filePath, Assignment assignment)
        {
            // Without a declaration there is no target type, so none of the checks below run,
            // including the constant-write check.
            IKrlDeclaration declaration = this.GetDeclaration(assignment);
            if (declaration == null)
            {
                // we cant get the target type
                return;
            }

            // signals are a special case -> actually, we should also check for all kinds of data which are no basetypes
            IKrlDataType targetType = this.GetTargetType(declaration, assignment);
            // An unknown target type stops all checks here. This includes invalid struct members,
            // which GetTargetType has already reported.
            if (targetType.IsUnknown())
            {
                // dont check unknown
                return;
            }

            // skip constant check when variabledeclaration has been visited
            // VariableDeclarations has an assignment while calling AnalyseExpression(assignment.Expression, assignment) and produce a false positive
            this.AnalyzeVariableDeclaration(filePath, assignment, declaration);

            // nested if has to be here, otherwise targetType gets type unknown during next function execution
            if (this.AnalyzeCustomDataType(assignment, targetType))
            {
                return;
            }

            // The arithmetic operand check only adds reports; it never stops the remaining type
            // checks.
            if (!this.IsSuppressed(ExpressionTypeMismatch))
            {
                this.AnalyseExpression(assignment.Expression, assignment);
            }

            // A char target given a string constant is fully decided here. "A" passes, and "AB" is
            // reported as a char array; the general type comparison is skipped in both cases.
            if (targetType.IsChar() && assignment.Expression.TryGetConstantString(out string aString))
            {
                if (aString.Length > 1)
                {
                    this.AddTypeMismatchResult(assignment, targetType, ArrayOf.Char, filePath);
                }

                return;
            }

            // The target type is passed in as context for resolving the expression's type.
            IKrlDataType rightType = assignment.Expression.GetResultingType(targetType);
            if (rightType == null)
            {
                // - assignment is not correct (maybe missing operand)
                // - the constant was not resolved because it is a parameter or similar
                // - its a constant which cannot be resolved at the moment
                return;
            }

            // When the right type is unknown, AnalyzeUnknownType decides everything and
            // AnalyseTypes is never called.
            if (this.AnalyzeUnknownType(filePath, assignment, rightType, targetType))
            {
                return;
            }

            this.AnalyseTypes(targetType, rightType, assignment, filePath);
        }

        private bool AnalyzeCustomDataType(Assignment assignment, IKrlDataType targetType)
        {
            // Only enum custom types are checked. The matched type from IsAssignableFrom is
            // discarded; a true result just ends the assignment's analysis.
            if (targetType is CustomDataType { Type: KnownCustomTypes.Enum } customDataType && this.IsAssignableFrom(customDataType, assignment.Expression, out _))
            {
                return true;
            }

            return false;
        }

        private bool AnalyzeUnknownType(string filePath, Assignment assignment, IKrlDataType rightType, IKrlDataType targetType)
        {
            // Returning false here lets a known right type go on to the ordinary type checks.
            if (!rightType.IsUnknown())
            {
                return false;
            }

            // Returning true without a report still stops the caller, so an unknown right type is
            // never compared further.
            if (this.IsSuppressed(UnknownMember))
            {
                return true;
            }

            // An unknown right type is reported only for enum targets; for other targets it passes
            // silently.
            if (!(targetType is CustomDataType { Type: KnownCustomTypes.Enum }))
            {
                return true;
            }

            // Like the precision check, this uses a substring test for "Suppress UnknownMember" in
            // the comment.
            if (assignment.Comment != null && assignment.Comment.Contains("Suppress " + nameof(UnknownMember)))
            {
                return true;
            }

            // The report spans the whole expression's KRL text and uses Userdata, not Node, in the
            // same way as the arithmetic check.
            var result = new AnalyserResult(this, UnknownMember)
            {
                Line = assignment.Expression.Line,
                Column = assignment.Expression.Column,
                Length = assignment.Expression.ToKrl().Length,
                Message = string.Format(AnalyserResources.UnknownMember, assignment.Expression.ToKrl()),
                Path = filePath
            };
            result.Userdata["Root"] = assignment;
            result.Userdata["messageId"] = UnknownMember;
            result.Userdata["SuppressCommentLine"] = assignment.Line;
            this.AddResult(result);

            return true;
        }

        private void AnalyzeVariableDeclaration(string filePath, Assignment assignment, IKrlDeclaration declaration)
        {
            // Only variable declarations can carry a constant modifier, so other declaration kinds
            // are ignored.
            if (!(declaration is VariableDeclaration variableDeclaration))
            {
                // assign only analyzed for variable declarations
                return;
            }

            // The global suppression is checked before the per-assignment comment, so a global
            // setting skips this check without reading the comment.
            if (this.IsSuppressed(NoAssignmentToConstant))
            {
                return;
            }

            if (variableDeclaration.ConstantModifier == null)
            {
                // the declaration is not a constant, this analyser does not cover that
                return;
            }

            if (this.IsSuppressed(assignment.GetComment(), NoAssignmentToConstant))
            {
                return;
            }

            // The report spans the whole assignment from Column to EndColumn.
            var result = new AnalyserResult(this, NoAssignmentToConstant)
                         {
                             Line = assignment.Line,
                             Column = assignment.Column,
                             Message = string.Format(AnalyserResources.NoAssignmentToConstant, assignment.ToKrl()),
                             Length = assignment.EndColumn - assignment.Column,
                             Path = filePath,
                             Node = assignment
                         };
            this.AddResult(result);
        }

        private void AnalyzeVariableDeclaration(string filePath, VariableDeclaration variableDeclaration)
        {
            // Only declarations that have a Constant initializer are checked; other dat
            // declarations are skipped.
            if (!(variableDeclaration.Constant is Constant constant))
            {
                // just for constants
                return;
            }

            if (this.IsSuppressed(this.GetComment(variableDeclaration), AssignmentTypeMismatch))
            {
                return;
            }

            // Custom types other than enums, such as structures, are not checked at all.
            if (variableDeclaration.Type is CustomDataType customDataType)
            {
                // enumerations are a special case
                if (customDataType.Type != KnownCustomTypes.Enum)
                {
                    return;
                }

                // If no enum declaration with that name is visible, nothing is reported.
                IKrlEnumDeclaration enumDeclaration = variableDeclaration.GetVisibleEnumDeclaration(customDataType.Name);
                if (enumDeclaration != null)
                {
                    // The constant's value is compared as text against the enum's members; a value
                    // the enum does not contain is a mismatch. This report sets no Length.
                    string value = variableDeclaration.Constant.GetValue().ToString();

                    if (!enumDeclaration.Contains(value))
                    {
                        var result = new AnalyserResult(this, AssignmentTypeMismatch)
                                         {
                                             Line = variableDeclaration.Line,
                                             Column = constant.Column,
                                             Message = string.Format(AnalyserResources.TypeMissmatch, value, variableDeclaration.Type.ToKrl()),
                                             Path = variableDeclaration.GetPath(),
                                             Node = variableDeclaration
                                         };
                        this.AddResult(result);
                    }
                }
            }
            else
            {
                // Base types are compared by mapping the constant's class to a type. Unmapped
                // constant kinds become Unknown, which AnalyseDeclaration skips.
                IKrlDataType rightType = this.GetTypeFromConstant(constant);
                this.AnalyseDeclaration(variableDeclaration.Type, rightType, variableDeclaration, constant, filePath);
            }
        }

        private IKrlDeclaration GetDeclaration(Assignment assignment)
        {
            // Resolution tries the identifier's own declaration first. It falls back to a global
            // lookup by name only when that returns null.
            IKrlDeclaration declaration = assignment.IdReference.GetDeclaration();
            if (declaration != null)
            {
                return declaration;
            }

            // The module may be null. The model passed on is then null, and the global lookup
            // returns null.
            return this.GetGlobalDeclaration(assignment.Module?.Model, assignment.IdReference.Name);
        }

        /// <summary>
        /// Gets the global declaration.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <returns>The global declaration.</returns>
        internal IIdentifierDeclaration GetGlobalDeclaration(IKrlModel model, string name)
        {
            // Only modules that have a dat file are searched. A null model gives an empty
            // sequence, so the method returns null instead of throwing.
            IEnumerable<IKrlModule> modules = model?.GetModules().Where(m => m.HasDatFile());
            modules = modules ?? Enumerable.Empty<IKrlModule>();

            foreach (IKrlModule module in modules)
            {
                IDeclarationList declarationList = module.DeclarationList;
                // Only public declaration lists can contribute global declarations.
                if (!declarationList.Public)
                {
                    continue;
                }

                IIdentifierDeclaration declaration = declarationList.GetDeclaration<IIdentifierDeclaration>(name);

                // A name found in a module but not marked Global is skipped. The search continues,
                // and the first global match in module order wins.
                if (declaration is IKrlDeclarationWithModifiers declarationWithModifiers && declarationWithModifiers.Global)
                {
                    return declaration;
                }
            }

            return null;
        }

        private string GetEnumValue(IKrlExpression expression)
        {
            // Returns null when the expression is not a constant enumeration value, which makes
            // IsAssignableFrom fail.
            if (expression.TryGetConstantEnumeration(out string evalue))
            {
                return evalue;
            }

            return null;
        }

        private IKrlDataType GetTargetType(IKrlDeclaration declaration, IKrlAssignment assignment)
        {
            // analyze type mismatch for int or real
            if (declaration is Signal signalDeclaration)
            {
                if (signalDeclaration.IsAnalog)
                {
                    return BaseDataType.Real;
                }

                if (signalDeclaration.EndIo != null)
                {
                    // group of IOs (integer value), Example: signal $IN[4] to $IN[6]
                    return BaseDataType.Int;
                }

                // single IO (boolean value)
                return BaseDataType.Bool;
            }

            // For a member path the last member's type is used. For example, in a.b.c the target
            // type is the type of c.
            IKrlDataType identifierType = assignment.IdReference.HasPath() ? assignment.IdReference.Path.Last().GetDataType() : assignment.IdReference.GetDataType();

            // An invalid struct member is reported here, and Unknown is returned so that
            // AnalyzeAssignment stops at its unknown-target check.
            if (identifierType.Equals(CustomDataType.InvalidStrucMember))
            {
                this.MarkInvalidStructMember(assignment);
                return DataType.Unknown; // don't check further
            }

            return identifierType;
        }

        private IKrlDataType GetTypeFromConstant(Constant constant)
        {
            if (constant is ConstantBool)
            {
                return BaseDataType.Bool;
            }

            if (constant is ConstantInteger)
            {
                return BaseDataType.Int;
            }

            if (constant is ConstantReal)
            {
                return BaseDataType.Real;
            }

            if (constant is ConstantChar)
            {
                return BaseDataType.Char;
            }

            // String constants map to Char just like char constants, so a string initializer on a
            // char declaration compares as an exact match.
            if (constant is ConstantString)
            {
                return BaseDataType.Char;
            }

            return DataType.Unknown;
        }

        private bool IsAssignableFrom(CustomDataType targetType, IKrlExpression expression, out CustomDataType matched)
        {
            // Fails when the expression is not a constant enumeration value; in that case no enum
            // declaration is searched.
            string constant = this.GetEnumValue(expression);

            if (constant == null)
            {
                matched = null;

                return false;
            }

            // Enum declarations are matched by name ignoring case. For a match, the declaration
            // must contain the value and its type must equal the target type. The visible
            // declarations are materialized with ToList before filtering.
            foreach (IKrlEnumDeclaration declaration in expression.GetVisibleEnumDeclarations().ToList().Where(x => x.Name.Equals(targetType.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                if (declaration.Contains(constant))
                {
                    if (declaration.Type.Equals(targetType))
                    {
                        matched = declaration.Type.As<CustomDataType>();
                        return true;
                    }
                }
            }

            // Reached when no visible enum of that name contains the value, or when the one that
            // does has a different type.
            matched = null;

            return false;
        }

        private void MarkInvalidStructMember(IKrlAssignment assignment)
        {
            // Only a comment on the assignment can suppress this report.
            if (this.IsSuppressed(this.GetComment(assignment), UnknownMember))
            {
                return;
            }

            // The report covers only the name of the last path member, which is the member
            // GetTargetType found invalid.
            IKrlMemberPath invalidMember = assignment.IdReference.Path.Last();
            var result = new AnalyserResult(this, UnknownMember)
                         {
                             Line = invalidMember.Line,
                             Column = invalidMember.Column,
                             Length = invalidMember.Name.Length,
                             Message = string.Format(AnalyserResources.UnknownMember, invalidMember.Name),
                             Path = assignment.GetPath(),
                             Node = assignment
                         };
            this.AddResult(result);
        }

        /// <summary>
        /// Narrowing pairs are mostly the reverse of the compatible pairs in TypesAreCompatible,
        /// plus INT from REAL. They are only consulted after the compatibility check has failed.
        /// For example, FRAME from E6POS, POS from E3POS and AXIS from E6AXIS all return true.
        /// </summary>
        private bool PrecisionIsLost(IKrlDataType leftType, IKrlDataType rightType)
        {
            if (leftType.IsFrame())
            {
                if (rightType.IsE6Pos())
                {
                    return true;
                }

                if (rightType.IsE3Pos())
                {
                    return true;
                }

                if (rightType.IsPos())
                {
                    return true;
                }
            }

            // Integer from real drops the fractional part, so it counts as precision loss.
            if (leftType.IsInt() && rightType.IsReal())
            {
                return true;
            }

            if (leftType.IsPos())
            {
                if (rightType.IsE6Pos())
                {
                    return true;
                }

                if (rightType.IsE3Pos())
                {
                    return true;
                }
            }

            // E3POS from E6POS loses the extra values, so it counts as narrowing.
            if (leftType.IsE3Pos() && rightType.IsE6Pos())
            {
                return true;
            }

            if (leftType.IsAxis())
            {
                if (rightType.IsE6Axis())
                {
                    return true;
                }

                if (rightType.IsE3Axis())
                {
                    return true;
                }
            }

            // E3AXIS from E6AXIS is the axis counterpart of the E3POS rule above.
            if (leftType.IsE3Axis() && rightType.IsE6Axis())
            {
                return true;
            }

            // Any other pair, such as CHAR from REAL, is not narrowing, and the caller reports it
            // as a type mismatch.
            return false;
        }
    }
}
