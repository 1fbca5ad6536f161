/*
 * Turns ANTLR recognition exceptions into Message objects that hold a resource text, the line, a
 * one-based column and the offending token text. Subclasses are tested before their ANTLR base
 * classes, so the more specific text wins: missing and unwanted tokens before mismatched tokens,
 * and the not-set case before the set case.
 */
using System;
using Antlr.Runtime;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.Parsing;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.ErrorHandling
{
    public static class ErrorMessageResolver
    {
        /// <summary>
        /// Returns null for any exception type not handled below, so callers must be ready for no
        /// message.
        /// </summary>
        public static Message GetRecognitionError(string fileName, RecognitionException e)
        {
            if (e is MissingTokenException)
            {
                return new Message(fileName, string.Format(Resources.TxtMissingToken, GetToken(e)))
                {
                    // ANTLR positions in a line are zero-based; adding one makes them one-based,
                    // so position 4 becomes column 5.
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            if (e is UnwantedTokenException)
            {
                return new Message(fileName, string.Format(Resources.TxtUnwantedToken, GetToken(e)))
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            if (e is MismatchedTokenException)
            {
                var token = GetToken(e);

                return new Message(fileName, string.Format(Resources.TxtMismatchedToken, token))
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = token
                };
            }

            // The early-exit text takes no token argument, but the token is still attached to the
            // message.
            if (e is EarlyExitException)
            {
                return new Message(fileName, Resources.TxtEarlyExit)
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            if (e is NoViableAltException noViableAltException)
            {
                var unexpectedToken = GetUnexpectedToken(noViableAltException);
                // When the unexpected token type's name is "Newline", the zero-based position is
                // kept as it is; a newline at position 10 reports column 10, while any other token
                // there reports 11.
                int column = "Newline".Equals(unexpectedToken)
                    ? noViableAltException.CharPositionInLine
                    : noViableAltException.CharPositionInLine + 1;

                return new Message(fileName, string.Format(Resources.TxtNoViableAlt, unexpectedToken))
                {
                    Line = noViableAltException.Line,
                    Column = column,
                    Token = GetToken(noViableAltException)
                };
            }

            if (e is MismatchedTreeNodeException)
            {
                return new Message(fileName, Resources.TxtMismatchedTreeNode)
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            if (e is MismatchedNotSetException)
            {
                return new Message(fileName, Resources.TxtMismatchedNotSet)
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            if (e is MismatchedSetException)
            {
                return new Message(fileName, Resources.TxtMismatchedSet)
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            if (e is FailedPredicateException)
            {
                return new Message(fileName, Resources.TxtFailedPredicate)
                {
                    Line = e.Line,
                    Column = e.CharPositionInLine + 1,
                    Token = GetToken(e)
                };
            }

            return null;
        }

        /// <summary>
        /// Prefers the token text, then the single raw input character, then a fixed placeholder.
        /// </summary>
        private static string GetToken(RecognitionException e)
        {
            if (e.Token?.Text != null)
            {
                // Platform line breaks in the token text are replaced with a visible marker, so
                // the message stays on one line.
                return e.Token.Text.Replace(Environment.NewLine, "<NEWLINE>");
            }

            // A negative Character means that no input character was recorded, so that branch is
            // skipped.
            if (e.Character > -1)
            {
                return ((char)e.Character).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return "<NoToken>";
        }

        /// <summary>
        /// The unexpected token type is mapped to its name through KrlLexer.GetStringFromType.
        /// </summary>
        private static string GetUnexpectedToken(RecognitionException e) => KrlLexer.GetStringFromType(e.UnexpectedType);
    }
}
