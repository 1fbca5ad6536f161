/*
 * Turns the text of a controller program expression into a tree of Design tokens wrapped in an
 * Expression subclass. ParseExpression scans the text one character at a time and builds a token
 * object for each lexeme. It checks the token sequence against a static state-transition table and
 * folds operators and operands into a tree with an operator stack. While scanning it records what
 * kind of expression the text is, and at the end uses that to pick IntegerExpression,
 * BooleanExpression, BooleanOperandExpression or RelationalExpression. The public Parse methods
 * call ParseExpression and throw a VWProgramException when the result is not the kind they need;
 * ParseArithmeticOperand instead matches a single operand with a regular expression.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;

using BRAVIDOR.KRC.VW.Design;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Parser
{

	public class ExpressionParser
	{

		#region regular expression constants
		/// <summary>
		/// Appended to every input as a sentinel so the scanner always ends on a known character.
		/// It is neither whitespace, letter nor digit, so every look-ahead loop and every read of
		/// text[i] after a name stops on it instead of running past the string.
		/// </summary>
		private const char EndOfText = (char)0x03;
		/// <summary>
		/// Optional leading whitespace, any run of non-digits as Element, at least one digit as
		/// Number, then optional trailing whitespace. \D also matches spaces, so in "i 3" the
		/// Element group is "i " rather than "i".
		/// </summary>
		private const string Filter = @"^\s*(?<Element>\D*)(?<Number>\d+)\s*$";
		/// <summary>
		/// Compiled once and used by ParseArithmeticOperand. IgnoreCase only affects matching; the
		/// switch on the Element value there is case-sensitive, so "I3" matches the pattern but is
		/// still rejected.
		/// </summary>
		static readonly Regex VwRegExAritmeticOperand = new Regex(Filter, RegexOptions.IgnoreCase | RegexOptions.Compiled);
		#endregion

		#region SatateMachine

		/// <summary>
		/// The row index is the current States value, the column index is the TokenTypes value of
		/// the token just read, and the cell is the next state. Rows follow States from StartState
		/// to CompExp and columns follow TokenTypes from BooleanOperator to EndOfText, so
		/// reordering either enum breaks the table. EndState and ErrorState have no rows because
		/// the loop stops or throws on them. Example: "i1 + 2 &gt; 3" runs StartState, IntOpand,
		/// IntOpator, IntOpand, CompOpator, CompExp, EndState. CompExp accepts only EndOfText, so a
		/// relation cannot be joined with &amp; or +.
		/// </summary>
		static States[,] StateMachine = new States[,] 
												{
                                                {States.ErrorState, States.ErrorState, States.ErrorState, States.NotOpator, States.BoolOpand, States.IntOpand, States.BoolOpand, States.LeftParens, States.ErrorState, States.AxisOpand, States.ErrorState},
													{States.BoolOpator, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.RightParens, States.ErrorState, States.EndState},
													{States.ErrorState, States.IntOpator, States.CompOpator, States.CompOpator, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.EndState},
													{States.ErrorState, States.ErrorState, States.CompOpator, States.CompOpator, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState},
													{States.ErrorState, States.ErrorState, States.ErrorState, States.NotOpator, States.BoolOpand, States.ErrorState, States.BoolOpand, States.LeftParens, States.ErrorState, States.ErrorState, States.ErrorState},
													{States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.IntOpand, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState},
													{States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.CompExp, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState},
													{States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.BoolOpand, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState},
													{States.ErrorState, States.ErrorState, States.ErrorState, States.NotOpator, States.BoolOpand, States.ErrorState, States.BoolOpand, States.LeftParens, States.ErrorState, States.ErrorState, States.ErrorState},
													{States.BoolOpator, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.RightParens, States.ErrorState, States.EndState},
													{States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.ErrorState, States.EndState}
                                                };
		#endregion

		/// <summary>
		/// Declaration order is the column order of StateMachine.
		/// </summary>
		private enum TokenTypes
		{
			BooleanOperator,		// & + 
			IntegerOperator,		// + - * /
			RelationalOperator,	// = ! > >= < <=
			NotOperator,			// !
			BooleanOperand,		// variable: E A M F T S
			IntegerOperand,		// constant: [0-9] || variable: i p t bin binin ana anain par
			BooleanLiteral,		// EIN AUS
			LeftParenthesis,		// (
			RightParenthesis,		// )
			AxisOperand,			// AXIS_ EXAX_
			EndOfText				// 0x03
		}

		/// <summary>
		/// Declaration order is the row order of StateMachine, with StartState as row 0.
		/// </summary>
		private enum States
		{
			StartState,
			BoolOpand,
			IntOpand,
			AxisOpand,
			BoolOpator,
			IntOpator,
			CompOpator,
			NotOpator,
			LeftParens,
			RightParens,
			CompExp,
			EndState,
			ErrorState
		}

		/// <summary>
		/// Kind of the whole text, decided while scanning: the first operand sets it from
		/// InvalidExpression, a Boolean operator always switches it to BooleanExpression, and a
		/// relational operator switches it to RelationalExpression unless an axis operand came
		/// first.
		/// </summary>
		private enum ExpressionTypes
		{
			BooleanExpression,
			BooleanOperand,
			ArithmeticExpression,
			RelationalExpression,
			AxisRelationalExpression,
			InvalidExpression
		}

		/// <summary>
		/// Static, so setting BreakOnExpressionError changes the checks for every later parse in
		/// the process, not only for one caller.
		/// </summary>
		static private bool breakOnExpressionError = false;
		static public bool BreakOnExpressionError { get => breakOnExpressionError; set => breakOnExpressionError = value; }



		public ExpressionParser()
		{
		}

		/// <summary>
		/// This method returns an expression based on the string passed in as the parameter.
		/// 
		/// It works by mathcing the string passed in to the template at the highest level.
		/// For example, it can tell is it is a Boolean expression or an integer expression.
		/// Once the general type of expression / token is determined, the string is parsed
		/// further and handed down to samller and samller templates.
		/// 
		/// The return value is an Expression object.
		/// </summary>
		/// <param name="sourceText">The string representation of the expression</param>
		/// <returns>Parsed expression</returns>
		static private Expression ParseExpression(string sourceText)
		{
			ExpressionToken rootToken;

			// Stays InvalidExpression until an operand or operator classifies the text; the final
			// switch throws if it is still unset.
			ExpressionTypes parsingState = ExpressionTypes.InvalidExpression;
			// Count of '(' not yet closed. A ')' at zero throws at once, and a positive count
			// after the loop throws MissingCloseParen.
			int parensOpen = 0;

			// Concatenating a null string gives the sentinel alone. Null and empty input therefore
			// both read EndOfText in StartState, whose cell is ErrorState, and end as
			// InvalidExpression.
			string text = sourceText + EndOfText;

			TokenTypes tokenType = TokenTypes.EndOfText;

			// One entry per token, including the final EndOfText. It is used after the loop to
			// count operands and for SyntaxOK.
			List<TokenTypes> expressionTokenList = new List<TokenTypes>();

			States state = States.StartState;

			int i = 0;
			int tokenStart = 0;

			string tokenValue;
			ushort tokenIndex;
			ExpressionToken thisToken = null;
			// Holds the operand or finished subtree that is waiting to be attached to the next
			// operator. It is null right after an operator or '(' has been pushed.
			ExpressionToken previousToken = null;

			// Holds BinaryOperator and ParenthesizedExpression nodes whose right operand is not
			// yet known.
			Stack operatorStack = new Stack();
			Operator popedOperator = null;


			// Each pass reads one token, advances the state and then updates the tree. EndOfText
			// is the only token that leads to EndState.
			while (state != States.EndState)
			{
				// Skip whitespace;

				while (Char.IsWhiteSpace(text, i))
					i++;

				tokenStart = i;

				// i moves past the current character here, so later look-ahead reads text[i] and
				// the default branch re-reads the current character as text[i - 1].
				switch (text[i++])
				{
					case EndOfText:
						tokenType = TokenTypes.EndOfText;
						break;

					case '+':
						// '+' is addition only right after an integer operand and Boolean OR
						// anywhere else, so "E1 + E2" is an OR while "i1 + 2" is a sum.
						if (state == States.IntOpand)
						{
							tokenType = TokenTypes.IntegerOperator;
							thisToken = new AdditionOperation();
						}
						else
						{
							tokenType = TokenTypes.BooleanOperator;
							parsingState = ExpressionTypes.BooleanExpression;
							thisToken = new OrOperation();
						}
						break;

					case '&':
						tokenType = TokenTypes.BooleanOperator;
						parsingState = ExpressionTypes.BooleanExpression;
						thisToken = new AndOperation();
						break;

					case '-':

						// A '-' starts a negative literal only where an operand is expected and a
						// digit follows at once. "i1 > -3" yields the literal -3 and "5 - -3"
						// yields a subtraction then -3. "i1 - 3" is a subtraction, while "- 3" and
						// "-i1" give a subtraction in StartState that the table rejects.
						if ((state == States.StartState) ||
							 (state == States.IntOpator) ||
							 (state == States.CompOpator))
						{
							if (Char.IsDigit(text, i))
							{
								tokenType = TokenTypes.IntegerOperand;

								if (parsingState == ExpressionTypes.InvalidExpression)
									parsingState = ExpressionTypes.ArithmeticExpression;

								while (Char.IsDigit(text, i))
									i++;

								// The substring includes the leading '-', so Convert.ToInt32
								// yields the negative value directly. A digit run beyond the Int32
								// range makes Convert.ToInt32 throw OverflowException rather than
								// a VWProgramException.
								thisToken = new IntegerLiteral(Convert.ToInt32(text.Substring(tokenStart, i - tokenStart)));

							}
							else
							{
								tokenType = TokenTypes.IntegerOperator;
								thisToken = new SubtractionOperation();
							}
						}
						else
						{
							tokenType = TokenTypes.IntegerOperator;
							thisToken = new SubtractionOperation();
						}
						break;

					case '*':
						tokenType = TokenTypes.IntegerOperator;
						thisToken = new MultiplicationOperation();
						break;

					case '/':
						tokenType = TokenTypes.IntegerOperator;
						thisToken = new DivisionOperation();
						break;

					case '>':
						tokenType = TokenTypes.RelationalOperator;

						// An axis operand read first keeps the AxisRelationalExpression kind so
						// the final switch can tell it apart. The same guard appears in every
						// relational branch.
						if (parsingState != ExpressionTypes.AxisRelationalExpression)
							parsingState = ExpressionTypes.RelationalExpression;

						// The sentinel guarantees that text[i] exists here even when '>' is the
						// last character of the input.
						if (text[i] == '=')
						{
							i++;
							thisToken = new GreaterThanOrEqualRelation();
						}
						else
							thisToken = new GreaterThanRelation();
						break;

					case '<':
						tokenType = TokenTypes.RelationalOperator;

						if (parsingState != ExpressionTypes.AxisRelationalExpression)
							parsingState = ExpressionTypes.RelationalExpression;

						if (text[i] == '=')
						{
							i++;
							thisToken = new LessThanOrEqualRelation();
						}
						else
							thisToken = new LessThanRelation();
						break;

					case '=':
						tokenType = TokenTypes.RelationalOperator;

						if (parsingState != ExpressionTypes.AxisRelationalExpression)
							parsingState = ExpressionTypes.RelationalExpression;

						thisToken = new EqualRelation();
						break;

					case '!':
						// '!' is negation only where a Boolean operand may start; after an operand
						// it is the not-equal relation. So "!E1" negates, while "i1 ! 3" compares.
						if ((state == States.StartState) ||
							 (state == States.LeftParens) ||
							 (state == States.BoolOpator))
						{
							tokenType = TokenTypes.NotOperator;
							thisToken = new NotOperation();
						}
						else
						{
							tokenType = TokenTypes.RelationalOperator;

							if (parsingState != ExpressionTypes.AxisRelationalExpression)
								parsingState = ExpressionTypes.RelationalExpression;

							thisToken = new NotEqualRelation();
						}
						break;

					case '(':
						tokenType = TokenTypes.LeftParenthesis;
						thisToken = new ParenthesizedExpression();
						(parensOpen)++;
						break;

					case ')':
						tokenType = TokenTypes.RightParenthesis;

						// This check runs before the table lookup, so an unmatched ')' is reported
						// as MissingOpenParen rather than InvalidExpression.
						if (parensOpen > 0)
						{
							parensOpen--;
						}
						else
						{
							StringCollection messages = new StringCollection();
							messages.Add(sourceText);
							throw new VWProgramException(VWProgramError.MissingOpenParen, messages);
						}
						break;

					default:

						// Operands
						if (Char.IsDigit(text, i - 1))
						{
							// NumericConstant
							tokenType = TokenTypes.IntegerOperand;

							// A digit starts an integer literal. When the text starts with a
							// number it counts as arithmetic until a Boolean or relational
							// operator changes the kind.
							if (parsingState == ExpressionTypes.InvalidExpression)
								parsingState = ExpressionTypes.ArithmeticExpression;

							while (Char.IsDigit(text, i))
								i++;

							thisToken = new IntegerLiteral(Convert.ToInt32(text.Substring(tokenStart, i - tokenStart)));
						}
						else if (!Char.IsLetter(text, i - 1))
						{
							// Any character other than whitespace, a digit, a letter or one of the
							// operator and parenthesis characters handled above ends parsing here.
							StringCollection messages = new StringCollection();
							messages.Add(sourceText);
							throw new VWProgramException(VWProgramError.InvalidExpression, messages);
						}
						else
						{
							// Some Alphanumeric
							while (i < text.Length && Char.IsLetter(text, i))
								i++;

							// One underscore is taken as part of the name, which is how "AXIS_"
							// and "EXAX_" are formed. A name like "E_1" becomes "E_" and is
							// rejected with InvalidOperand.
							if (text[i] == '_')
								i++;

							tokenValue = text.Substring(tokenStart, i - tokenStart);

							// Whitespace between a name and its index is allowed, so "E 5" reads
							// like "E5".
							while (Char.IsWhiteSpace(text, i))
								i++;

							tokenStart = i;

							while (Char.IsDigit(text, i))
								i++;

							// A name followed by digits is an indexed element; a name without
							// digits can only be the literal EIN or AUS.
							if (i > tokenStart)
							{
								// Convert.ToInt32 throws OverflowException for digit runs outside
								// the Int32 range before the narrowing cast is reached.
								tokenIndex = (ushort)Convert.ToInt32(text.Substring(tokenStart, i - tokenStart));

								// Names are matched case-sensitively. The letter loop is greedy,
								// so "binin2" is read whole as binin and never as bin; "e1" and
								// "Bin2" are rejected.
								switch (tokenValue)
								{
									case "E":
										tokenType = TokenTypes.BooleanOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.BooleanOperand;
										thisToken = new DigitalInput(tokenIndex);
										break;

									case "A":
										tokenType = TokenTypes.BooleanOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.BooleanOperand;
										thisToken = new DigitalOutput(tokenIndex);
										break;

									case "M":
										tokenType = TokenTypes.BooleanOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.BooleanOperand;
										thisToken = new Merker(tokenIndex);
										break;

									case "F":
										tokenType = TokenTypes.BooleanOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.BooleanOperand;
										thisToken = new Flag(tokenIndex);
										break;

									case "T":
										tokenType = TokenTypes.BooleanOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.BooleanOperand;
										thisToken = new TimerFlag(tokenIndex);
										break;

									case "S":
										tokenType = TokenTypes.BooleanOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.BooleanOperand;
										thisToken = new SensorFlag(tokenIndex);
										break;

									case "i":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new IntegerCounter(tokenIndex);
										break;

									case "p":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new IntegerConstant(tokenIndex);
										break;

									case "par":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new MakroParameter(tokenIndex);
										break;

									case "bin":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new BinaryOutput(tokenIndex);
										break;

									case "binin":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new BinaryInput(tokenIndex);
										break;

									case "t":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new Timer(tokenIndex);
										break;

									case "ana":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new AnalogOutput(tokenIndex);
										break;

									case "anain":
										tokenType = TokenTypes.IntegerOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.ArithmeticExpression;
										thisToken = new AnalogInput(tokenIndex);
										break;

									case "AXIS_":
										tokenType = TokenTypes.AxisOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.AxisRelationalExpression;
										thisToken = new Axis((byte)tokenIndex);
										break;

									case "EXAX_":
										tokenType = TokenTypes.AxisOperand;
										if (parsingState == ExpressionTypes.InvalidExpression)
											parsingState = ExpressionTypes.AxisRelationalExpression;
										thisToken = new ExternalAxis((byte)tokenIndex);
										break;

									// For an unknown indexed name, the exception message holds the
									// name itself rather than the whole source text.
									default:
										{
											StringCollection messages = new StringCollection();
											messages.Add(tokenValue);
											throw new VWProgramException(VWProgramError.InvalidOperand, messages);
										}
								}
							}
							else
							{
								// Boolean Literal
								tokenType = TokenTypes.BooleanLiteral;

								parsingState = ExpressionTypes.BooleanOperand;

								if (tokenValue == "EIN")
									thisToken = new BooleanLiteral(true);
								else if (tokenValue == "AUS")
									thisToken = new BooleanLiteral(false);
								else
								{
									// Any other bare name ends here with UnknownOperand, including
									// an element written without its index, such as "E".
									StringCollection messages = new StringCollection();
									messages.Add(tokenValue);
									throw new VWProgramException(VWProgramError.UnknownOperand, messages);
								}
							}
						}

						break;
				}

				// The token type, not the token object, drives the transition. Both enums are cast
				// to the table's row and column indexes.
				state = StateMachine[(int)state, (int)tokenType];

				// Every rejected sequence is caught here before the tree is touched. The switch
				// below can therefore assume that an operand or ')' always comes before each
				// binary operator.
				if (state == States.ErrorState)
				{
					StringCollection messages = new StringCollection();
					messages.Add(sourceText);
					throw new VWProgramException(VWProgramError.InvalidExpression, messages);
				}

				// Operands, including a '!' that wraps one, become previousToken. '(' and
				// operators go on the stack, and ')' collapses the stack down to its matching '('.
				switch (tokenType)
				{
					case TokenTypes.BooleanOperator:
					case TokenTypes.IntegerOperator:
					case TokenTypes.RelationalOperator:

						// Tree building: operators on the stack are folded in while the new
						// operator's OperatorPrecedence is equal or higher. The finished operator
						// becomes the new operator's left operand. Otherwise the pending operand
						// is attached directly and the stack grows.
						if (operatorStack.Count == 0)
						{
							((BinaryOperator)thisToken).LeftOperand = previousToken;
						}
						else if (((Operator)thisToken).OperatorPrecedence >= ((Operator)operatorStack.Peek()).OperatorPrecedence)
						{
							// Worked example: in "E1 & E2 & E3", if both & carry the same
							// OperatorPrecedence, the second & pops the first, gives it E2 as its
							// right operand and takes it as its own left operand, building (E1 &
							// E2) & E3.
							popedOperator = (Operator)operatorStack.Pop();
							popedOperator.RightOperand = previousToken;
							// The loop stops at a ParenthesizedExpression, so operators from
							// before an open '(' stay on the stack until later.
							while (operatorStack.Count > 0 &&
								 operatorStack.Peek().GetType() != typeof(ParenthesizedExpression) &&
								 ((Operator)thisToken).OperatorPrecedence >= ((Operator)operatorStack.Peek()).OperatorPrecedence)
							{
								Operator lowerOperator = (Operator)operatorStack.Pop();
								// A lower stack entry already has its left operand, so the subtree
								// built so far becomes its right operand.
								lowerOperator.RightOperand = popedOperator;
								popedOperator = lowerOperator;
							}
							((BinaryOperator)thisToken).LeftOperand = popedOperator;
						}
						else
						{
							((BinaryOperator)thisToken).LeftOperand = previousToken;
						}

						operatorStack.Push(thisToken);

						previousToken = null;
						break;

					case TokenTypes.BooleanOperand:

						// The default branch stored a '!' as previousToken. The operand now
						// becomes its right operand and the NotOperation stays pending, so "!E1 &
						// E2" builds (!E1) & E2. The table allows only a Boolean operand after
						// '!', so a NotOperation is completed here and nowhere else.
						if ((previousToken != null) && (previousToken.GetType() == typeof(NotOperation)))
						{
							((Operator)previousToken).RightOperand = thisToken;
							thisToken = previousToken;
						}
						else
						{
							previousToken = thisToken;
						}
						break;

					case TokenTypes.LeftParenthesis:
						// The ParenthesizedExpression node marks the stack boundary where the
						// matching ')' and the fold loop stop.
						operatorStack.Push(thisToken);
						previousToken = null;
						break;

					case TokenTypes.RightParenthesis:
						// Pops each operator opened inside the parentheses, feeding the growing
						// subtree in as the right operand, until the ParenthesizedExpression
						// itself is popped and receives the whole inner subtree. For "(E1 & E2)"
						// the & takes E2, then the parenthesis node takes the &.
						do
						{
							popedOperator = (Operator)operatorStack.Pop();
							popedOperator.RightOperand = previousToken;
							previousToken = popedOperator;
						} while (popedOperator.GetType() != typeof(ParenthesizedExpression));

						// The parenthesis node becomes the pending operand, like any single
						// operand.
						thisToken = previousToken;
						break;

					default:
						// Integer and axis operands, Boolean literals, '!' and EndOfText land
						// here. At EndOfText thisToken still holds the last operand or subtree,
						// which the table makes equal to previousToken, so the pending operand
						// stays the same.
						previousToken = thisToken;
						break;
				}
				expressionTokenList.Add(tokenType);
			}

			// Counts operand tokens only; operators, parentheses and EndOfText are not counted.
			// "E1 & E2 & !E3" counts three.
			int variableCounter = 0;
			foreach (TokenTypes thisTokenType in expressionTokenList)
			{
				if ((thisTokenType == TokenTypes.AxisOperand) ||
					 (thisTokenType == TokenTypes.BooleanOperand) ||
					 (thisTokenType == TokenTypes.IntegerOperand) ||
					 (thisTokenType == TokenTypes.BooleanLiteral))
				{
					variableCounter++;
				}
			}

			// At most 11 operands are allowed. This check runs before the parenthesis balance, so
			// an over-long text with an open '(' reports ToManyOps.
			if (variableCounter > 11)
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceText);
				throw new VWProgramException(VWProgramError.ToManyOps, messages);
			}


			// The table lets the text end inside parentheses, for example "(E1" reaches EndState,
			// so the balance is checked here.
			if (parensOpen > 0)
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceText);
				throw new VWProgramException(VWProgramError.MissingCloseParen, messages);
			}

			// Operators still on the stack are popped top-down, each taking the subtree built so
			// far as its right operand; the last one popped becomes the root.
			rootToken = previousToken;

			while (operatorStack.Count > 0)
			{
				popedOperator = (Operator)operatorStack.Pop();
				popedOperator.RightOperand = rootToken;
				rootToken = popedOperator;
			}

			Expression expression;

			// Maps the recorded kind to the Expression subclass; both relational kinds produce a
			// RelationalExpression.
			switch (parsingState)
			{
				case ExpressionTypes.ArithmeticExpression:
					expression = new IntegerExpression(rootToken);
					break;
				case ExpressionTypes.BooleanExpression:
					expression = new BooleanExpression(rootToken);
					break;
				case ExpressionTypes.BooleanOperand:
					expression = new BooleanOperandExpression(rootToken);
					break;
				case ExpressionTypes.RelationalExpression:
					expression = new RelationalExpression(rootToken);
					break;
				case ExpressionTypes.AxisRelationalExpression:
					expression = new RelationalExpression(rootToken);
					break;

				default:
					{
						StringCollection messages = new StringCollection();
						messages.Add(sourceText);
						throw new VWProgramException(VWProgramError.InvalidExpression, messages);
					}
			}

			// Runs only when BreakOnExpressionError is set. The table already rejects every other
			// repeat of a token type, so this check only adds the refusal of directly nested or
			// closed parentheses, such as "((E1) & E2)" or "(E1 & (E2))".
			if (BreakOnExpressionError && !SyntaxOK(expressionTokenList))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceText);
				throw new VWProgramException(VWProgramError.InvalidExpression, messages);
			}

			// The caller's text, without the appended sentinel, is stored on the result.
			expression.SourceString = sourceText;

			return expression;
		}

		/// <summary>
		/// Returns false as soon as two neighbouring entries have the same token type; an empty or
		/// one-entry list passes.
		/// </summary>
		private static bool SyntaxOK(List<TokenTypes> expressionTokenList)
		{
			for (int i = 0; i < expressionTokenList.Count - 1; i++)
			{
				if (expressionTokenList[i] == expressionTokenList[i + 1])
					return false;
			}
			return true;
		}

		/// <summary>
		///  A Wrapper around the method parseExpression.
		///  It returns an IntegerExpression, otherwise it will throw an exception.
		/// </summary>
		/// <param name="sourceString">The string representation of the expression</param>
		static public Expression ParseArithmeticExpression(string sourceString)
		{
			// ParseExpression already throws for malformed text, so this method only adds the kind
			// check. A relational text such as "i1 > 3" fails here with ExpressionNotInteger.
			Expression expression = ParseExpression(sourceString);

			if (expression.GetType() != typeof(IntegerExpression))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.ExpressionNotInteger, messages);
			}

			return expression;
		}

		/// <summary>
		///  A Wrapper around the method parseExpression.
		///  It returns an BooleanExpression, otherwise it will throw an exception.
		/// </summary>
		static public Expression ParseBooleanExpression(string sourceString)
		{
			Expression expression = ParseExpression(sourceString);

			// A lone operand such as "E3" or "EIN" is classified as BooleanOperandExpression, so
			// both kinds are accepted as Boolean.
			if (expression.GetType() != typeof(BooleanExpression) && expression.GetType() != typeof(BooleanOperandExpression))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.ExpressionNotBoolean, messages);
			}

			return expression;
		}

		/// <summary>
		///  A Wrapper around the method parseExpression.
		///  It returns an RelationalExpression, otherwise it will throw an exception.
		/// </summary>
		static public RelationalExpression ParseRelationalExpression(string sourceString)
		{
			Expression expression = ParseExpression(sourceString);

			// Axis comparisons also yield RelationalExpression and pass this check.
			if (expression.GetType() != typeof(RelationalExpression))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.ExpressionNotRelational, messages);
			}

			return (RelationalExpression)expression;
		}

		/// <summary>
		///  A Wrapper around the method parseExpression.
		///  It returns an BooleanOperandExpression, otherwise it will throw an exception.
		/// </summary>
		static public Expression ParseBooleanOperandExpression(string sourceString)
		{
			Expression expression = ParseExpression(sourceString);

			// Any Boolean operator in the text switches the kind to BooleanExpression, so "E1 &
			// E2" is rejected here.
			if (expression.GetType() != typeof(BooleanOperandExpression))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.ExpressionNotBooleanOperand, messages);
			}

			return expression;
		}

		static public Operand ParseBooleanOperand(string sourceString)
		{
			Expression expression = ParseExpression(sourceString);

			if (expression.GetType() != typeof(BooleanOperandExpression))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.ExpressionNotBooleanOperand, messages);
			}

			// Inputs like "!E1" or "(E1)" still have the BooleanOperandExpression kind because no
			// Boolean operator was read. The root node's class is therefore tested as well before
			// it is returned as an Operand.
			if (!expression.RootToken.GetType().IsSubclassOf(typeof(Design.ElementOperand)))
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.OperatorsInBooleanOperand, messages);
			}

			return (Design.Operand)expression.RootToken;
		}

		static public Operand ParseArithmeticOperand(string sourceString)
		{
			Match match;
			int number;
			Operand operand = null;

			// Does not go through ParseExpression or the state table. Only a single name with an
			// index, a bare number, or a '-' followed by a number is accepted.
			match = VwRegExAritmeticOperand.Match(sourceString);

			// Text with no digit at all, or with anything but whitespace after its digits such as
			// "3i", fails the pattern and is reported below as InvalidArithmeticOperand.
			if (match != Match.Empty)
			{
				if (match.Groups["Number"].Length > 0)
					number = Convert.ToInt32(match.Groups["Number"].Value);
				else
				{
					StringCollection messages = new StringCollection();
					messages.Add(sourceString);
					throw new VWProgramException(VWProgramError.MissingIndexArithmetic, messages);
				}

				// Element holds every non-digit character before the number, whitespace included,
				// so it must equal a name exactly.
				if (match.Groups["Element"].Length > 0)
				{
					string element = match.Groups["Element"].Value;
					// The names match the integer operand names of ParseExpression; Boolean
					// element names and axis names fall to the default branch.
					switch (element)
					{
						case "i":
							operand = new IntegerCounter((ushort)number);
							break;

						case "par":
							operand = new MakroParameter((ushort)number);
							break;

						case "p":
							operand = new IntegerConstant((ushort)number);
							break;

						case "bin":
							operand = new BinaryOutput((ushort)number);
							break;

						case "binin":
							operand = new BinaryInput((ushort)number);
							break;

						case "t":
							operand = new Timer((ushort)number);
							break;

						case "ana":
							operand = new AnalogOutput((ushort)number);
							break;

						case "anain":
							operand = new AnalogInput((ushort)number);
							break;

						// A lone '-' before the digits gives a negative literal, so "-12" yields
						// -12. "- 12" fails because Element is then "- ".
						case "-":
							operand = new IntegerLiteral(-number);
							break;

						default:
							{
								StringCollection messages = new StringCollection();
								messages.Add(sourceString);
								throw new VWProgramException(VWProgramError.InvalidArithmeticOperand, messages);
							}
					}
				}
				else
				{
					// With no prefix the digits are the value, so "42" yields the literal 42.
					operand = new IntegerLiteral(number);
				}
			}
			else
			{
				StringCollection messages = new StringCollection();
				messages.Add(sourceString);
				throw new VWProgramException(VWProgramError.InvalidArithmeticOperand, messages);
			}
			return operand;
		}


	}
}
