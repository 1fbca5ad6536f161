namespace BelneVel.Krl2.Visitors
{
    using System;
    using System.Collections.Generic;
    using Annotations;
    using Contracts;
    using ObjectModel;
    using Serialization;

    /// <summary>
    /// Visitor dedicated to formatting KRL AST.
    /// </summary>
    public class KrlFormatterVisitor : Visitor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KrlFormatterVisitor"/> class.
        /// </summary>
        public KrlFormatterVisitor()
            : this(new FormatterSettings())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlFormatterVisitor"/> class by settings.
        /// </summary>
        /// <param name="settings">Customized settings.</param>
        public KrlFormatterVisitor([NotNull] IFormatterSettings settings)
        {
            // ReSharper disable once JoinNullCheckWithUsage
            if (settings == null)
            {
                // Every visit reads Settings, so a null value is rejected up front instead of
                // failing on the first node.
                throw new ArgumentNullException(nameof(settings));
            }

            this.Settings = settings;
            // Each visitor writes to its own builder, so Code holds only what this instance has
            // visited.
            this.CodeBuilder = new CodeBuilder();
        }

        /// <summary>
        /// Gets the code built by the visitor.
        /// </summary>
        /// <value>
        /// The string containing the visitor's code.
        /// </value>
        public string Code => this.CodeBuilder.ToString();

        /// <summary>
        /// Gets or sets the formatter settings.
        /// </summary>
        /// <value>
        /// The current formatter settings.
        /// </value>
        /// <remarks>
        /// The settings may be changed during run time.
        /// </remarks>
        public IFormatterSettings Settings { get; set; }

        /// <summary>
        /// Gets the code builder.
        /// </summary>
        /// <value>
        /// The internal code builder to add the code to.
        /// </value>
        protected ICodeBuilder CodeBuilder { get; }

        /// <summary>
        /// Visits a <see cref="IKrlReturn" />.
        /// </summary>
        /// <param name="returnStatement">The statement to visit.</param>
        public override void VisitReturn([NotNull] IKrlReturn returnStatement)
        {
            this.AppendIndentation();

            this.AppendKeyWord("Return");

            // A return without an expression is written as the keyword alone, with no trailing
            // space.
            if (returnStatement.Expression != null)
            {
                this.CodeBuilder.Append(" ");
                this.AppendExpression(returnStatement.Expression);
            }

            this.AppendComment(returnStatement, true);
        }

        /// <summary>
        /// Visits on error proceed.
        /// </summary>
        /// <param name="onErrorProceedStatement">The <see cref="IKrlOnErrorProceed"/> to visit.</param>
        public override void VisitOnErrorProceed(IKrlOnErrorProceed onErrorProceedStatement)
        {
            this.AppendIndentation();

            this.AppendKeyWord("On_Error_Proceed");

            this.AppendComment(onErrorProceedStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlIf" /> node, if, else-if and else parts included.
        /// </summary>
        /// <param name="ifStatement">The <see cref="IKrlIf" /> to visit.</param>
        public override void VisitIf(IKrlIf ifStatement)
        {
            this.VisitStatement(ifStatement);
        }

        /// <summary>
        /// Visits an <see cref="IKrlAssignment" />.
        /// </summary>
        /// <param name="assignmentStatement">The <see cref="IKrlAssignment" /> to visit.</param>
        public override void VisitAssignment(IKrlAssignment assignmentStatement)
        {
            this.AppendIndentation();

            this.AppendAssignment(assignmentStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlCall" />.
        /// </summary>
        /// <param name="callStatement">The <see cref="IKrlCall" /> to visit.</param>
        public override void VisitCall(IKrlCall callStatement)
        {
            this.AppendIndentation();

            this.AppendCall(callStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlEmptyLine" />.
        /// </summary>
        /// <param name="emptyLineStatement">The <see cref="IKrlEmptyLine" /> to visit.</param>
        public override void VisitEmptyLine(IKrlEmptyLine emptyLineStatement)
        {
            if (emptyLineStatement.CommentElement != null)
            {
                // Comment-only lines are indented only when IndentComments is set; otherwise they
                // start at column zero.
                if (this.Settings.IndentComments)
                {
                    this.AppendIndentation();
                }

                this.AppendComment(emptyLineStatement, true);
            }
            else
            {
                // A blank line with no comment becomes exactly one newline, with no indentation
                // added.
                this.CodeBuilder.AppendLine();
            }
        }

        /// <summary>
        /// Visits a <see cref="IKrlFor" /> node.
        /// </summary>
        /// <param name="forStatement">The <see cref="IKrlFor" /> to visit.</param>
        /// <remarks>
        /// Note: Inspite of the fact that For x=y To z is <b>not</b> an extendable statement,
        /// it should be visited like any other statement with children statements
        /// to avoid code degradation.
        /// </remarks>
        public override void VisitForLoop([NotNull] IKrlFor forStatement)
        {
            // NOTE: not extendable statement, eg:
            // FOR i = 0 TO j STEP 1 ; foo bar
            // FOR i = 0 TO j STEP 1;
            this.CodeBuilder.Append(this.Settings.IndentationString);

            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("For "));
            // No newline is passed, so the header stays on a single line until the comment at the
            // end of the header.
            this.AppendAssignment(forStatement.From, false);

            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format(" To "));
            this.AppendAddition(forStatement.To);

            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format(" Step "));
            // Step is always written, even if the source omitted it.
            this.CodeBuilder.Append(forStatement.Step.ToString());

            // Ends the header line; only the trailing comment sits between the header and the
            // newline.
            this.AppendComment(forStatement, true);

            // increased indentation level
            this.VisitChildren(forStatement.Statements);

            // VisitChildren has already restored the level, so ENDFOR lines up with its FOR.
            this.CodeBuilder.Append(this.Settings.IndentationString);
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("Endfor"));

            this.AppendComment(forStatement.EndFor, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlFunction" /> or one that represents a main program.
        /// </summary>
        /// <param name="function">The <see cref="IKrlFunction" /> to visit.</param>
        public override void VisitFunction(IKrlFunction function)
        {
            // let's add empty line between functions
            if (this.CodeBuilder.Length > 0)
            {
                this.CodeBuilder.AppendLine();
            }

            this.CodeBuilder.AppendLine(function.GetSignatureString());
            this.VisitChildren(function.Statements, this.Settings.IndentFunctionStatements);

            // Written with Append, not AppendLine, so whatever comes next starts on the same line
            // unless it adds its own newline first.
            this.CodeBuilder.Append(function.End.ToKrl());
        }

        /// <summary>
        /// Visits a <see cref="IKrlLoop" /> statement.
        /// </summary>
        /// <param name="loopStatement">The <see cref="IKrlLoop" /> to visit.</param>
        public override void VisitLoop(IKrlLoop loopStatement)
        {
            this.CodeBuilder.Append(this.Settings.IndentationString);
            this.AppendKeyWord("Loop");

            this.AppendComment(loopStatement, true);

            // The body's indent has to be raised before the children run and lowered before
            // ENDLOOP, or the closing keyword would come out indented like the body.
            this.Settings.IncreaseIndent();
            foreach (var statement in loopStatement.Statements)
            {
                statement.AcceptVisitor(this);
            }

            this.Settings.DecreaseIndent();

            this.CodeBuilder.Append(this.Settings.IndentationString);
            this.AppendKeyWord("Endloop");

            this.AppendComment(loopStatement.EndLoop, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlRepeat" /> node.
        /// </summary>
        /// <param name="repeatStatement">The <see cref="IKrlRepeat" /> statement to visit.</param>
        public override void VisitRepeatLoop(IKrlRepeat repeatStatement)
        {
            this.CodeBuilder.Append(this.Settings.IndentationString);
            this.AppendKeyWord("Repeat");

            this.AppendComment(repeatStatement, true);

            // Raises the indent level before the body, as for LOOP, so that UNTIL lines up with
            // REPEAT.
            this.Settings.IncreaseIndent();
            foreach (var statement in repeatStatement.Statements)
            {
                statement.AcceptVisitor(this);
            }

            this.Settings.DecreaseIndent();

            this.CodeBuilder.Append(this.Settings.IndentationString);
            this.AppendKeyWord("Until");

            this.CodeBuilder.Append(" ");

            this.AppendExpression(repeatStatement.Until.Expression);

            this.AppendComment(repeatStatement.Until, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlSwitchStatement"/>.
        /// </summary>
        /// <param name="switchStatement">The <see cref="IKrlSwitchStatement"/> statement to visit.</param>
        public override void VisitSwitch(IKrlSwitchStatement switchStatement)
        {
            // let's use the serializer to make it easier :)
            var code = switchStatement.ToKrl(new FormatterContext { Count = this.Settings.Indentation });
            // AppendLine here assumes the serialized text has no trailing newline, so the next
            // statement still starts on its own line.
            this.CodeBuilder.AppendLine(code);
        }

        /// <summary>
        /// Visits a <see cref="IKrlTimeBlockEnd" /> node.
        /// </summary>
        /// <param name="timeBlockEndStatement">The <see cref="IKrlTimeBlockEnd" /> statement to visit.</param>
        public override void VisitTimeBlockEnd(IKrlTimeBlockEnd timeBlockEndStatement)
        {
            this.AppendIndentation();
            this.AppendKeyWord("Time_Block");
            this.CodeBuilder.Append(" ");
            this.AppendKeyWord("End");
            this.CodeBuilder.Append(" = ");
            this.AppendExpression(timeBlockEndStatement.Expression);

            this.AppendComment(timeBlockEndStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlTimeBlockPart" /> node.
        /// </summary>
        /// <param name="timeBlockPartStatement">The <see cref="IKrlTimeBlockPart" /> statement to visit.</param>
        public override void VisitTimeBlockPart(IKrlTimeBlockPart timeBlockPartStatement)
        {
            this.AppendIndentation();
            this.AppendKeyWord("Time_Block");
            this.CodeBuilder.Append(" ");
            this.AppendKeyWord("Part");
            this.CodeBuilder.Append(" = ");
            this.AppendExpression(timeBlockPartStatement.Expression);

            this.AppendComment(timeBlockPartStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlTimeBlockStart" /> node.
        /// </summary>
        /// <param name="timeBlockStartStatement">The <see cref="IKrlTimeBlockStart" /> statement to visit.</param>
        public override void VisitTimeBlockStart(IKrlTimeBlockStart timeBlockStartStatement)
        {
            this.AppendIndentation();
            this.AppendKeyWord("Time_Block");
            this.CodeBuilder.Append(" ");
            this.AppendKeyWord("Start");

            this.AppendComment(timeBlockStartStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlTrigger" /> statement.
        /// </summary>
        /// <param name="triggerStatement">The <see cref="IKrlTrigger" /> to visit.</param>
        public override void VisitTrigger(IKrlTrigger triggerStatement)
        {
            this.AppendIndentation();
            // ToKrl output is taken whole, so keyword case and comment formatting settings do not
            // apply to triggers.
            this.CodeBuilder.AppendLine(triggerStatement.ToKrl());
        }

        /// <summary>
        /// Visits a <see cref="IVariableDeclaration" />.
        /// </summary>
        /// <param name="variableDeclarationStatement">The <see cref="IVariableDeclaration" /> to visit.</param>
        public override void VisitVariableDeclaration(IVariableDeclaration variableDeclarationStatement)
        {
            this.AppendIndentation();
            if (variableDeclarationStatement.Decl)
            {
                this.AppendKeyWord("Decl");
                this.CodeBuilder.Append(" ");
            }

            if (variableDeclarationStatement.Global)
            {
                this.AppendKeyWord("Global");
                this.CodeBuilder.Append(" ");
            }

            if (variableDeclarationStatement.Const)
            {
                this.AppendKeyWord("Const");
                this.CodeBuilder.Append(" ");
            }

            this.CodeBuilder.Append(variableDeclarationStatement.Type.ToKrl());
            this.CodeBuilder.Append(" ");

            // The flag places ", " only between identifiers; for example, a, b, c gives "a, b, c".
            var first = true;
            foreach (var id in variableDeclarationStatement.GetIds())
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    this.CodeBuilder.Append(", ");
                }

                this.AppendId(id);
            }

            if (variableDeclarationStatement.Constant != null)
            {
                // No spaces are written around '=' in declarations, unlike assignments, which go
                // through AppendOperatorString.
                this.CodeBuilder.Append("=");
                this.AppendConstant(variableDeclarationStatement.Constant);
            }

            this.AppendComment(variableDeclarationStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlWaitFor" /> statement.
        /// </summary>
        /// <param name="waitForStatement">The <see cref="IKrlWaitFor" /> to visit.</param>
        public override void VisitWaitFor(IKrlWaitFor waitForStatement)
        {
            this.AppendIndentation();
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("Wait "));
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("For "));

            this.AppendExpression(waitForStatement.Expression);

            this.AppendComment(waitForStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlWaitSecStatement" />.
        /// </summary>
        /// <param name="waitSecStatement">The <see cref="IKrlWaitSecStatement" /> to visit.</param>
        public override void VisitWaitSec(IKrlWaitSecStatement waitSecStatement)
        {
            this.AppendIndentation();
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("Wait "));
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("Sec "));
            this.AppendAddition(waitSecStatement.Seconds);

            this.AppendComment(waitSecStatement, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlWhile" /> node.
        /// </summary>
        /// <param name="whileStatement">The <see cref="IKrlWhile" /> statement to visit.</param>
        public override void VisitWhileLoop(IKrlWhile whileStatement)
        {
            this.AppendIndentation();
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("While "));
            this.AppendExpression(whileStatement.Expression);

            this.AppendComment(whileStatement, true);

            // Raises the indent level before the body, as for LOOP, so that ENDWHILE lines up with
            // WHILE.
            this.Settings.IncreaseIndent();
            foreach (var statement in whileStatement.Statements)
            {
                statement.AcceptVisitor(this);
            }

            this.Settings.DecreaseIndent();

            this.AppendIndentation();
            this.CodeBuilder.Append(this.Settings.KeywordFormatter.Format("EndWhile"));

            this.AppendComment(whileStatement.EndWhile, true);
        }

        /// <summary>
        /// Formats an <see cref="IKrlAddition"/> and appends it to the code builder.
        /// </summary>
        /// <param name="addition">The <see cref="IKrlAddition"/> node.</param>
        protected virtual void AppendAddition(IKrlAddition addition)
        {
            // Assumes at least one operand; operator i is written before operand i+1, so the
            // operator count must be one less than the operand count.
            this.AppendMultiplication(addition.Operands[0]);
            if (addition.Operands.Count > 1)
            {
                int i = 1;
                foreach (var op in addition.Operators)
                {
                    this.AppendOperator(op);
                    this.AppendMultiplication(addition.Operands[i++]);
                }
            }
        }

        /// <summary>
        /// Formats an <see cref="IKrlCall"/> and appends it to the code builder.
        /// </summary>
        /// <param name="callStatement">The <see cref="IKrlCall"/> node.</param>
        /// <param name="withNewline">If <c>true</c> the going to add a new line after comment.</param>
        protected virtual void AppendCall(IKrlCall callStatement, bool withNewline)
        {
            this.AppendId(callStatement.Id);

            this.CodeBuilder.Append("(");
            var first = true;
            foreach (var arg in callStatement.Arguments)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    this.CodeBuilder.Append(", ");
                }

                this.AppendExpression(arg);
            }

            this.CodeBuilder.Append(")");

            this.AppendComment(callStatement, withNewline);
        }

        /// <summary>
        /// Appends the trailing comment of a <see cref="ICommentedItem" />.
        /// </summary>
        /// <param name="statement">The <see cref="ICommentedItem" /> whose comment is appended.</param>
        /// <param name="withNewline">If <c>true</c> the going to add a new line after comment.</param>
        protected virtual void AppendComment(ICommentedItem statement, bool withNewline)
        {
            // A missing comment becomes an empty string, so callers still get the newline they
            // asked for.
            var comment = statement.CommentElement == null ? string.Empty : this.Settings.CommentFormatter.Format(statement.Comment);

            if (withNewline)
            {
                this.CodeBuilder.AppendLine(comment);
            }
            else
            {
                this.CodeBuilder.Append(comment);
            }
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlConstant" />.
        /// </summary>
        /// <param name="constant">The <see cref="IKrlConstant" /> to append.</param>
        protected virtual void AppendConstant(IKrlConstant constant)
        {
            this.CodeBuilder.Append(constant.ToKrl());
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlExpression" />.
        /// </summary>
        /// <param name="expression">The expression to append.</param>
        protected virtual void AppendExpression(IKrlExpression expression)
        {
            // The right operand is optional; the operator is written only when a right operand
            // exists.
            this.AppendLogicalExpression(expression.LeftOperand);

            if (expression.RightOperand != null)
            {
                this.AppendOperator(expression.Operator);
                this.AppendLogicalExpression(expression.RightOperand);
            }
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlIdentifier" />.
        /// </summary>
        /// <param name="identifier">The <see cref="IKrlIdentifier" /> to append.</param>
        protected virtual void AppendId(IKrlIdentifier identifier)
        {
            this.CodeBuilder.Append(identifier.ToKrl());
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlIdentifierReference" />.
        /// </summary>
        /// <param name="identifierReference">The <see cref="IKrlIdentifierReference" /> to append.</param>
        protected virtual void AppendIdReference(IKrlIdentifierReference identifierReference)
        {
            this.CodeBuilder.Append(identifierReference.ToKrl());
        }

        /// <summary>
        /// Appends char(s) to indent the first part of a statement based on the provided indentation settings.
        /// </summary>
        protected virtual void AppendIndentation()
        {
            this.CodeBuilder.Append(this.Settings.IndentationString);
        }

        /// <summary>
        /// Appends a KRL <paramref name="keyword"/> with formatting according to current settings.
        /// </summary>
        /// <param name="keyword">The keyword.</param>
        protected virtual void AppendKeyWord(string keyword)
        {
            var formatted = this.Settings.KeywordFormatter.Format(keyword);
            this.CodeBuilder.Append(formatted);
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlLogicalExpression" />.
        /// </summary>
        /// <param name="logicalExpression">The logical expression to append.</param>
        protected virtual void AppendLogicalExpression(IKrlLogicalExpression logicalExpression)
        {
            this.AppendAddition(logicalExpression.Operands[0]);
            if (logicalExpression.Operators.Count > 0)
            {
                var i = 1;
                foreach (var op in logicalExpression.Operators)
                {
                    this.AppendOperator(op);
                    this.AppendAddition(logicalExpression.Operands[i++]);
                }
            }
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlMultiplication" />.
        /// </summary>
        /// <param name="multiplication">The multiplication to append.</param>
        protected virtual void AppendMultiplication(IKrlMultiplication multiplication)
        {
            this.AppendUnary(multiplication.Operands[0]);
            if (multiplication.Operands.Count > 1)
            {
                int i = 1;
                foreach (var op in multiplication.Operators)
                {
                    this.AppendOperator(op);
                    this.AppendUnary(multiplication.Operands[i++]);
                }
            }
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlNegation" />.
        /// </summary>
        /// <param name="negation">The negation to append.</param>
        protected virtual void AppendNegation(IKrlNegation negation)
        {
            // A space follows each operator so that word operators such as NOT stay apart from the
            // term.
            foreach (var unaryOperator in negation.Operators)
            {
                this.CodeBuilder.Append(unaryOperator.ToKrl() + " ");
            }

            this.AppendTerm(negation.Term);
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlLogicalOperator" />.
        /// </summary>
        /// <param name="logicalOperator">The <see cref="IKrlLogicalOperator" /> to append.</param>
        protected virtual void AppendOperator(IKrlLogicalOperator logicalOperator)
        {
            this.AppendOperatorString(logicalOperator.ToKrl());
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlArithmeticOperator" />.
        /// </summary>
        /// <param name="arithmeticOperator">The <see cref="IKrlArithmeticOperator" /> to append.</param>
        protected virtual void AppendOperator(IKrlArithmeticOperator arithmeticOperator)
        {
            this.AppendOperatorString(arithmeticOperator.ToKrl());
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlEqualityOperator" />.
        /// </summary>
        /// <param name="equalityOperator">The <see cref="IKrlEqualityOperator" /> to append.</param>
        protected virtual void AppendOperator(IKrlEqualityOperator equalityOperator)
        {
            this.AppendOperatorString(equalityOperator.ToKrl());
        }

        /// <summary>
        /// Appends an arithmetic, logical or equality operator
        /// </summary>
        /// <param name="arithmeticOperator">The operator.</param>
        protected virtual void AppendOperatorString(string arithmeticOperator)
        {
            // Every binary operator gets one space on each side, so "a+b" is written as "a + b".
            this.CodeBuilder.Append(" " + arithmeticOperator + " ");
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlTerm" />.
        /// </summary>
        /// <param name="term">The <see cref="IKrlTerm" /> to append.</param>
        protected virtual void AppendTerm(IKrlTerm term)
        {
            if (term is IKrlCall call)
            {
                // A call inside an expression takes no newline, because it is not a statement of
                // its own.
                this.AppendCall(call, false);
            }
            else if (term is IKrlIdentifierReference idRef)
            {
                this.AppendIdReference(idRef);
            }
            else if (term is IKrlExpressionWithBrackets bracketed)
            {
                // Each bracket is written only if it was present, so what the parser recorded is
                // written back as is.
                if (bracketed.LeftBracket != null)
                {
                    this.CodeBuilder.Append("(");
                }

                this.AppendExpression(bracketed);

                if (bracketed.RightBracket != null)
                {
                    this.CodeBuilder.Append(")");
                }
            }
            else
            {
                // constants and literals
                this.CodeBuilder.Append(term.ToKrl());
            }
        }

        /// <summary>
        /// Appends the code of a <see cref="IKrlUnary" />.
        /// </summary>
        /// <param name="unary">The <see cref="IKrlUnary" /> to append.</param>
        protected virtual void AppendUnary(IKrlUnary unary)
        {
            foreach (var sign in unary.Signs)
            {
                // Signs are written directly before the term with no space in between.
                this.CodeBuilder.Append(sign.ToKrl());
            }

            this.AppendNegation(unary.Negation);
        }

        /// <summary>
        /// Visits all children's statements by the current's statements settings.
        /// </summary>
        /// <param name="children">Children statements.</param>
        /// <param name="indentChildren">
        /// If <c>false</c>, current indentation level is not changed for children.
        /// </param>
        protected virtual void VisitChildren(IEnumerable<IKrlStatement> children, bool indentChildren)
        {
            if (indentChildren)
            {
                this.Settings.IncreaseIndent();
            }

            base.VisitChildren(children);

            // Lowered only when it was raised, so the indent level is the same after the call as
            // it was before.
            if (indentChildren)
            {
                this.Settings.DecreaseIndent();
            }
        }

        /// <summary>
        /// Visits all <paramref name="children" />'s statements.
        /// </summary>
        /// <param name="children">Children's statements.</param>
        /// <remarks>
        /// This is an overriding of the <see cref="Visitor.VisitChildren(System.Collections.Generic.IEnumerable{BelneVel.Krl2.Contracts.IKrlStatement})" />.
        /// </remarks>
        protected sealed override void VisitChildren(IEnumerable<IKrlStatement> children)
        {
            // Base visiting always indents children; VisitFunction calls the overload directly to
            // honour IndentFunctionStatements.
            this.VisitChildren(children, true);
        }

        /// <summary>
        /// Visits a <see cref="IKrlFilePart" />.
        /// </summary>
        /// <param name="filePart">The <see cref="IKrlFilePart" /> to visit.</param>
        protected override void VisitFilePart(IKrlFilePart filePart)
        {
            // Separates file parts by a newline; the first part in an empty builder is written at
            // the very start.
            if (this.CodeBuilder.Length > 0)
            {
                this.CodeBuilder.AppendLine();
            }

            this.CodeBuilder.Append(filePart.ToKrl());

            base.VisitFilePart(filePart);
        }

        /// <summary>
        /// Visits a <see cref="IKrlStatement" /> or any of its available derived statements.
        /// </summary>
        /// <param name="statement">The <see cref="IKrlStatement" /> to visit.</param>
        /// <remarks>
        /// This method is intended for small statements, not fully extendable statements.
        /// Visiting extendable statements are customized, e.g. for statement in which a newline can not
        /// be added at the end of code, and the overriding classes try to append newline after a comment.
        /// </remarks>
        protected override void VisitStatement(IKrlStatement statement)
        {
            // The whole statement comes from ToKrl, so keyword and indentation settings do not
            // affect it, IF included.
            this.CodeBuilder.AppendLine(statement.ToKrl());
            base.VisitStatement(statement);
        }

        private void AppendAssignment(IKrlAssignment assignment, bool withNewline)
        {
            this.AppendIdReference(assignment.IdReference);

            this.AppendOperatorString("=");

            this.AppendExpression(assignment.Expression);

            this.AppendComment(assignment, withNewline);
        }
    }
}
