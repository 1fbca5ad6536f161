/*
 * Predicts which lexer alternative starts at the current input position for three decisions of the
 * generated lexer. It only looks ahead with LA and never consumes input. The helpers scan digits,
 * identifier words, exponents and fixed texts from a 1-based lookahead offset, and return the
 * offset just past what they matched. PredictToken first sorts by the first character, then
 * refines the choice with the one- and two-word keyword tables or with more lookahead. The nested
 * DFA classes override Predict to call these routines, and input that fits no alternative raises
 * NoViableAltException.
 */
namespace BelneVel.Krl2.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Antlr.Runtime;

    /// <summary>
    /// Hand-written predictions for the lexer decisions whose DFA tables are empty. Each one looks
    /// ahead without consuming and returns the alternative number the generated code switches on.
    /// </summary>
    public partial class KrlLexer
    {
        /// <summary>
        /// The alternative returned for a word found in neither keyword table.
        /// </summary>
        private const int IdAlternative = 141;

        /// <summary>
        /// Keywords of decision 29 (mTokens), by upper-case text; the value is the alternative.
        /// A word not listed here is an Id.
        /// </summary>
        private static readonly Dictionary<string, int> Keywords = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "TRUE", 2 }, { "FALSE", 2 }, { "INT", 3 }, { "BOOL", 4 }, { "REAL", 5 }, { "DEFAULT", 6 }, { "DEFDAT", 7 }, { "PUBLIC", 8 },
            { "ENDDAT", 9 }, { "DECL", 10 }, { "ENUM", 11 }, { "CHAR", 12 }, { "ANOUT", 13 }, { "ANIN", 14 }, { "STRUC", 15 }, { "FLT", 16 },
            { "SIGNAL", 17 }, { "TO", 18 }, { "EXT", 19 }, { "EXTFCT", 20 }, { "EXTP", 21 }, { "EXTFCTP", 22 }, { "DEF", 23 }, { "END", 24 },
            { "DEFFCT", 25 }, { "ENDFCT", 26 }, { "GLOBAL", 27 }, { "CONST", 28 }, { "EXEC", 29 }, { "IF", 30 }, { "THEN", 31 }, { "ELSE", 32 },
            { "ENDIF", 33 }, { "NOT", 34 }, { "AND", 35 }, { "OR", 36 }, { "EXOR", 37 }, { "B_NOT", 38 }, { "B_AND", 39 }, { "B_OR", 40 },
            { "B_EXOR", 41 }, { "WHILE", 42 }, { "ENDWHILE", 43 }, { "WAIT", 44 }, { "SWITCH", 45 }, { "CASE", 46 }, { "ENDSWITCH", 47 },
            { "REPEAT", 48 }, { "UNTIL", 49 }, { "HALT", 50 }, { "FOR", 51 }, { "ENDFOR", 52 }, { "PTP", 53 }, { "ASYPTP", 54 }, { "ASYSTOP", 55 },
            { "ASYCONT", 56 }, { "ASYCANCEL", 57 }, { "C_PTP", 58 }, { "C_APX", 59 }, { "TRIGGER", 60 }, { "WHEN", 61 }, { "CONTINUE", 62 },
            { "CONFIRM", 63 }, { "ON_ERROR_PROCEED", 64 }, { "DELAY", 65 }, { "PRIO", 66 }, { "DO", 67 }, { "EXIT", 68 }, { "INTERRUPT", 69 },
            { "BRAKE", 70 }, { "RETURN", 71 }, { "LIN", 72 }, { "CIRC", 73 }, { "LIN_REL", 74 }, { "PTP_REL", 75 }, { "CIRC_REL", 76 },
            { "SPLINE", 77 }, { "MOVE_EMI", 78 }, { "PTP_SPLINE", 79 }, { "ENDSPLINE", 80 }, { "SLIN", 81 }, { "SPL", 82 }, { "SCIRC", 83 },
            { "SPTP", 84 }, { "SPL_REL", 85 }, { "SPTP_REL", 86 }, { "SLIN_REL", 87 }, { "SCIRC_REL", 88 }, { "C_DIS", 89 }, { "C_SPL", 90 },
            { "C_VEL", 91 }, { "C_ORI", 92 }, { "LOOP", 93 }, { "ENDLOOP", 94 }, { "GOTO", 95 }, { "RESUME", 96 }, { "DIGIN", 97 },
            { "IMPORT", 98 }, { "CHANNEL", 99 }, { "COPEN", 100 }, { "CREAD", 101 }, { "CWRITE", 102 }, { "CCLOSE", 103 }, { "PULSE", 104 },
            { "SWRITE", 105 }, { "SREAD", 106 }, { "CAST_FROM", 107 }, { "CAST_TO", 108 }, { "STOP", 109 }, { "START", 110 }, { "ONSTART", 116 },
            { "CALL_STACK", 117 }, { "FRAME", 117 }, { "POS", 117 }, { "AXIS", 117 }, { "E6AXIS", 117 }, { "E3AXIS", 117 }, { "E6POS", 117 },
            { "E3POS", 117 }
        };

        /// <summary>
        /// Two-word keywords (first word, blanks, second word), by upper-case text.
        /// </summary>
        private static readonly Dictionary<string, int> TwoWordKeywords = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "CONST_VEL START", 111 }, { "CONST_VEL END", 112 },
            { "TIME_BLOCK START", 113 }, { "TIME_BLOCK PART", 114 }, { "TIME_BLOCK END", 115 }
        };

        private static bool IsDigit(int c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool IsIdChar(int c)
        {
            // '$', '_' and digits count as word characters, so they may appear anywhere inside a
            // word. PredictToken separately refuses a digit as the first character.
            return c == '$' || c == '_' || IsDigit(c) || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }

        private static bool IsBlank(int c)
        {
            return c == ' ' || c == '\t';
        }

        /// <summary>
        /// Position after a run of digits starting at LA(i).
        /// </summary>
        private static int SkipDigits(IIntStream input, int i)
        {
            // LA is relative to the current position, so LA(1) is the next character and nothing
            // is consumed. The returned offset equals i when no digit is there.
            while (IsDigit(input.LA(i)))
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// The word of Id characters starting at LA(i); end is the position after it.
        /// </summary>
        private static string ReadWord(IIntStream input, int i, out int end)
        {
            var word = new StringBuilder();
            // Stops at the first non-word character, including end of input, whose negative value
            // is no word character. end then points just past the word, and an empty word gives
            // end equal to i.
            for (end = i; IsIdChar(input.LA(end)); end++)
            {
                word.Append((char)input.LA(end));
            }
            return word.ToString();
        }

        /// <summary>
        /// True when an Exponent ('E' ( '+' | '-' )? LiteralNumber) starts at LA(i).
        /// </summary>
        private static bool IsExponent(IIntStream input, int i)
        {
            // Only an upper-case E is recognised here.
            if (input.LA(i) != 'E')
            {
                return false;
            }
            // Skips one optional sign. For 'E-5' at offset i the digit is checked at i+2; for 'E5'
            // it is checked at i+1.
            int next = input.LA(i + 1) == '+' || input.LA(i + 1) == '-' ? i + 2 : i + 1;
            return IsDigit(input.LA(next));
        }

        /// <summary>
        /// True when the text at LA(i) equals the given upper-case one, case ignored.
        /// </summary>
        private static bool LooksAt(IIntStream input, int i, string text)
        {
            for (int k = 0; k < text.Length; k++)
            {
                int c = input.LA(i + k);
                // A negative value, as at end of input, fails the match. Only the input is folded
                // to upper case, so text must be passed in upper case.
                if (c < 0 || char.ToUpperInvariant((char)c) != text[k])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Decision 29 (mTokens): which token starts at LA(1). Longest match wins; on equal length
        /// the alternative listed first (keywords before Id).
        /// </summary>
        private static int PredictToken(IIntStream input)
        {
            int c = input.LA(1);
            // A word may start with a letter, '$' or '_', but never with a digit.
            if (c == '$' || c == '_' || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
            {
                int end;
                string word = ReadWord(input, 1, out end);
                // A two-word keyword is tried only when a blank or tab follows the first word
                // directly. For 'CONST_VEL   START' the blanks are skipped and 'CONST_VEL START'
                // is looked up, which matches whatever the case and however many blanks there are.
                if (IsBlank(input.LA(end)))
                {
                    int next = end;
                    while (IsBlank(input.LA(next)))
                    {
                        next++;
                    }
                    int ignored;
                    int twoWords;
                    // When the pair is not listed, the first word is judged on its own. For
                    // example, 'TIME_BLOCK X' makes TIME_BLOCK an Id, because TIME_BLOCK alone is
                    // in neither table.
                    if (TwoWordKeywords.TryGetValue(word + " " + ReadWord(input, next, out ignored), out twoWords))
                    {
                        return twoWords;
                    }
                }
                int keyword;
                // The Keywords lookup ignores case, and several words share one alternative, e.g.
                // TRUE and FALSE. Any word not in the table is an Id.
                return Keywords.TryGetValue(word, out keyword) ? keyword : IdAlternative;
            }
            if (IsDigit(c))
            {
                // i is now the offset just past the leading digits.
                int i = SkipDigits(input, 1);
                if (input.LA(i) == '.')
                {
                    int afterFraction = SkipDigits(input, i + 1);
                    // For '1.2.3' the digits end at 2, the fraction runs to 4, and '.' then '3'
                    // follow, giving 140. '12.5' has no second period and gives 139. A bare '5.'
                    // has no fraction digits and also gives 139.
                    if (afterFraction > i + 1 && input.LA(afterFraction) == '.' && IsDigit(input.LA(afterFraction + 1)))
                    {
                        return 140;
                    }
                    return 139;
                }
                // Digits with no period: an exponent, as in '12E3', gives 139; otherwise the
                // result is 136.
                return IsExponent(input, i) ? 139 : 136;
            }
            switch (c)
            {
                case '\\': return 1;
                case '(': return 118;
                case ')': return 119;
                case '{': return 120;
                case '}': return 121;
                case '[': return 122;
                case ']': return 123;
                // '==' is predicted as the same alternative as '<' and '>'.
                case '=': return input.LA(2) == '=' ? 131 : 124;
                case '+':
                case '-':
                    // A sign followed by a quote and H or B, in either case, selects the same
                    // alternative as the bare quote form. Otherwise the sign stands alone.
                    if (input.LA(2) == '\'' && (input.LA(3) == 'H' || input.LA(3) == 'h'))
                    {
                        return 133;
                    }
                    if (input.LA(2) == '\'' && (input.LA(3) == 'B' || input.LA(3) == 'b'))
                    {
                        return 134;
                    }
                    return c == '+' ? 125 : 126;
                case ':': return 127;
                case '*': return 128;
                case '/': return 129;
                case ',': return 130;
                case '<':
                case '>': return 131;
                case '#': return 132;
                case '!': return 150;
                case '\'':
                    if (input.LA(2) == 'H' || input.LA(2) == 'h')
                    {
                        return 133;
                    }
                    if (input.LA(2) == 'B' || input.LA(2) == 'b')
                    {
                        return 134;
                    }
                    // Quote, double quote, quote gives 137. Any other quote falls through to the
                    // exception below.
                    if (input.LA(2) == '"' && input.LA(3) == '\'')
                    {
                        return 137;
                    }
                    break;
                // A period before a digit, as in '.5', gives the same alternative as a number with
                // a fraction.
                case '.': return IsDigit(input.LA(2)) ? 139 : 135;
                case '"': return 138;
                case ' ':
                case '\t': return 142;
                case '\n':
                case '\r': return 143;
                case ';':
                    {
                        // Scans the comment to the end of its line. If a line break follows, the
                        // result is the same alternative as a bare line break; a comment that runs
                        // into end of input gives 149.
                        int i = 2;
                        while (input.LA(i) != '\n' && input.LA(i) != '\r' && input.LA(i) != CharStreamConstants.EndOfFile)
                        {
                            i++;
                        }
                        return input.LA(i) == CharStreamConstants.EndOfFile ? 149 : 143;
                    }
                case '&':
                    // The words are checked in this order and case is ignored, so '&param' gives
                    // 144. Only the prefix is compared, so text after the word is not examined.
                    if (LooksAt(input, 2, "PARAM"))
                    {
                        return 144;
                    }
                    if (LooksAt(input, 2, "REL"))
                    {
                        return 145;
                    }
                    if (LooksAt(input, 2, "ACCESS"))
                    {
                        return 146;
                    }
                    if (LooksAt(input, 2, "COMMENT"))
                    {
                        return 147;
                    }
                    if (LooksAt(input, 2, "USER"))
                    {
                        return 148;
                    }
                    break;
            }
            // Reached for a character that no case handles, and for a quote or '&' that matched
            // none of its forms.
            throw new NoViableAltException("1:1: Tokens", 29, 0, input);
        }

        private partial class DFA29
        {
            public override int Predict(IIntStream input)
            {
                // Replaces the table-driven prediction with PredictToken.
                return PredictToken(input);
            }
        }

        /// <summary>
        /// Decision 25 (Newline): ( Comment )? followed by '\n' (1), '\r' (2) or '\r' '\n' (3).
        /// </summary>
        private partial class DFA25
        {
            public override int Predict(IIntStream input)
            {
                int i = 1;
                // With a leading comment, i moves to the first line break or to end of input.
                // Without one it stays at 1.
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
                    // '\r' followed by '\n' is one break (3); a lone '\r' is 2.
                    return input.LA(i + 1) == '\n' ? 3 : 2;
                }
                // Also thrown when a comment runs into end of input with no line break after it.
                throw new NoViableAltException(Description, 25, 0, input);
            }
        }

        /// <summary>
        /// Decision 17 (LiteralReal): NumLitDot ... (1), Period LiteralNumber ... (2), LiteralNumber Exponent (3).
        /// </summary>
        private partial class DFA17
        {
            public override int Predict(IIntStream input)
            {
                if (input.LA(1) == '.')
                {
                    return 2;
                }
                // '12.5' has a period after its digits and gives 1. '12E3' has no period and gives
                // 3.
                return input.LA(SkipDigits(input, 1)) == '.' ? 1 : 3;
            }
        }
    }
}
