/*
 * Parses a textual value into an ADSValue tree. A shared RegexScanner, built once in the static
 * constructor, splits the input into tokens through TokenInput. ValueFactory maps each token to a
 * typed value, StructFactory reads brace-enclosed member lists through VariableFactory, and
 * ADSValueFactory collects the top-level values into one value or an ArrayValue. Input that starts
 * with a quote and holds more than one quoted piece is first prefixed with @ so the whole text
 * becomes a single PRIMESTRING.
 */
#region Using Directives

using System;
using System.Collections;

#endregion

namespace BelneVel.KRLDom.Parser
{
    public class ADSParser
    {
        #region Members

        /// <summary>
        /// Shared by every Parse call. Rule order matters, because the combined pattern takes the
        /// first alternative that matches at the current position.
        /// </summary>
        private static readonly RegexScanner _scanner = null;

        #endregion

        #region Constructors

        static ADSParser()
        {
            _scanner = new RegexScanner();
            BuildTokens();
        }

        #endregion

        #region Methods

        public static ADSValue Parse(string input)
        {
            // Empty input becomes a pair of quotes, so it parses to an empty StringValue instead
            // of producing no tokens and a null result.
            if (input == string.Empty)
            {
                input = "\"\"";
            }

            input = CheckForWholeString(input);

            return Parse(new TokenInput(_scanner, input));
        }

        internal static ADSValue Parse(TokenInput input)
        {
            return ADSValueFactory.InnerParse(input);
        }

        private static void BuildTokens()
        {
            // Whitespace is matched but flagged as ignored, so TokenInput skips it and it never
            // reaches the factories.
            _scanner.AddTokenRule(new RegexRule("WS", @"\s+"), true);

            // RealNum is tried before IntNum so that "1.5" is read whole; with IntNum first, the
            // scan would stop at "1" and ".5" would match no rule.
            _scanner.AddTokenRule(new RegexRule("RealNum", @"[\+-]?[0-9]+\.[0-9]+([eE][\+-]?[0-9]+)?"));
            _scanner.AddTokenRule(new RegexRule("IntNum", @"[\+-]?[0-9]+"));
            // BITSTRING is tried before SQSTRING, so 'B101' becomes a bit string. ValueFactory has
            // no case for SQSTRING, so any other single-quoted text makes parsing throw
            // NotImplementedException.
            _scanner.AddTokenRule(new RegexRule("BITSTRING", @"'B[01]+'"));
            // \A anchors at the start of the whole input, so this rule can only match at index 0.
            // There it takes the rest of the line, which is how an @-prefixed input becomes one
            // token.
            _scanner.AddTokenRule(new RegexRule("PRIMESTRING", @"\A@.*"));
            _scanner.AddTokenRule(new RegexRule("QSTRING", @"""[^""]*"""));
            _scanner.AddTokenRule(new RegexRule("SQSTRING", @"'[^']*'"));

            // At most 24 characters may follow '#'. Any further characters are scanned as separate
            // tokens.
            _scanner.AddTokenRule(new RegexRule("ENUMCONST", @"#[a-zA-Z][a-zA-Z_0-9]{0,23}"));

            // start: separator
            _scanner.AddTokenRule(new RegexRule("SEP_Colon", ":"));
            _scanner.AddTokenRule(new RegexRule("SEP_Comma", ","));
            _scanner.AddTokenRule(new RegexRule("SEP_LCurly", @"\{"));
            _scanner.AddTokenRule(new RegexRule("SEP_RCurly", @"\}"));
            _scanner.AddTokenRule(new RegexRule("SEP_LBracket", @"\["));
            _scanner.AddTokenRule(new RegexRule("SEP_RBracket", @"\]"));
            // end: separator

            // start: KeyWords
            _scanner.AddTokenRule(new RegexRule("KW_true", "TRUE"));
            _scanner.AddTokenRule(new RegexRule("KW_false", "FALSE"));
            _scanner.AddTokenRule(new RegexRule("KW_NaN", "NaN"));
            // end: KeyWords

            _scanner.AddTokenRule(new RegexRule("ID", "[$a-zA-Z_][a-zA-Z_0-9]{0,23}"));
        }

        /// <summary>
        /// The text is split on quotes, and non-empty pieces alternately open and close a quoted
        /// run. A second piece met while the flag is set, unless it is a single space, triggers the
        /// @ prefix. "\"a\" \"b\"" stays unchanged, but "\"a\"b\"" and "\"x\", \"y\"" become
        /// "@"-prefixed strings that are read as one string.
        /// </summary>
        private static string CheckForWholeString(string input)
        {
            bool checkForWholeString = false;

            if (input.StartsWith(@"""") == true)
            {
                foreach (string tokenString in input.Split(new char[] { '"' }))
                {
                    if (string.IsNullOrEmpty(tokenString) == false)
                    {
                        if (checkForWholeString == true && tokenString.Equals(" ") == false)
                        {
                            return "@" + input;
                        }

                        checkForWholeString = !checkForWholeString;
                    }
                }
            }

            return input;
        }

        #endregion

        #region Inner Types

        /// <summary>
        /// Top-level values are read until the tokens run out, and all of them must share one
        /// runtime type or ArrayTypeMismatchException is thrown. "1 2 3" gives an ArrayValue of
        /// three IntegerValues, "1" gives the IntegerValue itself, and input that yields no values
        /// gives null.
        /// </summary>
        private class ADSValueFactory
        {
            public static ADSValue InnerParse(TokenInput input)
            {
                ADSValue result = null;
                ArrayList resultArrayList = new ArrayList();
                Type resultArrayListType = null;

                while (!input.IsAtEndOfInput)
                {
                    ADSValue value = ValueFactory.Parse(input, null);

                    // A null comes back when StructFactory rejects a '{' not followed by a name or
                    // member. Nothing is added, and the loop continues at the token after the
                    // brace.
                    if (value != null)
                    {
                        if (resultArrayListType == null)
                        {
                            resultArrayListType = value.GetType();
                        }
                        else
                        {
                            if (resultArrayListType != value.GetType())
                            {
                                throw new ArrayTypeMismatchException(string.Empty);
                            }
                        }

                        resultArrayList.Add(value);
                    }
                }

                if (resultArrayList.Count > 1 && resultArrayListType != null)
                {
                    // ToArray with the element type creates an array of that concrete type, which
                    // the cast to ADSValue[] accepts through array covariance.
                    result = new ArrayValue((ADSValue[])resultArrayList.ToArray(resultArrayListType), null);
                }
                else if (resultArrayList.Count == 1)
                {
                    result = resultArrayList[0] as ADSValue;
                }

                return result;
            }
        }

        /// <summary>
        /// Called after the '{' has been consumed. An optional "Name:" prefix names the struct; for
        /// example, "S: A 1, B 2}" gives struct S with members A and B. If two or more tokens
        /// remain and the first is not an ID, null is returned without consuming anything.
        /// </summary>
        private class StructFactory
        {
            public static StructValue Parse(TokenInput input, ADSVariable parent)
            {
                StructValue result = null;

                if (input.CanGet(2) == true)
                {
                    if (input.CurrentToken.Rule.Name != "ID")
                    {
                        return null;
                    }

                    // A leading ID without a colon is left in place, because it is the first
                    // member name, as in "A 1}".
                    if (input.GetToken(input.CurrentPosition + 1).Rule.Name == "SEP_Colon")
                    {
                        result = new StructValue(input.CurrentToken.Text, parent);
                        input.Consume(2);
                    }
                }

                if (result == null)
                {
                    result = new StructValue(string.Empty, parent);
                }

                // Starting one behind the position lets the first pass run. From then on, a pass
                // that consumes no token, such as one on a token that VariableFactory rejects,
                // ends the loop.
                int previousPosition = input.CurrentPosition - 1;

                while (!input.IsAtEndOfInput && input.CurrentToken.Rule.Name != "SEP_RCurly" && previousPosition != input.CurrentPosition)
                {
                    // This is an endless loop detection
                    previousPosition = input.CurrentPosition;

                    ADSVariable variable = VariableFactory.Parse(input, result);

                    if (variable != null)
                    {
                        result.Add(variable);
                    }

                    // Commas between members are optional; "A 1 B 2}" parses the same as "A 1, B
                    // 2}".
                    if (input.CurrentToken.Rule.Name == "SEP_Comma")
                    {
                        input.Consume(1);
                    }
                }

                // A closing '}' is expected here. If the input ended instead, CurrentToken indexes
                // past the token list and throws.
                if (input.CurrentToken.Rule.Name == "SEP_RCurly")
                {
                    input.Consume(1);
                }

                return result;
            }
        }

        /// <summary>
        /// Turns the current token into one value and consumes it. A '{' starts a struct and a bare
        /// ID becomes a StringValue. Any other token, including separators and SQSTRING, throws
        /// NotImplementedException; null is returned only when no token remains.
        /// </summary>
        private class ValueFactory
        {
            public static ADSValue Parse(TokenInput input, ADSVariable parent)
            {
                ADSValue result = null;

                if (input.CanGet(1) == true)
                {
                    RegexNode node = input.CurrentToken;

                    switch (node.Rule.Name)
                    {
                        case "IntNum":
                            result = new IntegerValue(node.Text, parent);
                            input.Consume(1);
                            break;

                        case "RealNum":
                            result = new RealValue(node.Text, parent);
                            input.Consume(1);
                            break;

                        case "PRIMESTRING":
                            // The @ added by CheckForWholeString and the outer quotes are
                            // stripped. Trim removes all leading and trailing quote characters, so
                            // "@\"a\"b\"" yields a"b.
                            result = new StringValue(node.Text.Trim('@').Trim('\"'), parent);
                            input.Consume(1);
                            break;

                        case "QSTRING":
                            result = new StringValue(node.Text.Trim('\"'), parent);
                            input.Consume(1);
                            break;

                        case "BITSTRING":
                            result = new BitArrayValue(node.Text, parent);
                            input.Consume(1);
                            break;

                        case "ENUMCONST":
                            result = new EnumValue(node.Text, parent);
                            input.Consume(1);
                            break;

                        case "KW_true":
                            result = new BoolValue(true, parent);
                            input.Consume(1);
                            break;

                        case "KW_false":
                            result = new BoolValue(false, parent);
                            input.Consume(1);
                            break;

                        case "KW_NaN":
                            result = new RealValue(double.NaN, parent);
                            input.Consume(1);
                            break;

                        case "SEP_LCurly":
                            // The '{' is consumed here, and StructFactory consumes the matching
                            // '}'.
                            input.Consume(1);
                            result = StructFactory.Parse(input, parent);
                            break;

                        case "ID":
                            result = new StringValue(node.Text, parent);
                            input.Consume(1);
                            break;

                        default:
                            throw new NotImplementedException(
                                string.Format(
                                "Parsing rule missing for token: \"{0}\". Content of token: \"{1}\"",
                                node.Rule.Name, node.Text));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Reads a member as a name, an optional "[]" suffix and then a value; for example, "X[] 5"
        /// gives variable "X[]" with IntegerValue 5. A non-ID token returns null without consuming
        /// anything.
        /// </summary>
        private class VariableFactory
        {
            public static ADSVariable Parse(TokenInput input, StructValue parent)
            {
                ADSVariable result = null;

                if (input.CanGet(1) == false)
                {
                    return null;
                }

                if (input.CurrentToken.Rule.Name != "ID")
                {
                    return null;
                }

                string varName = input.CurrentToken.Text;
                input.Consume(1);

                if (input.CanGet(2) == true && input.CurrentToken.Rule.Name == "SEP_LBracket")
                {
                    if (input.GetToken(input.CurrentPosition + 1).Rule.Name == "SEP_RBracket")
                    {
                        varName += "[]";
                        input.Consume(2);
                    }
                    else
                    {
                        // A '[' not directly followed by ']' returns null after only the name has
                        // been consumed.
                        return null;
                    }
                }

                result = new ADSVariable(varName, parent);
                // The value is null when no token remains after the name.
                result.Value = ADSParser.ValueFactory.Parse(input, result);

                return result;
            }
        }

        #endregion
    }
}
