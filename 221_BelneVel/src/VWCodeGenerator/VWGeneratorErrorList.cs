/*
 * Turns parser error records into readable messages. VWGeneratorError copies the line number, the
 * error code, the trimmed source text and the message parameters from an ErrorStatement.
 * ErrorDescription picks a message template by error code, fills its placeholders from
 * MessageParameters in order, and adds a "Line n: source" line. VWGeneratorErrorList is a list of
 * these errors and adds no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator
{
    public class VWGeneratorError
    {
        /// <summary>
        /// Message parameters are copied into a new object array only when the record has at least
        /// one. Otherwise MessageParameters stays null, and the catch below handles templates that
        /// then cannot be filled.
        /// </summary>
        public VWGeneratorError(ErrorStatement error)
        {
            LineNumber = error.LineNumber;
            Reason = error.Error;
            Source = error.SourceString.Trim();
            if (error.MessageParameters != null && error.MessageParameters.Count > 0)
            {
                MessageParameters = new object[error.MessageParameters.Count];
                for (int i = 0; i < error.MessageParameters.Count; i++)
                {
                    MessageParameters[i] = error.MessageParameters[i];
                }
            }
        }

        /// <summary>
        /// Each known code yields two lines ending in CRLF, the message and "Line
        /// &lt;LineNumber&gt;: &lt;Source&gt;", while unlisted codes return Source alone. If a
        /// template has more placeholders than MessageParameters supplies, or MessageParameters is
        /// null for a template with placeholders, formatting throws and the catch also returns
        /// Source alone. Parameters beyond the placeholders are ignored.
        /// </summary>
        public string ErrorDescription
        {
            get
            {
                try
                {
                    StringBuilder errorDescription = new StringBuilder();
                    // Reason selects the template, and every branch that breaks goes on to the
                    // ToString call after the switch.
                    switch (Reason)
                    {
                        case VWProgramError.ErrorNumberOutsideRange:
                            // Takes four parameters in order: the kind of number, the value, and
                            // the lower and upper bounds. For example {"output", 70, 1, 64} gives
                            // "The output number is 70 which is outside the valid range of 1..64".
                            errorDescription.AppendFormat("The {0} number is {1} which is outside the valid range of {2}..{3}\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.ErrorValueOutsideRange:
                            // Uses the same four parameters as the previous case, worded for a
                            // value whose limits depend on the statement.
                            errorDescription.AppendFormat("The {0} is {1} which is outside the valid range of {2}..{3} for this statement.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotBooleanCondition:
                            // The template has no placeholder, so any parameters passed here do
                            // not appear in the text.
                            errorDescription.AppendFormat("The condition is not a Boolean operand.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotBooleanOperand1:
                            // Uses only the first parameter, which names the operand that failed
                            // the check.
                            errorDescription.AppendFormat("The {0} is not a Boolean operand.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotArithExpression:
                            errorDescription.AppendFormat("The {0} is not an arithmetic expression.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotOutputOperand:
                            // Codes like this one pass no parameters and use a fixed sentence, so
                            // they format even when MessageParameters is null.
                            errorDescription.AppendFormat("The target is not a digital output or flag.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NoBooleanExpression:
                            errorDescription.AppendFormat("The {0} is not a Boolean expression.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.UnmatchedRParenthesis:
                            // Parameter 0 is the expression text, and the messages for ')' and '('
                            // differ only in the bracket they name.
                            errorDescription.AppendFormat("Expression {0} contains unmatched ')'.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.UnmatchedLParenthesis:
                            errorDescription.AppendFormat("Expression {0} contains unmatched '('.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.BadOperand:
                            errorDescription.AppendFormat("Operand {0} in an expression is invalid.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.ArithOperandRequired:
                            // Names operand parameter 0 as unknown or as missing its index.
                            errorDescription.AppendFormat("Operand {0} in an expression is unknown or missting the index.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.RelationalOperandRequired:
                            // Parameter 0 is the whole expression that was judged invalid.
                            errorDescription.AppendFormat("Expression {0} is invalid.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalArithOperand:
                            // This code and the next three put parameter 0 in single quotes.
                            errorDescription.AppendFormat("Expression '{0}' does not result in an arithmetic value.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalBoolOperand:
                            errorDescription.AppendFormat("Expression '{0}' does not result in a Boolean value.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalRelationalCompare:
                            errorDescription.AppendFormat("Expression '{0}' is not a relational comparison.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalBooleanOperand2:
                            errorDescription.AppendFormat("Expression '{0}' is not a valid Boolean operand.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalOperatorInBooleanOperand:
                            errorDescription.AppendFormat("Expression '{0}': Boolean operand cannot include operators.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.ArithOperandRequiresConstOrVar:
                            // Here parameter 0 is appended after the sentence instead of naming
                            // the operand.
                            errorDescription.AppendFormat("Arithmetic Operand doesn't include a number/index {0}.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalArithOperandShift:
                            errorDescription.AppendFormat("Invalid Arithmetic Operand {0}.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.BadArg1AnaStatement:
                            // The three BadArg codes report which argument of an analog statement
                            // failed, the target, the far sensor or the near sensor, and use no
                            // parameters.
                            errorDescription.AppendFormat("The target is not a binary output, analog output, analog VPROP, or analog Offset.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.BadArg2AnaStatement:
                            errorDescription.AppendFormat("The Far Sensor is not a digital input or merker.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.BadArg3AnaStatement:
                            errorDescription.AppendFormat("The Near Sensor is not a digital input or merker.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotNULNForProgNum:
                            // Parameter 0 is the program number the output is checked against.
                            errorDescription.AppendFormat("The binary output is not NULN even though the program number is {0}.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.PointNumberNotFound:
                            // Parameter 0 is the point number that was looked up in the dat file.
                            errorDescription.AppendFormat("The E6POS # {0} was not found in the dat file.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.IllegalStatement:
                            errorDescription.AppendFormat("Statement '{0}' is unrecognized.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.ProgrammingError:
                            // Parameter 0 is an internal error number; NoProgram below uses the
                            // same wording without a number.
                            errorDescription.AppendFormat("Internal VWParser error # {0}.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.EOFError:
                            // EOFError, NotPLCStatement, NoProgram, NotBooleanConst and
                            // MoveTypeConstant all use fixed sentences without parameters.
                            errorDescription.AppendFormat("End of file reached before requested number of lookaheads.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotPLCStatement:
                            errorDescription.AppendFormat("The unknown plc statement.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NoProgram:
                            errorDescription.AppendFormat("Internal VWParser error.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.NotBooleanConst:
                            errorDescription.AppendFormat("The orientation constant is not boolean literal.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.MoveTypeConstant:
                            errorDescription.AppendFormat("The movement type is wrong.\r\n");
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.ParsingEquation:
                            // Parameter 0 is the expression that has too many operands.
                            errorDescription.AppendFormat("Expression {0} contains to many operands.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        case VWProgramError.EquationSign:
                            // Apart from the range messages, this is the only template that needs
                            // two parameters, the sign and then the expression; with only one
                            // parameter it throws and Source is returned.
                            errorDescription.AppendFormat("Sign {0} is not allowed in the expression {1}.\r\n", MessageParameters);
                            errorDescription.AppendFormat("Line {0}: {1}\r\n", LineNumber, Source);
                            break;
                        default:
                            // Unlisted codes give no explanation, only the trimmed source line.
                            return Source;
                    }
                    return errorDescription.ToString();
                }
                catch (Exception)
                {
                    // Formatting failures fall back to the source line, so reading the description
                    // does not throw.
                    return Source;
                }
            }
        }

        /// <summary>
        /// Line of the error as given by the ErrorStatement. All four setters are private, so these
        /// values are fixed after construction.
        /// </summary>
        public int LineNumber { get; private set; }

        /// <summary>
        /// Null when the record had no message parameters.
        /// </summary>
        public object[] MessageParameters { get; private set; }

        public VWProgramError Reason { get; private set; }

        public string Source { get; private set; }

    }

    /// <summary>
    /// Adds nothing to List&lt;VWGeneratorError&gt; and only gives the collection its own type
    /// name.
    /// </summary>
    public class VWGeneratorErrorList : List<VWGeneratorError>
    {
        public VWGeneratorErrorList() : base()
        {
        }
    }
}
