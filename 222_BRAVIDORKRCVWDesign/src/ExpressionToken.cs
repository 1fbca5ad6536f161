/*
 * Models parsed expressions as trees of tokens and turns such a tree back into text. Expression
 * holds a root ExpressionToken and passes ReadValue, with a callback-set number, straight to it;
 * its subclasses add nothing but a type name over the same root. ExpressionStringBuilder registers
 * one private read callback per operand and operator type under its own callback set, then reads
 * an expression's root so each token calls back into the builder, which appends its text to a
 * shared string. Operator callbacks recurse into their children, so the output follows the tree in
 * order, and static state routes every build through the first constructed instance.
 */
using System;

namespace BRAVIDOR.KRC.VW.Design {
    /// <summary>
    /// Base of every node in an expression tree. The builder below registers its callbacks under
    /// one set number and passes that same number to ReadValue, so one tree can be read by clients
    /// that each registered a different set.
    /// </summary>
    public abstract class ExpressionToken
    {
        /// <summary>
		/// Calls the clients callback method for reading only the value and not an assignment.
		/// </summary>
		/// <param name="callbackSet">The callback set to use.</param>
		abstract public int ReadValue(int callbackSet);
	}

    /// <summary>
    /// Holds the root token of a parsed expression. SourceString is a public field that the
    /// constructor does not set, so it stays null when an Expression is built from a token alone.
    /// </summary>
    public class Expression {
		/// <summary>
		/// Set only by the constructor and exposed read-only through RootToken. ReadValue uses it
		/// without a null check, so a null root fails on the first read.
		/// </summary>
		ExpressionToken Root;

		/// <summary>
		/// The expressions source string.
		/// </summary>
		public string SourceString;

		/// <summary>
		/// Root token of this expressions tree structure.
		/// </summary>
		public ExpressionToken RootToken { 
			get { return Root; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Expression"/> class.
		/// </summary>
		/// <param name="theRoot">The root token.</param>
		public Expression(ExpressionToken theRoot) {
			Root = theRoot;
		}

		/// <summary>
		/// Calls the clients callback method for reading only the value and not an assignment.
		/// </summary>
		/// <param name="callbackSet">The callback set to use.</param>
		/// <returns>The value returned by the root token's callback.</returns>
		public  int ReadValue(int callbackSet) {
			// This class does not visit child tokens itself; any walk below the root happens in
			// the callbacks registered for the set, as the operator callbacks of
			// ExpressionStringBuilder show.
			return Root.ReadValue(callbackSet);
		}
	}

	/// <summary>
	/// These subclasses add no members; they only let callers tell expression kinds apart by type
	/// while sharing the root and ReadValue of Expression.
	/// </summary>
	public class IntegerExpression: Expression	{
		public IntegerExpression(ExpressionToken theRoot): base(theRoot)
		{
		}
	}
	public class BooleanExpression: Expression	{
		public BooleanExpression(ExpressionToken theRoot): base(theRoot)
		{
		}
	}

	public class BooleanOperandExpression: Expression
    {
        public BooleanOperandExpression(ExpressionToken theRoot): base(theRoot)
        {
        }
    }
	public class RelationalExpression: Expression {
		public RelationalExpression(ExpressionToken theRoot): base(theRoot)
		{
		}
	}

    /// <summary>
	/// Represents a helper class for building the string representation of an expression.
	/// </summary>
	public class ExpressionStringBuilder
	{
        private static Parser.Parser MyParser = new Parser.Parser();
        /// <summary>
        /// -1 marks that no callback set is registered. The constructor checks it, and
        /// DeInitCallBacks puts it back so that the next constructor registers a new set.
        /// </summary>
        private static int MyCallbackSet = -1;
		/// <summary>
		/// Output buffer of the current build. It is cleared at the start of each
		/// BuildExpressionString and extended by every callback, so nested operator callbacks all
		/// append to the same string.
		/// </summary>
		private string ExpressionString;
		/// <summary>
		/// Selects which of the two spellings every callback appends. It is set once per build, so
		/// it holds for every token of one expression.
		/// </summary>
		private bool BuildKRLString;
		/// <summary>
		/// The instance whose methods all delegates are bound to; other instances forward their
		/// builds to it. A constructor run after DeInitCallBacks replaces it.
		/// </summary>
		private static ExpressionStringBuilder MyBoundInstance;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpressionStringBuilder"/> class.
		/// </summary>
		public ExpressionStringBuilder() {
			// The callback set is created and filled only once per process, while MyCallbackSet is
			// -1. Every delegate is bound to the instance that runs this block, so the
			// string-building fields of that first instance are the ones the callbacks write to. A
			// later BuildExpressionString call on another instance passes the work on to that
			// first instance.
			if(ExpressionStringBuilder.MyCallbackSet == -1) {
				// Registers a named set with the parser and keeps its number; each registration
				// below stores a delegate under that number.
				ExpressionStringBuilder.MyCallbackSet = Parser.Parser.CreateCallbackSet("ExpressionStringBuilder");
				ExpressionStringBuilder.MyBoundInstance = this;

				// Binary operators and operands
				AdditionOperation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadAdd), MyCallbackSet);
				AnalogInput.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadAnalogInput), MyCallbackSet);
				AnalogOutput.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadAnalogOutput), MyCallbackSet);
				AndOperation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadAnd), MyCallbackSet);
				Axis.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadAxis), MyCallbackSet);
				BinaryInput.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadBinaryInput), MyCallbackSet);
				BinaryOutput.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadBinaryOutput), MyCallbackSet);
				BooleanLiteral.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadBooleanLiteral), MyCallbackSet);
				DigitalInput.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadDigitalInput), MyCallbackSet);
				DigitalOutput.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadDigitalOutput), MyCallbackSet);
				DivisionOperation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadDivide), MyCallbackSet);
				EqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadEqual), MyCallbackSet);
				ExternalAxis.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadExternalAxis), MyCallbackSet);
				Flag.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadFlag), MyCallbackSet);
				GreaterThanOrEqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadGTE), MyCallbackSet);
				GreaterThanRelation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadGT), MyCallbackSet);
				IntegerCounter.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadCounter), MyCallbackSet);
				IntegerConstant.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadIntegerConstant), MyCallbackSet);
				MakroParameter.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadMakroParameter), MyCallbackSet);
				IntegerLiteral.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadIntegerLiteral), MyCallbackSet);
				LessThanOrEqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadLTE), MyCallbackSet);
				LessThanRelation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadLT), MyCallbackSet);
				Merker.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadMerker), MyCallbackSet);
				MultiplicationOperation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadMultiply), MyCallbackSet);
				NotEqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadNotEqual), MyCallbackSet);
				OrOperation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadOr), MyCallbackSet);
				SubtractionOperation.SetReadCallback(new ProcessOperatorDelegate(this.MyReadSubtract), MyCallbackSet);

				// Unary
				NotOperation.SetReadCallback(new ProcessUnaryOperatorDelegate(this.MyReadNot), MyCallbackSet);
				ParenthesizedExpression.SetReadCallback(new ProcessUnaryOperatorDelegate(this.MyReadParens), MyCallbackSet);

				// Operands
				SensorFlag.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadSensorFlag), MyCallbackSet);
				Timer.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadTimer), MyCallbackSet);
				TimerFlag.SetReadOperandCallback(new ReadOperandDelegate(this.MyReadTimerFlag), MyCallbackSet);
			}
		}

		/// <summary>
		/// Builds and returns the string representation of the passed expression.
		/// </summary>
		/// <param name="theExpression">The expression to build the string for.</param>
		/// <returns>The expressions string representation.</returns>
		public string BuildExpressionString(Expression theExpression) {
			// Defaults to the non-KRL spelling. For example, a DigitalInput with Index 3 gives
			// "E3" rather than "$IN[3]".
			return BuildExpressionString(theExpression, false);
		}

		/// <summary>
		/// Builds and returns the string representation of the passed expression.
		/// </summary>
		/// <param name="theExpression">The expression to build the string for.</param>
		/// <param name="theBuildKRLString">if set to <c>true</c> builds a KRL string, otherwise a native string.</param>
		/// <returns>The expressions string representation.</returns>
		public  string BuildExpressionString(Expression theExpression, bool theBuildKRLString) {
			// Forwards the build because the delegates write into the bound instance's fields.
			// Building on this instance instead would return its own ExpressionString, which no
			// callback touches.
			if(ExpressionStringBuilder.MyBoundInstance != null && ExpressionStringBuilder.MyBoundInstance != this) {
				return ExpressionStringBuilder.MyBoundInstance.BuildExpressionString(theExpression, theBuildKRLString);
			}
			// Both fields are reset before the walk, so a builder can be reused without text from
			// an earlier build carrying over.
			this.BuildKRLString = theBuildKRLString;
			this.ExpressionString = "";
			// The return value is discarded; the result is the text the callbacks appended. For
			// example, Add(Timer 2, IntegerLiteral 5) in KRL mode appends "$TIMER[2]", " + " and
			// "5", giving "$TIMER[2] + 5".
			theExpression.ReadValue(ExpressionStringBuilder.MyCallbackSet);
			return this.ExpressionString;
		}

		/// <summary>
		/// Removes the callback set registered by this class.
		/// </summary>
		public void DeInitCallBacks() {
			// Removes the named set only when the parser reports that it exists. Both branches
			// return MyCallbackSet to -1, so the next constructor creates and binds a fresh set.
			if(Parser.Parser.IsCallbackSetAlreadyExists("ExpressionStringBuilder")) {
				Parser.Parser.RemoveCallbackSet("ExpressionStringBuilder");
				ExpressionStringBuilder.MyCallbackSet = -1;
			} else {
				ExpressionStringBuilder.MyCallbackSet = -1;
			}
		}

		/// <summary>
		/// Appends the string representation of the passed <see cref="DigitalInput"/>.
		/// </summary>
		/// <param name="thisOperand">The <see cref="DigitalInput"/> to read.</param>
		/// <returns>Always 0.</returns>
		private int MyReadDigitalInput(Operand thisOperand) {
			// Each operand callback appends one token. The KRL branch writes a bracketed form and
			// the other branch a short prefix plus the index, so Index 7 gives "$IN[7]" or "E7".
			// The constant 0 return means that reading for a string never yields the signal's
			// value.
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$IN[" + ((DigitalInput)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "E" + ((DigitalInput)thisOperand).Index;
			}

			return 0;
		}

		/// <summary>
		/// Appends the string representation of the passed <see cref="DigitalOutput"/>.
		/// </summary>
		/// <param name="thisOperand">The <see cref="DigitalOutput"/> to read.</param>
		/// <returns>Always 0.</returns>
		private int MyReadDigitalOutput(Operand thisOperand) {
			// DigitalOutput follows the same pattern: Index 4 becomes "$OUT[4]" or "A4".
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$OUT[" + ((DigitalOutput)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "A" + ((DigitalOutput)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadMerker(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$CYCFLAG[" + ((Merker)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "M" + ((Merker)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadFlag(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$FLAG[" + ((Flag)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "F" + ((Flag)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadTimerFlag(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$TIMER_FLAG[" + ((TimerFlag)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "T" + ((TimerFlag)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadSensorFlag(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "S[" + ((SensorFlag)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "S" + ((SensorFlag)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadCounter(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$COUNT_I[" + ((IntegerCounter)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "i" + ((IntegerCounter)thisOperand).Index;
			}

			return 0;
		}

		/// <summary>
		/// Neither branch uses brackets here: Index 2 gives "PAR2" or "par2".
		/// </summary>
		private int MyReadMakroParameter(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "PAR" + ((MakroParameter)thisOperand).Index;
			} else {
				this.ExpressionString = this.ExpressionString + "par" + ((MakroParameter)thisOperand).Index;
			}

			return 0;
		}

		/// <summary>
		/// In non-KRL text the prefix "p" for IntegerConstant and "par" for MakroParameter differ
		/// only by length, so Index 2 gives "p2" against "par2".
		/// </summary>
		private int MyReadIntegerConstant(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "PROCPAR[" + ((IntegerConstant)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "p" + ((IntegerConstant)thisOperand).Index;
			}

			return 0;
		}

		/// <summary>
		/// In non-KRL text, binary and analog signals use "binin"/"bin" and "anain"/"ana" as
		/// prefixes, so the input prefix is the output prefix plus "in".
		/// </summary>
		private int MyReadBinaryInput(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$B_IN[" + ((BinaryInput)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "binin" + ((BinaryInput)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadBinaryOutput(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$B_OUT[" + ((BinaryOutput)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "bin" + ((BinaryOutput)thisOperand).Index;
			}

			return 0;
		}

		/// <summary>
		/// In non-KRL text Timer uses lowercase "t" and TimerFlag uppercase "T", so Index 5 gives
		/// "t5" against "T5"; only the letter case tells them apart.
		/// </summary>
		private int MyReadTimer(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$TIMER[" + ((Timer)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "t" + ((Timer)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadAnalogInput(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$ANIN[" + ((AnalogInput)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "anain" + ((AnalogInput)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadAnalogOutput(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "$ANOUT[" + ((AnalogOutput)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "ana" + ((AnalogOutput)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadAxis(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "?[" + ((Axis)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "AXIS_" + ((Axis)thisOperand).Index;
			}

			return 0;
		}

		private int MyReadExternalAxis(Operand thisOperand) {
			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "?[" + ((ExternalAxis)thisOperand).Index + "]";
			} else {
				this.ExpressionString = this.ExpressionString + "EXAX_" + ((ExternalAxis)thisOperand).Index;
			}

			return 0;
		}

		/// <summary>
		/// Appends Value by string concatenation in both modes, so the literal 12 becomes "12" with
		/// no prefix.
		/// </summary>
		private int MyReadIntegerLiteral(Operand thisOperand) {
			this.ExpressionString = this.ExpressionString + ((IntegerLiteral)thisOperand).Value;
			return 0;
		}

		private int MyReadBooleanLiteral(Operand thisOperand) {
			// Only a Value of 1 counts as true; any other value takes the false branch. This is
			// the one operand callback whose return can differ from 0: it returns 1 for true.
			if(((BooleanLiteral)thisOperand).Value == 1) {
				if(this.BuildKRLString) {
					this.ExpressionString = this.ExpressionString + "TRUE";
				} else {
					this.ExpressionString = this.ExpressionString + "EIN";
				}

				return 1;
			}

			if(this.BuildKRLString) {
				this.ExpressionString = this.ExpressionString + "FALSE";
			} else {
				this.ExpressionString = this.ExpressionString + "AUS";
			}

			return 0;
		}

		/// <summary>
		/// Binary callbacks write in order: left subtree, operator text with spaces around it, then
		/// right subtree. No brackets are added, so grouping shows in the text only where the tree
		/// holds a ParenthesizedExpression node.
		/// </summary>
		private int MyReadAdd(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " + ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadSubtract(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " - ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadMultiply(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " * ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadDivide(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " / ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		/// <summary>
		/// In non-KRL mode OR is written " + ", the same text as addition, so the two operators
		/// share one spelling in that mode.
		/// </summary>
		private int MyReadOr(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);

			if(this.BuildKRLString) {
				this.ExpressionString += " OR ";
			} else {
				this.ExpressionString += " + ";
			}

			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		/// <summary>
		/// AND becomes " AND " in KRL mode and " &amp; " otherwise, with the same
		/// left-operator-right order as the other binary callbacks.
		/// </summary>
		private int MyReadAnd(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);

			if(this.BuildKRLString) {
				this.ExpressionString += " AND ";
			} else {
				this.ExpressionString += " & ";
			}

			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		/// <summary>
		/// NOT is written as a prefix: the operator text comes first, and only RightOperand is
		/// read. The KRL form carries its own trailing space and the other form none, giving "NOT
		/// $IN[1]" against "!E1".
		/// </summary>
		private int MyReadNot(Operator thisOperator) {
			if(this.BuildKRLString) {
				this.ExpressionString += "NOT ";
			} else {
				this.ExpressionString += "!";
			}

			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		/// <summary>
		/// Writes the brackets around the inner subtree, which is how grouping in the source
		/// reaches the output. For example, And(Parens(Or(E1, E2)), E3) in non-KRL mode gives "(E1
		/// + E2) &amp; E3".
		/// </summary>
		private int MyReadParens(Operator thisOperator) {
			this.ExpressionString += "(";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += ")";
			return 0;
		}

		/// <summary>
		/// The greater and less relations use the same symbol in both modes and do not branch on
		/// BuildKRLString.
		/// </summary>
		private int MyReadGT(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " > ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadGTE(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " >= ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadLT(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " < ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadLTE(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);
			this.ExpressionString += " <= ";
			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		/// <summary>
		/// Equality becomes " == " in KRL mode and " = " otherwise. For example,
		/// Equal(IntegerCounter 1, IntegerLiteral 0) gives "$COUNT_I[1] == 0" or "i1 = 0".
		/// </summary>
		private int MyReadEqual(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);

			if(this.BuildKRLString) {
				this.ExpressionString += " == ";
			} else {
				this.ExpressionString += " = ";
			}

			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}

		private int MyReadNotEqual(BinaryOperator thisOperator) {
			thisOperator.LeftOperand.ReadValue(MyCallbackSet);

			if(this.BuildKRLString) {
				this.ExpressionString += " <> ";
			} else {
				this.ExpressionString += " ! ";
			}

			thisOperator.RightOperand.ReadValue(MyCallbackSet);
			return 0;
		}
	}
}
