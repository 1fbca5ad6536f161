/*
 * Converts spline assignment lists between KRL assignment objects and comma-separated "name =
 * value" text, and finds the frame data variable named by a $TOOL assignment. Text is first cut by
 * GetAssignments at commas outside brackets, then each piece is split at '=' by
 * SplitAssignmentsString. The $TOOL value, whether parsed from text or taken from an
 * IKrlAssignment, must be a call with exactly one identifier argument, and that identifier's name
 * or declaration is returned. The name is then resolved through IModuleVariables or IKrlDataAccess
 * and its IKrlFDat value turned into a FrameData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Transformation;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.Interfaces;

namespace LanviTix.ProgrammingCore.Statements
{
    public static class SplineAssignments
    {
        /// <summary>
        /// Returns an empty string when Assignments is null or empty; otherwise each assignment's
        /// KRL text joined by ", ", so two assignments A and B give "A, B".
        /// </summary>
        public static string GetAssignmentsString(this IAssignmentHolder assignmentHolder)
        {
            if (assignmentHolder.Assignments != null && assignmentHolder.Assignments.Count > 0)
            {
                return string.Join(", ", assignmentHolder.Assignments.Select(a => a.ToKrl()));
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Pairs with a blank key or value are dropped and the rest become "key = value" joined by
        /// ", "; e.g. ("$VEL.CP","0.2"), ("","x"), ("$ACC.CP","0.5") gives "$VEL.CP = 0.2, $ACC.CP
        /// = 0.5".
        /// </summary>
        public static string BuildAssignmentsString(IEnumerable<KeyValuePair<string, string>> assignments)
        {
            StringBuilder nextAssignmentString = new StringBuilder();
            void AppendAssignment(KeyValuePair<string, string> item)
            {
                if (string.IsNullOrWhiteSpace(item.Key) || string.IsNullOrWhiteSpace(item.Value))
                {
                    return;
                }
                // The separator is added only once something is already written, so dropped pairs
                // never leave a stray comma.
                if (nextAssignmentString.Length > 0)
                {
                    nextAssignmentString.Append(", ");
                }

                nextAssignmentString.Append(item.Key + " = " + item.Value);
            }
            foreach (var assignment in assignments)
            {
                AppendAssignment(assignment);
            }

            return nextAssignmentString.ToString();
        }

        /// <summary>
        /// Lazy iterator; null or whitespace input yields no pairs at all.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> SplitAssignmentsString(string assignmentsString)
        {
            if (string.IsNullOrWhiteSpace(assignmentsString))
            {
                yield break;
            }
            foreach (string nextAssignmentString in GetAssignments(assignmentsString))
            {
                if (string.IsNullOrWhiteSpace(nextAssignmentString))
                {
                    continue;
                }
                // RemoveEmptyEntries drops empty parts and text after a second '=' is ignored, so
                // " a = b = c" yields ("a","b") and "=5" yields key "5" with a null value.
                var splitted = nextAssignmentString.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // Trim(' ') removes only spaces; the key is null when the piece holds only '='
                // characters, and the value is null when there is no second part.
                string variable = splitted.FirstOrDefault()?.Trim(' ');
                string sourceVariable = splitted.Length > 1 ? splitted[1].Trim(' ') : null;
                yield return new KeyValuePair<string, string>(variable, sourceVariable);
            }
        }

        public static string FindFrameDataNameInSplineAssignments(this IEnumerable<IKrlAssignment> assignments)
        {
            // Only the first assignment whose target is $TOOL, compared case-insensitively, is
            // used; null assignments or no match give null.
            var toolAssignment = assignments?.FirstOrDefault(a => "$TOOL".Equals(a.IdReference.Name, StringComparison.InvariantCultureIgnoreCase));
            if (toolAssignment != null)
            {
                return FindFrameDataNameInToolAssignmentExpression(toolAssignment.Expression);
            }

            return null;
        }

        public static string FindFrameDataNameInSplineAssignments(this string assignmentsString)
        {
            // The first $TOOL key wins; a blank or missing value returns null before any parsing
            // is tried.
            var toolAssignmentExpression = SplitAssignmentsString(assignmentsString)
                .Where(a => "$TOOL".Equals(a.Key, StringComparison.InvariantCultureIgnoreCase))
                .Select(a => a.Value).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(toolAssignmentExpression))
            {
                // The value text is parsed into a KRL expression so the same call-and-argument
                // check as the object overload applies.
                return FindFrameDataNameInToolAssignmentExpression(BelneVel.Krl2.Statements.FromString<IKrlExpression>(toolAssignmentExpression));
            }
            return null;
        }

        public static FrameData? GetFrameDataFromSplineAssignments(this IEnumerable<IKrlAssignment> assignments, IModuleVariables variables)
        {
            // Null when no frame data variable is found; otherwise its IKrlFDat value is read and
            // converted.
            IVariable toolVariable = assignments.GetFrameDataVariableFromSplineAssignments(variables);
            return toolVariable?.GetValue<IKrlFDat>().ToFrameData();
        }

        public static FrameData? GetFrameDataFromSplineAssignments(this string assignmentsString, IModuleVariables variables)
        {
            IVariable toolVariable = GetFrameDataVariableFromSplineAssignments(assignmentsString, variables);
            return toolVariable?.GetValue<IKrlFDat>().ToFrameData();
        }

        public static FrameData? GetFrameDataFromSplineAssignments(this IEnumerable<IKrlAssignment> assignments, IKrlDataAccess dataAccess)
        {
            // Resolves the name through a declaration in dataAccess instead of module variables;
            // no name or no declaration gives null.
            string toolName = assignments.FindFrameDataNameInSplineAssignments();
            if (string.IsNullOrEmpty(toolName))
            {
                return null;
            }
            var declaration = dataAccess.GetDeclaration<IVariableDeclaration>(toolName);
            return declaration?.GetDataValue<IKrlFDat>().ToFrameData();
        }

        public static IVariable GetFrameDataVariableFromSplineAssignments(this string assignmentsString, IModuleVariables variables)
        {
            string frameDataName = FindFrameDataNameInSplineAssignments(assignmentsString);
            // GetVariable is only asked for a non-empty name; otherwise the result is null.
            if (!string.IsNullOrEmpty(frameDataName))
            {
                return variables.GetVariable(frameDataName);
            }
            return null;
        }

        public static IVariable GetFrameDataVariableFromSplineAssignments(this IEnumerable<IKrlAssignment> assignments, IModuleVariables variables)
        {
            string toolName = assignments.FindFrameDataNameInSplineAssignments();
            if (!string.IsNullOrEmpty(toolName))
            {
                return variables.GetVariable(toolName);
            }

            return null;
        }

        public static IVariableDeclaration FindFrameDataNameDeclarationInSplineAssignments(this IEnumerable<IKrlAssignment> assignments)
        {
            // Unlike the name lookup, this returns a declaration only for a module-qualified
            // reference of type FDAT; a plain name yields null.
            var toolAssignment = assignments?.FirstOrDefault(a => "$TOOL".Equals(a.IdReference.Name, StringComparison.InvariantCultureIgnoreCase));
            if (toolAssignment != null)
            {
                return FindFrameDataDeclarationInToolAssignmentExpression(toolAssignment.Expression);
            }

            return null;
        }

        /// <param name="toolAssignmentExpression">E.g. get_TOOL()</param>
        private static IKrlIdentifierReference FindSingleCallArgumentInToolAssignmentExpression(IKrlExpression toolAssignmentExpression)
        {
            // Accepts only a call with exactly one argument that is an identifier reference, e.g.
            // get_TOOL(MyData); a non-call, a call with two arguments or a literal argument all
            // give null.
            if (!toolAssignmentExpression.TryGetCall(out var call))
            {
                return null;
            }
            if (call.Arguments.Count != 1)
            {
                return null;
            }

            var callArgument = call.Arguments[0];
            if (!callArgument.TryGetIdentifierReference(out var reference))
            {
                return null;
            }

            return reference;
        }

        private static string FindFrameDataNameInToolAssignmentExpression(IKrlExpression toolAssignmentExpression)
        {
            var identifierReferenceOfVariable = FindSingleCallArgumentInToolAssignmentExpression(toolAssignmentExpression);
            if (identifierReferenceOfVariable == null)
            {
                return null;
            }
            // A reference without a module is returned by name with no type check.
            if (!identifierReferenceOfVariable.HasModule)
            {
                return identifierReferenceOfVariable.Name;
            }
            // A module-qualified reference counts only when its declaration is a variable whose
            // data type name is FDAT, case-insensitively; any other type returns null.
            if (identifierReferenceOfVariable.GetDeclaration() is IVariableDeclaration declarationOfVariable
                && "FDAT".Equals(declarationOfVariable.GetDataType(declarationOfVariable.Identifier).GetName(), StringComparison.InvariantCultureIgnoreCase))
            {
                // In this case it is a variable FDAT of a module file.
                return declarationOfVariable.Identifier.Name;
            }

            return null;
        }

        private static IVariableDeclaration FindFrameDataDeclarationInToolAssignmentExpression(IKrlExpression toolAssignmentExpression)
        {
            var identifierReferenceOfVariable = FindSingleCallArgumentInToolAssignmentExpression(toolAssignmentExpression);
            if (identifierReferenceOfVariable == null)
            {
                return null;
            }
            // Plain references have no declaration to hand back here, so only module-qualified
            // ones go on to the FDAT check.
            if (!identifierReferenceOfVariable.HasModule)
            {
                return null;
            }
            if (identifierReferenceOfVariable.GetDeclaration() is IVariableDeclaration declarationOfVariable
                && "FDAT".Equals(declarationOfVariable.GetDataType(declarationOfVariable.Identifier).GetName(), StringComparison.InvariantCultureIgnoreCase))
            {
                // In this case it is a variable FDAT of a module file.
                return declarationOfVariable;
            }

            return null;
        }

        /// <summary>
        /// Split overridden tool, base and control parameters at commas ("THIS ,","THIS,","THIS , " are excluded) 
        /// and do not split if comma is in parameter (in functional brackets)
        /// </summary>
        /// <param name="assignmentString">e.g. "$TOOL = C_MyToolData2 , $VEL.CP = 0.2 , $ACC.CP = 0.5" or "$TOOL = C_MyToolData2,$VEL.CP = 0.2,$ACC.CP = 0.5"</param>
        private static IEnumerable<string> GetAssignments(string assignmentString)
        {
            // Bracket depth counts (), [] and {} alike without matching their kinds; a comma at
            // depth zero ends a piece, deeper commas stay in it. E.g. "$TOOL = f(a, b), $VEL.CP =
            // 0.2" yields "$TOOL = f(a, b)" and " $VEL.CP = 0.2".
            int currentOpenBrackets = 0;
            StringBuilder current = new StringBuilder();
            foreach (char c in assignmentString)
            {
                switch (c)
                {
                    case '(':
                    case '{':
                    case '[':
                        currentOpenBrackets++;
                        current.Append(c);
                        break;

                    case ')':
                    case ']':
                    case '}':
                        // An unmatched closing bracket drives the depth below zero, and commas
                        // then stay inside the piece until the depth is back at zero.
                        currentOpenBrackets--;
                        current.Append(c);
                        break;

                    case ',':
                        if (currentOpenBrackets == 0)
                        {
                            // Pieces keep their surrounding spaces, which SplitAssignmentsString
                            // trims later; two adjacent commas yield an empty piece that it skips.
                            yield return current.ToString();
                            current.Clear();
                        }
                        else
                        {
                            current.Append(c);
                        }
                        break;

                    default:
                        current.Append(c);
                        break;
                }

            }
            // A trailing comma leaves an empty buffer, so no extra empty piece is produced at the
            // end.
            if (current.Length > 0)
            {
                yield return current.ToString();
            }
        }
    }
}
