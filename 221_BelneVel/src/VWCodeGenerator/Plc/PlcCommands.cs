/*
 * Turns a parsed program into a flat list of text tokens in Nodes, in the order the caller invokes
 * the handlers for each statement, operator and operand. Statements contribute their source text
 * and operators a fixed symbol. Operands contribute a prefix plus an index (E, A, F, t, ana) or a
 * literal value, with booleans spelled EIN or AUS. Most calls append exactly one token;
 * ProcessParenthesizedExpression appends none. Every handler except ProcessEqual is virtual, so a
 * subclass can change the token for any node kind.
 */
using System.Collections.Generic;
using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator.Plc
{
    public partial class PlcCommands : IPlcCommands, IBooleanExpression
    {
        /// <summary>
        /// Holds the tokens in call order. Nothing here clears the list, so a single instance
        /// accumulates tokens across every program it is used for.
        /// </summary>
        public List<string> Nodes { get; private set; }

        /// <summary>
        /// Starts with an empty list so that handlers can append without a null check.
        /// </summary>
        public PlcCommands()
        {
            Nodes = new List<string>();
        }

        /// <summary>
        /// Statement handlers like this one append the statement's own SourceString unchanged, so a
        /// whole statement becomes one token.
        /// </summary>
        public virtual void ProcessActivateWeave(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessDeactivateWeave(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        /// <summary>
        /// Operator handlers ignore their argument and append a fixed symbol. The resulting token
        /// order therefore depends entirely on the order in which the caller visits operands and
        /// operators.
        /// </summary>
        public virtual void ProcessAdditionOperation(AdditionOperation thisOperator)
        {
            Nodes.Add("+");
        }

        public virtual void ProcessAnalogConstantAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessAnalogVelocityAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessBinaryVelocityAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessAnalogWeaveAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessAndOperation(AndOperation thisOperator)
        {
            Nodes.Add("&");
        }

        public virtual void ProcessBooleanAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        /// <summary>
        /// Appends the expression's full source text as one token, rather than tokens for its
        /// parts.
        /// </summary>
        public virtual void ProcessBooleanExpression(Expression expression)
        {
            Nodes.Add(expression.SourceString);
        }

        public virtual void ProcessBooleanTriggeredAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessCloseGripper(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessConditionalTimeBasedWait(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessConditionalWaitBIS(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessConditionalWaitONL(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        /// <summary>
        /// The statement argument is ignored; only the constant text passed in is appended.
        /// </summary>
        public virtual void ProcessConstant(TreeNode thisStatement, string constant)
        {
            Nodes.Add(constant);
        }

        public virtual void ProcessDivisionOperation(DivisionOperation thisOperator)
        {
            Nodes.Add("/");
        }

        public virtual void ProcessEqualRelation(EqualRelation thisOperator)
        {
            Nodes.Add("=");
        }

        /// <summary>
        /// An error node is recorded like any other statement, by its source text, so errors appear
        /// inline among the other tokens.
        /// </summary>
        public virtual void ProcessError(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessGreaterThanOrEqualRelation(GreaterThanOrEqualRelation thisOperator)
        {
            Nodes.Add(">=");
        }

        public virtual void ProcessGreaterThanRelation(GreaterThanRelation thisOperator)
        {
            Nodes.Add(">");
        }

        public virtual void ProcessIntegerAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessIntegerTriggeredAssignment(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        /// <summary>
        /// Formats currentValue with string.Format, so a value of 42 appends 42.
        /// </summary>
        public virtual void ProcessIntegerValue(TreeNode thisStatement, int currentValue)
        {
            Nodes.Add(string.Format("{0}", currentValue));
        }

        public virtual void ProcessInterbusOff(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessInterlock(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessJump(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessKRLFunctionCall(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        /// <summary>
        /// Appends a literal '(' whatever operator is passed in.
        /// </summary>
        public virtual void ProcessLeftParenthesis(Operator thisOperator)
        {
            Nodes.Add("(");
        }

        public virtual void ProcessLessThanOrEqualRelation(LessThanOrEqualRelation thisOperator)
        {
            Nodes.Add("<=");
        }

        public virtual void ProcessLessThanRelation(LessThanRelation thisOperator)
        {
            Nodes.Add("<");
        }

        public virtual void ProcessMacro(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessMacroLoop(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessMacroStep(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
            var macroStep = (MacroStep)thisStatement;
            var isDefinition = macroStep.IsDefinition;
        }

        public virtual void ProcessMacroTrigger(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessMultiplicationOperation(MultiplicationOperation thisOperator)
        {
            Nodes.Add("*");
        }

        public virtual void ProcessNotEqualRelation(NotEqualRelation thisOperator)
        {
            Nodes.Add("!");
        }

        public virtual void ProcessNotOperation(NotOperation thisOperator)
        {
            Nodes.Add("!");
        }

        public virtual void ProcessOpenGripper(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessOrOperation(OrOperation thisOperator)
        {
            Nodes.Add("+");
        }

        /// <summary>
        /// Appends nothing, so a parenthesized expression is represented in Nodes only by tokens
        /// from other handlers.
        /// </summary>
        public virtual void ProcessParenthesizedExpression(ParenthesizedExpression thisOperator)
        {
        }

        public virtual void ProcessPositionFlag(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessPulseOutput(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessRightParenthesis(Operator thisOperator)
        {
            Nodes.Add(")");
        }

        public virtual void ProcessStartPathProcessing(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessStartTimer(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessStopONL(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessStopPSPS(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessStopTimer(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessSubprogram(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessSubprogramLoop(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessSubtractionOperation(SubtractionOperation thisOperator)
        {
            Nodes.Add("-");
        }

        public virtual void ProcessTimeBasedWait(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        public virtual void ProcessWeldProgramCall(TreeNode thisStatement)
        {
            Nodes.Add(thisStatement.SourceString);
        }

        /// <summary>
        /// Each Read and Write handler casts the operand to one concrete type, so passing any other
        /// Operand throws InvalidCastException. An AnalogOutput with Index 3 appends ana3.
        /// </summary>
        public virtual void ReadAnalogOutput(Operand thisOperand)
        {
            var analogOutput = (AnalogOutput)thisOperand;
            Nodes.Add(string.Format("ana{0}", analogOutput.Index));
        }

        /// <summary>
        /// Only a Value of exactly 0x01 yields EIN; 0, or any other value, yields AUS.
        /// </summary>
        public virtual void ReadBooleanLiteral(Operand thisOperand)
        {
            var booleanLiteral = (BooleanLiteral)thisOperand;
            Nodes.Add(string.Format("{0}", booleanLiteral.Value == 0x01 ? "EIN" : "AUS"));
        }

        /// <summary>
        /// Inputs are tokened as E plus the index, so Index 12 appends E12.
        /// </summary>
        public virtual void ReadDigitalInput(Operand thisOperand)
        {
            var digitalInput = (DigitalInput)thisOperand;
            Nodes.Add(string.Format("E{0}", digitalInput.Index));
        }

        /// <summary>
        /// Outputs use A plus the index: Index 7 appends A7.
        /// </summary>
        public virtual void ReadDigitalOutput(Operand thisOperand)
        {
            var digitalOutput = (DigitalOutput)thisOperand;
            Nodes.Add(string.Format("A{0}", digitalOutput.Index));
        }

        /// <summary>
        /// Flags use F plus the index: Index 2 appends F2.
        /// </summary>
        public virtual void ReadFlag(Operand thisOperand)
        {
            var flag = (Flag) thisOperand;
            Nodes.Add(string.Format("F{0}", flag.Index));
        }

        /// <summary>
        /// Integer literals append only the formatted Value, with no prefix, so they look the same
        /// as ProcessIntegerValue tokens.
        /// </summary>
        public virtual void ReadIntegerLiteral(Operand thisOperand)
        {
            var integerLiteral = (IntegerLiteral)thisOperand;
            Nodes.Add(string.Format("{0}", integerLiteral.Value));
        }

        /// <summary>
        /// Timers use a lower-case t plus the index: Index 4 appends t4.
        /// </summary>
        public virtual void ReadTimer(Operand thisOperand)
        {
            var timer = (Timer)thisOperand;
            Nodes.Add(string.Format("t{0}", timer.Index));
        }

        /// <summary>
        /// A write produces the same A-plus-index token as ReadDigitalOutput, so Nodes does not
        /// show whether an output was read or written.
        /// </summary>
        public virtual void WriteDigitalOutput(Operand thisOperand)
        {
            var digitalOutput = (DigitalOutput)thisOperand;
            Nodes.Add(string.Format("A{0}", digitalOutput.Index));
        }

        /// <summary>
        /// Produces the same F-plus-index token as ReadFlag, so reads and writes of a flag cannot
        /// be told apart.
        /// </summary>
        public virtual void WriteFlag(Operand thisOperand)
        {
            var flag = (Flag) thisOperand;
            Nodes.Add(string.Format("F{0}", flag.Index));
        }

        /// <summary>
        /// Produces the same t-plus-index token as ReadTimer.
        /// </summary>
        public virtual void WriteTimer(Operand thisOperand)
        {
            var timer = (Timer)thisOperand;
            Nodes.Add(string.Format("t{0}", timer.Index));
        }

        /// <summary>
        /// Unlike the other handlers, this one is not virtual and takes no node. It appends the
        /// same = token as ProcessEqualRelation.
        /// </summary>
        public void ProcessEqual()
        {
            Nodes.Add("=");
        }
    }
}
