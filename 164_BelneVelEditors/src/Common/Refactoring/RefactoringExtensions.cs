/*
 * Builds text edits that add an argument to a KRL call or a parameter to a KRL function
 * declaration, as ReplaceChange objects rather than by changing the parse tree. Each method finds
 * its insertion point from the positions the syntax nodes carry. That point is the start of an
 * empty argument list, or the end of the last existing argument or parameter. A zero length makes
 * the replacement a pure insertion. The indexed overload pads with commas to reach the requested
 * position and hands off to the plain overload when the index equals the current count.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    public static class RefactoringExtensions
    {
        #region Methods

        [NotNull]
        public static ChangeBase AddCallArgument([NotNull]this IKrlCall call, [CanBeNull]string argument)
        {
            if (call == null)
            {
                throw new ArgumentNullException("call");
            }

            if (call.Arguments.Count == 0)
            {
                // An empty argument list gets the bare text at its start column, with no
                // separator.
                return new ReplaceChange(call.GetPath(), call.Arguments.Line, call.Arguments.StartColumn, 0, argument);
            }

            var lastArgument = call.Arguments.Last();
            // The edit is anchored on the last argument's own path and end column, so the new text
            // lands right after it with a ", " separator.
            return new ReplaceChange(lastArgument.GetPath(), lastArgument.Line, lastArgument.EndColumn, 0, ", " + argument);
        }

        [NotNull]
        public static ChangeBase AddCallArgument([NotNull]this IKrlCall call, [NotNull]string argument, int argumentIndex)
        {
            if (call == null)
            {
                throw new ArgumentNullException("call");
            }

            // Appending at the next free position needs no padding, so the simple overload handles
            // it.
            if (call.Arguments.Count == argumentIndex)
            {
                return call.AddCallArgument(argument);
            }

            // Each skipped position becomes an empty argument. For example, one existing argument
            // "a" and index 3 give a count of 2 and a fill of ",,", producing "a,,, x". With no
            // arguments and index 2, the result is ",, x". An index below the current count makes
            // the width negative, and PadRight throws ArgumentOutOfRangeException.
            var count = argumentIndex - call.Arguments.Count;
            var fill = string.Empty.PadRight(count, ',');

            if (call.Arguments.Count == 0)
            {
                return new ReplaceChange(call.GetPath(), call.Arguments.Line, call.Arguments.StartColumn, 0, fill + " " + argument);
            }

            var lastArgument = call.Arguments.Last();
            return new ReplaceChange(lastArgument.GetPath(), lastArgument.Line, lastArgument.EndColumn, 0, fill + ", " + argument);
        }

        [NotNull]
        public static ChangeBase AddCallArgument([NotNull]this IKrlCall call, [CanBeNull]IKrlExpression expression)
        {
            // A null expression passes a null string on to the plain overload.
            return call.AddCallArgument(expression?.ToKrl());
        }

        [NotNull]
        public static ChangeBase InsertParameter([NotNull]this IKrlFunction function, [NotNull]string name)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (function.ParameterDefinitions.Count == 0)
            {
                // With no parameters, everything from the end of the function name up to the
                // trailing comment, or else up to the end of the declaration, is replaced. Any
                // existing "()" is overwritten by the new parenthesised list.
                var length = (function.CommentElement?.Column ?? function.EndColumn) - function.Id.EndColumn;
                var s = "(" + name + ":IN)";
                return new ReplaceChange(function.GetPath(), function.Line, function.Id.EndColumn, length, s);
            }
            else
            {
                var s = ", " + name + ":IN";
                var lastParameter = function.ParameterDefinitions.Last();
                // Later parameters are inserted after the last one, again with zero length.
                return new ReplaceChange(function.GetPath(), lastParameter.Line, lastParameter.EndColumn, 0, s);
            }
        }

        #endregion
    }
}
