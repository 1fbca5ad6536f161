/*
 * Each Predict reads characters only through LA and never consumes any, so the lexer can then
 * match the chosen alternative from the same position. PredictToken sorts by the first character:
 * identifier-like words go through the Keywords table, digits and dots by number shape, and the
 * rest by punctuation with up to two further characters. A ';' comment is classed by whether its
 * line ends at end of input. DFA24 and DFA12 share the helper methods, and a character no rule
 * covers ends in NoViableAltException.
 */
namespace BelneVel.Krl.Parsing
{
    using System;
    using System.Collections.Generic;
    using Antlr.Runtime;

    /// <summary>
    /// Hand-written predictions for the lexer decisions whose DFA tables are empty. Each one looks
    /// ahead without consuming and returns the alternative number the generated code switches on.
    /// </summary>
    public partial class KrlLexer
    {
        /// <summary>
        /// Keywords of decision 24 (mTokens), by upper-case text; the value is the alternative.
        /// A word not listed here is an Id (alternative 135).
        /// </summary>
        private static readonly Dictionary<string, int> Keywords = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "TRUE", 2 }, { "FALSE", 2 }, { "INT", 3 }, { "BOOL", 4 }, { "REAL", 5 }, { "DEFAULT", 6 }, { "DEFDAT", 7 }, { "PUBLIC", 8 },
            { "ENDDAT", 9 }, { "DECL", 10 }, { "ENUM", 11 }, { "CHAR", 12 }, { "ANOUT", 13 }, { "ANIN", 14 }, { "STRUC", 15 }, { "FLT", 16 },
            { "SIGNAL", 17 }, { "TO", 18 }, { "EXT", 19 }, { "EXTFCT", 20 }, { "EXTP", 21 }, { "EXTFCTP", 22 }, { "DEF", 23 }, { "END", 24 },
            { "DEFFCT", 25 }, { "ENDFCT", 26 }, { "GLOBAL", 27 }, { "CONST", 28 }, { "EXEC", 29 }, { "IF", 30 }, { "THEN", 31 }, { "ELSE", 32 },
            { "ENDIF", 33 }, { "NOT", 34 }, { "AND", 35 }, { "OR", 36 }, { "EXOR", 37 }, { "B_NOT", 38 }, { "B_AND", 39 }, { "B_OR", 40 },
            { "B_EXOR", 41 }, { "WHILE", 42 }, { "ENDWHILE", 43 }, { "WAIT", 44 }, { "SWITCH", 45 }, { "CASE", 46 }, { "ENDSWITCH", 47 },
            { "REPEAT", 48 }, { "UNTIL", 49 }, { "HALT", 50 }, { "FOR", 51 }, { "ENDFOR", 52 }, { "PTP", 53 }, { "ASYPTP", 54 }, { "C_PTP", 55 },
            { "C_APX", 56 }, { "TRIGGER", 57 }, { "WHEN", 58 }, { "CONTINUE", 59 }, { "CONFIRM", 60 }, { "ON_ERROR_PROCEED", 61 }, { "DELAY", 62 },
            { "PRIO", 63 }, { "DO", 64 }, { "EXIT", 65 }, { "INTERRUPT", 66 }, { "BRAKE", 67 }, { "RETURN", 68 }, { "LIN", 69 }, { "CIRC", 70 },
            { "LIN_REL", 71 }, { "PTP_REL", 72 }, { "CIRC_REL", 73 }, { "SPLINE", 74 }, { "PTP_SPLINE", 75 }, { "ENDSPLINE", 76 }, { "SLIN", 77 },
            { "SPL", 78 }, { "SCIRC", 79 }, { "SPTP", 80 }, { "SPL_REL", 81 }, { "SPTP_REL", 82 }, { "SLIN_REL", 83 }, { "SCIRC_REL", 84 },
            { "C_DIS", 85 }, { "C_SPL", 86 }, { "C_VEL", 87 }, { "C_ORI", 88 }, { "CA", 89 }, { "LOOP", 90 }, { "ENDLOOP", 91 }, { "GOTO", 92 },
            { "RESUME", 93 }, { "MOVE_EMI", 94 }, { "DIGIN", 95 }, { "IMPORT", 96 }, { "CHANNEL", 97 }, { "COPEN", 98 }, { "CREAD", 99 },
            { "CWRITE", 100 }, { "CCLOSE", 101 }, { "PULSE", 102 }, { "SWRITE", 103 }, { "SREAD", 104 }, { "CAST_FROM", 105 }, { "CAST_TO", 106 },
            { "STOP", 107 }, { "START", 108 }, { "CONST_VEL", 109 }, { "ONSTART", 110 }, { "FRAME", 111 }, { "CALL_STACK", 111 }, { "POS", 111 },
            { "AXIS", 111 }, { "E6AXIS", 111 }, { "E3AXIS", 111 }, { "E6POS", 111 }, { "E3POS", 111 }
        };

        /// <summary>
        /// ASCII digits only; the end-of-input value (-1) is not a digit.
        /// </summary>
        private static bool IsDigit(int c)
        {
            return c >= '0' && c <= '9';
        }

        /// <summary>
        /// Digits are allowed here but not as a first character, which PredictToken checks
        /// separately; letters are ASCII only.
        /// </summary>
        private static bool IsIdChar(int c)
        {
            return c == '$' || c == '_' || IsDigit(c) || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }

        /// <summary>
        /// Position after a run of digits starting at LA(i).
        /// </summary>
        private static int SkipDigits(IIntStream input, int i)
        {
            // Returns the index of the first non-digit, end of input included: on "123+" starting
            // at 1 it returns 4, and with no digit it returns i unchanged.
            while (IsDigit(input.LA(i)))
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// True when an Exponent ('E' ( '+' | '-' )? LiteralNumber) starts at LA(i).
        /// </summary>
        private static bool IsExponent(IIntStream input, int i)
        {
            // Only an upper-case 'E' counts, so "1e5" is not read as an exponent.
            if (input.LA(i) != 'E')
            {
                return false;
            }
            // The sign is optional: for "E+5" the digit is looked for at i + 2, for "E5" at i + 1;
            // "E+" with no digit after it gives false.
            int next = input.LA(i + 1) == '+' || input.LA(i + 1) == '-' ? i + 2 : i + 1;
            return IsDigit(input.LA(next));
        }

        /// <summary>
        /// True when the text at LA(i) equals the given one; case is significant unless ignoreCase.
        /// </summary>
        private static bool LooksAt(IIntStream input, int i, string text, bool ignoreCase)
        {
            // Upper-cases only the input characters, so with ignoreCase the text must already be
            // upper case; a negative LA value, such as end of input, fails the match.
            for (int k = 0; k < text.Length; k++)
            {
                int c = input.LA(i + k);
                if (c < 0 || (ignoreCase ? char.ToUpperInvariant((char)c) != text[k] : c != text[k]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Decision 24: which token starts at LA(1). Longest match wins; on equal length the
        /// alternative listed first (keywords before Id).
        /// </summary>
        private static int PredictToken(IIntStream input)
        {
            int c = input.LA(1);
            // A letter, '$' or '_' starts a word; a digit cannot.
            if (c == '$' || c == '_' || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
            {
                var word = new System.Text.StringBuilder();
                // Collects the whole word before the lookup, which gives the longest match:
                // "ENDIFX" is not a keyword and becomes an Id, while "endif" matches ENDIF because
                // the table ignores case.
                for (int i = 1; IsIdChar(input.LA(i)); i++)
                {
                    word.Append((char)input.LA(i));
                }
                int keyword;
                return Keywords.TryGetValue(word.ToString(), out keyword) ? keyword : 135;
            }
            if (IsDigit(c))
            {
                // i is the index of the first character after the leading digits.
                int i = SkipDigits(input, 1);
                if (input.LA(i) == '.')
                {
                    int afterFraction = SkipDigits(input, i + 1);
                    // Two dots with digits after each give 134: on "1.2.3" i is 2, afterFraction
                    // is 4, LA(4) is '.' and LA(5) is a digit.
                    if (afterFraction > i + 1 && input.LA(afterFraction) == '.' && IsDigit(input.LA(afterFraction + 1)))
                    {
                        return 134;
                    }
                    // A single fraction gives 133: "12.5" and also "12." with no digits after the
                    // dot.
                    return 133;
                }
                // "12E+3" gives 133 through the exponent; plain "12" gives 130.
                return IsExponent(input, i) ? 133 : 130;
            }
            switch (c)
            {
                case '\\': return 1;
                case '(': return 112;
                case ')': return 113;
                case '{': return 114;
                case '}': return 115;
                case '[': return 116;
                case ']': return 117;
                // "==" shares 125 with '<' and '>'; a lone '=' is 118.
                case '=': return input.LA(2) == '=' ? 125 : 118;
                case '+':
                case '-':
                    // A sign directly before a quote and H or B gives the same alternatives, 127
                    // and 128, as the quote alone.
                    if (input.LA(2) == '\'' && (input.LA(3) == 'H' || input.LA(3) == 'h'))
                    {
                        return 127;
                    }
                    if (input.LA(2) == '\'' && (input.LA(3) == 'B' || input.LA(3) == 'b'))
                    {
                        return 128;
                    }
                    return c == '+' ? 119 : 120;
                case ':': return 121;
                case '*': return 122;
                case '/': return 123;
                case ',': return 124;
                case '<':
                case '>': return 125;
                case '#': return 126;
                // A quote followed by H/h gives 127, by B/b 128, by '"' and another quote 131; any
                // other quote breaks out to the exception.
                case '\'':
                    if (input.LA(2) == 'H' || input.LA(2) == 'h')
                    {
                        return 127;
                    }
                    if (input.LA(2) == 'B' || input.LA(2) == 'b')
                    {
                        return 128;
                    }
                    if (input.LA(2) == '"' && input.LA(3) == '\'')
                    {
                        return 131;
                    }
                    break;
                // ".5" gives 133 like other reals; a '.' not followed by a digit is 129.
                case '.': return IsDigit(input.LA(2)) ? 133 : 129;
                case '"': return 132;
                case ' ':
                case '\t': return 136;
                case '\n':
                case '\r': return 137;
                // Skips the comment text to the line end: a comment ending at end of input is 143,
                // one followed by a line break is 137, the same alternative as a bare line break,
                // because DFA20 lets a comment come before it.
                case ';':
                    {
                        int i = 2;
                        while (input.LA(i) != '\n' && input.LA(i) != '\r' && input.LA(i) != CharStreamConstants.EndOfFile)
                        {
                            i++;
                        }
                        return input.LA(i) == CharStreamConstants.EndOfFile ? 143 : 137;
                    }
                case '&':
                    // PARAM, REL, ACCESS and COMMENT must be upper case; USER ignores case, so
                    // "&user" gives 142 while "&param" breaks out to the exception.
                    if (LooksAt(input, 2, "PARAM", false))
                    {
                        return 138;
                    }
                    if (LooksAt(input, 2, "REL", false))
                    {
                        return 139;
                    }
                    if (LooksAt(input, 2, "ACCESS", false))
                    {
                        return 140;
                    }
                    if (LooksAt(input, 2, "COMMENT", false))
                    {
                        return 141;
                    }
                    if (LooksAt(input, 2, "USER", true))
                    {
                        return 142;
                    }
                    break;
            }
            // Reached by characters no case handles and by the breaks under the quote and '&'
            // cases.
            throw new NoViableAltException("1:1: Tokens", 24, 0, input);
        }

        private partial class DFA24
        {
            /// <summary>
            /// Prediction for decision 24 is done entirely by PredictToken; no transition table is
            /// consulted.
            /// </summary>
            public override int Predict(IIntStream input)
            {
                return PredictToken(input);
            }
        }

        /// <summary>
        /// Decision 20 (Newline): ( Comment )? followed by '\n' (1), '\r' (2) or '\r' '\n' (3).
        /// </summary>
        private partial class DFA20
        {
            public override int Predict(IIntStream input)
            {
                // Without a leading ';' only LA(1) is tested; with one, i moves to the first line
                // break or end of input.
                int i = 1;
                if (input.LA(1) == ';')
                {
                    while (input.LA(i) != '\n' && input.LA(i) != '\r' && input.LA(i) != CharStreamConstants.EndOfFile)
                    {
                        i++;
                    }
                }
                if (input.LA(i) == '\n')
                {
                    return 1;
                }
                if (input.LA(i) == '\r')
                {
                    // "\r\n" gives 3 and a lone '\r' gives 2; at end of input neither test passes
                    // and the method throws.
                    return input.LA(i + 1) == '\n' ? 3 : 2;
                }
                throw new NoViableAltException(Description, 20, 0, input);
            }
        }

        /// <summary>
        /// Decision 12 (LiteralReal): NumLitDot ... (1), Period LiteralNumber ... (2), LiteralNumber Exponent (3).
        /// </summary>
        private partial class DFA12
        {
            public override int Predict(IIntStream input)
            {
                // ".5" gives 2 without checking the digits; the rule match does that.
                if (input.LA(1) == '.')
                {
                    return 2;
                }
                // "12.5" gives 1; anything else after the digits gives 3, such as "12E3", without
                // checking the exponent here.
                return input.LA(SkipDigits(input, 1)) == '.' ? 1 : 3;
            }
        }
    }
}
