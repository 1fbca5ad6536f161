/*
 * Extension helpers over the KRL object model: walking the statements inside a fold, listing
 * functions visible from a module, filtering model errors down to one module's files, turning
 * statements back into text, and reading inline-form parameters kept in comment lines after a
 * fold. The inline-form path runs from TryFindInlineFormProvider or ContainsInlineFormParameters
 * into GetParamsString, which finds the fold after the candidate while stepping over a hidden fold
 * and blank lines, checks it against ParametersFold and then takes the first "Params" comment
 * below it; GetParameters splits that text into key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;

namespace LanviTix.ProgrammingCore
{
    public static class KrlModelExtensions
    {
        /// <summary>
        /// Matches the word parameters followed by whitespace and the hidden-fold marker ;%{h},
        /// ignoring case.
        /// </summary>
        private static readonly Regex ParametersFold = new Regex(@"parameters(\s+)(;\%\{h\})", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Returns all statements previous to the folds EndFold
        /// </summary>

        public static IEnumerable<IKrlStatement> GetInnerStatements(this IKrlFold fold)
        {
            // The fold itself is not yielded; the walk stops before EndFold, or at the end of the
            // statement chain if EndFold is never reached.
            var current = fold.Next;

            while (current != null && !Equals(current, fold.EndFold))
            {
                yield return current;

                current = current.Next;
            }
        }


        public static IEnumerable<IKrlFunction> GetVisibleFunctions(this IKrlModule module)
        {
            // Every function of the module's own source file comes first, whatever its scope;
            // other modules contribute only module or global functions, and only when they have a
            // source file.
            var currentFunctionModule = module;

            // add all module and global function in current module itself
            foreach (var function in currentFunctionModule.SourceFile.GetFunctions())
            {
                yield return function;
            }

            // add all module and global function in other modules
            foreach (var function in currentFunctionModule.GetOtherModules()
                                                          .Where(m => m.HasSourceFile())
                                                          .SelectMany(m => m.SourceFile.GetFunctions()))
            {
                if (!function.IsModuleFunction && !function.Global) continue;

                // Reference comparison drops functions whose Module is this same module, as the
                // first loop has already yielded them.
                if (!ReferenceEquals(function.Module, currentFunctionModule))
                    yield return function;
            }
        }


        public static IEnumerable<Message> GetErrors(this IKrlModule module)
        {
            // Only an ErrorStrategy exposes the error list; any other strategy or a missing model
            // yields no messages.
            var errorStrategy = module.Model?.ErrorStrategy as ErrorStrategy;
            if (errorStrategy == null)
                yield break;

            // Empty paths stay null so they can never match a message's file.
            string sourceFile = null;
            if (!string.IsNullOrEmpty(module.SourcePath))
                sourceFile = module.SourcePath;

            string datFile = null;
            if (!string.IsNullOrEmpty(module.DatPath))
                datFile = module.DatPath;

            foreach (var message in errorStrategy.Errors)
            {
                // File names are compared ignoring case, and the else branch keeps a message from
                // being yielded twice when both paths equal its file.
                if (sourceFile != null && sourceFile.Equals(message.File, StringComparison.InvariantCultureIgnoreCase))
                    yield return message;
                else if (datFile != null && datFile.Equals(message.File, StringComparison.InvariantCultureIgnoreCase))
                    yield return message;
            }
        }



        /// <summary>
        /// Generates a string from the statements
        /// </summary>
        public static string GetKrl(this IEnumerable<IKrlStatement> statements)
        {
            var sb = new StringBuilder();
            foreach (var statement in statements)
            {
                // A line break goes only between statements; for statements A and B the result is
                // "A", a newline, then "B", and no statements give an empty string.
                if (sb.Length != 0)
                    sb.AppendLine();

                sb.Append(statement.ToKrl());
            }
            return sb.ToString();
        }



        public static bool TryFindInlineFormProvider(this IKrlFold ilfCandidate, out string provider, out string command, out string variant)
        {
            provider = null;
            command = null;
            variant = null;

            // A null here means no parameters fold with a Params comment was found, and all three
            // outputs stay null.
            var paramsString = GetParamsString(ilfCandidate);
            if (paramsString == null) return false;

            var parameters = GetParameters(paramsString);

            // Only IlfProvider decides success; for "IlfProvider=P;IlfCommand=C" the result is
            // true with provider "P", command "C" and variant null.
            if (parameters.TryGetValue("IlfProvider", out provider))
            {
                parameters.TryGetValue("IlfCommand", out command);
                parameters.TryGetValue("IlfVariant", out variant);
                return true;
            }

            return false;
        }

        public static bool ContainsInlineFormParameters(this IKrlFold fold)
        {
            var paramsString = GetParamsString(fold);
            if (paramsString == null)
                return false;

            // This is a plain, case-sensitive substring test, so it does not parse the text into
            // pairs the way TryFindInlineFormProvider does.
            return paramsString.Contains("IlfProvider");
        }

        public static bool IsHiddenFold(this IKrlFold paramsCandidate)
        {
            // Only a fold whose whole value is ;%{h}, ignoring case, counts as hidden.
            return string.Equals(paramsCandidate.Value, ";%{h}", StringComparison.InvariantCultureIgnoreCase);
        }

        internal static string GetParamsString(IKrlFold fold)
        {
            // Starts at the fold after the candidate, or at the candidate itself when no fold
            // follows it.
            var next = GetNextFold(fold) ?? fold;

            if (next == null)
                return null;

            // At most one hidden fold is stepped over, so the parameters fold may sit one hidden
            // fold further down.
            if (IsHiddenFold(next))
                next = GetNextFold(next);

            if (next == null)
                return null;

            // Only a fold whose value matches ParametersFold yields a parameter string.
            return ParametersFold.IsMatch(next.Value) ? GetParamsFromParametersFold(next) : null;
        }

        private static IDictionary<string, string> GetParameters(string parametersOnly)
        {
            var result = new Dictionary<string, string>();

            // Pieces are split on ';' with empty ones dropped, then on '='; "A=1; B = 2;" gives A
            // mapped to "1" and B to "2".
            var parameterLines = parametersOnly.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var parameterLine in parameterLines)
            {
                var parameterValues = parameterLine.Split('=');
                // Each piece needs an '=' and each key must appear only once, because Add throws
                // on a repeated key; text after a second '=' is dropped, so "A=1=2" gives "1".
                result.Add(parameterValues[0].Trim(), parameterValues[1].Trim());
            }

            return result;
        }

        private static IKrlFold GetNextFold(IKrlFold fold)
        {
            // The fold is hidden, so our candidate „ParametersFold“must be directly after the current one
            var nextFold = fold.Next as IKrlFold;
            // A fold directly after the current one is taken as it stands.
            if (nextFold != null)
            {
                return nextFold;
            }

            // The fold is not hidden, so we need to check for empty lines between folds. Those empty lines could be caused by the designer.
            for (var candidate = fold.Next as IKrlEmptyLine; candidate != null; candidate = candidate.Next as IKrlEmptyLine)
            {
                // Blank lines are passed one by one; the first fold after them is returned, and
                // any other kind of statement ends the search with null.
                nextFold = candidate.Next as IKrlFold;
                if (nextFold != null)
                {
                    return nextFold;
                }
            }

            return null;
        }

        private static string GetParamsFromParametersFold(IKrlFold fold)
        {
            // Only the unbroken run of blank lines right after the parameters fold is searched,
            // and the first comment starting with "Params", ignoring case, is used.
            for (var candidate = fold.Next as IKrlEmptyLine; candidate != null; candidate = candidate.Next as IKrlEmptyLine)
            {
                if (!string.IsNullOrEmpty(candidate.Comment) && candidate.Comment.StartsWith("Params", StringComparison.OrdinalIgnoreCase))
                {
                    // Removing seven characters drops "Params" and the one character after it, so
                    // "Params IlfProvider=X" leaves "IlfProvider=X".
                    return candidate.Comment.Remove(0, 7);
                }
            }

            return null;
        }
    }
}
