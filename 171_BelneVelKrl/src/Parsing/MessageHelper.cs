/*
 * Turns ANTLR RecognitionException subclasses into error entries on a MessageHandler, picking a
 * localized text resource by exception type and adding the file name, line and one-based column.
 * Missing-token, mismatched-token and no-viable-alternative errors are added as full Message
 * objects that also carry the offending token text; the other types go through AddError with text
 * and position only. With a null handler nothing is reported and nothing is thrown; with a
 * handler, an unlisted exception type raises InvalidOperationException.
 */
using System;
using System.Linq;
using Antlr.Runtime;
using BelneVel.Krl.Messenger;
using System.Resources;
using System.Globalization;
using BelneVel.Krl.Properties;

namespace BelneVel.Krl.Parsing
{
    public static class MessageHelper
    {
        #region  DisplayRecognitionError

        /// <summary>
        /// Exit if some error occurred in parsing.
        /// </summary>
        public static void DisplayRecognitionError(MessageHandler messageHandler, string fileName, RecognitionException e)
        {
            // A null handler skips every branch, including the throw for unknown exception types.
            if (messageHandler != null)
            {
                // Order matters: in ANTLR 3, MissingTokenException and UnwantedTokenException
                // derive from MismatchedTokenException, so they must be tested before it or they
                // would get the generic mismatch text.
                if (e is MissingTokenException)
                {
                    // ANTLR's CharPositionInLine is zero-based, so adding 1 gives a one-based
                    // column: position 0 becomes column 1.
                    messageHandler.AddMessage(new Message()
                    {
                        Text = string.Format(Resources.TxtMissingToken, GetToken(e)),
                        File = fileName,
                        Line = (uint)e.Line,
                        Column = (uint)(e.CharPositionInLine + 1),
                        Token = GetToken(e),
                        Severity = SeverityStates.Error
                    });
                }
                else if (e is UnwantedTokenException)
                {
                    messageHandler.AddError(string.Format(Resources.TxtUnwantedToken, GetToken(e)), fileName, e.Line, e.CharPositionInLine + 1);
                }
                else if (e is MismatchedTokenException)
                {
                    // Token text is computed once and used both in the message text and in the
                    // Token field.
                    var token = GetToken(e);
                    messageHandler.AddMessage(new Message()
                    {
                        Text = string.Format(Resources.TxtMismatchedToken, token),
                        File = fileName,
                        Line = (uint)e.Line,
                        Column = (uint)(e.CharPositionInLine + 1),
                        Token = token,
                        Severity = SeverityStates.Error
                    });
                }
                else if (e is EarlyExitException)
                {
                    messageHandler.AddError(Resources.TxtEarlyExit, fileName, e.Line, e.CharPositionInLine + 1);
                }
                else if (e is NoViableAltException)
                {
                    // The text names the expected-versus-unexpected token type, while the Token
                    // field holds the actual token text.
                    messageHandler.AddMessage(new Message()
                    {
                        Text = string.Format(Resources.TxtNoViableAlt, GetUnexpectedToken(e)),
                        File = fileName,
                        Line = (uint)e.Line,
                        Column = (uint)(e.CharPositionInLine + 1),
                        Token = GetToken(e),
                        Severity = SeverityStates.Error
                    });
                }
                else if (e is MismatchedTreeNodeException)
                {
                    messageHandler.AddError(Resources.TxtMismatchedTreeNode, fileName, e.Line, e.CharPositionInLine + 1);
                }
                else if (e is MismatchedNotSetException)
                {
                    // MismatchedNotSetException derives from MismatchedSetException in ANTLR 3, so
                    // this test has to come before the set check.
                    messageHandler.AddError(Resources.TxtMismatchedNotSet, fileName, e.Line, e.CharPositionInLine + 1);
                }
                else if (e is MismatchedSetException)
                {
                    messageHandler.AddError(Resources.TxtMismatchedSet, fileName, e.Line, e.CharPositionInLine + 1);
                }
                else if (e is FailedPredicateException)
                {
                    messageHandler.AddError(Resources.TxtFailedPredicate, fileName, e.Line, e.CharPositionInLine + 1);
                }
                else
                    throw new InvalidOperationException("exception not implemented", e);
            }
        }

        /// <summary>
        /// Gets the token from exception.
        /// </summary>
        /// <param name="e">RecognitionException.</param>
        /// <returns>String.</returns>
        private static string GetToken(RecognitionException e)
        {
            // Fallback when there is neither token text nor a character. Lexer errors carry a
            // character instead of a token, and any value above -1 becomes a one-character string.
            var token = "<NoToken>";

            if (e.Token != null && e.Token.Text != null)
            {
                token = e.Token.Text;
                // Only the platform newline sequence is replaced, e.g. "\r\n" on Windows, so the
                // message stays on one line; a lone "\n" is left as it is.
                token = token.Replace(Environment.NewLine, "<NEWLINE>");
            }
            else if (e.Character > -1)
                token = ((char)e.Character).ToString(CultureInfo.InvariantCulture);

            return token;
        }
 
        private static string GetUnexpectedToken(RecognitionException e)
        {
            // The lexer turns the numeric unexpected type into its readable token name.
            return KrlLexer.GetStringFromType(e.UnexpectedType);
        }

        #endregion
    }
}
