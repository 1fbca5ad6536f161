/*
 * Reads the parameters of an inline form from one source line and stores them as name and value
 * pairs through the base InlineFormParameters. Both constructors skip everything up to the first
 * "}" that follows "%{". The element after each "%" is then classified by its first letter: M, R,
 * C and V map to Module, Release, Command and Variant, and P carries "name:value" pairs. The
 * ICodeRead constructor also handles lines with several ";FOLD" sections and prefixes keys from
 * the second section on with "FoldN|". The Module constructor handles one section and throws on an
 * unknown element letter.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2
{
    internal class OldParamsParser : InlineFormParameters
    {
        public OldParamsParser(ICodeRead file, int currentLineNumber)
        {
            // A null or empty line adds no parameters.
            string inlineFormString = file.GetLine(currentLineNumber);

            if (string.IsNullOrEmpty(inlineFormString))
            {
                return;
            }

            // We first have to split by ";FOLD" because older releases also supported nested folds!
            string[] folds = Regex.Split(inlineFormString, ";FOLD", RegexOptions.IgnoreCase).Where(s => s != string.Empty).ToArray();

            // Folds are processed in order, and a fold without "%{" or without a following "}"
            // stops the parsing of all later folds as well. Parameters added from earlier folds
            // are kept.
            for (int currentFold = 0; currentFold < folds.Count(); currentFold++)
            {
                string singleFoldString = folds[currentFold];

                // Start with element '%'
                int startIndex = singleFoldString.IndexOf(@"%{", System.StringComparison.InvariantCultureIgnoreCase);
                if (startIndex < 0)
                {
                    return;
                }

                // end with '}'
                int endIndex = singleFoldString.IndexOf(@"}", startIndex, System.StringComparison.InvariantCultureIgnoreCase);
                if (endIndex < 0)
                {
                    return;
                }

                singleFoldString = singleFoldString.Substring(endIndex + 1);

                // Example: after "}" the text "%MMod,%R1,%P A:1, B:2" splits into "%MMod", "%R1",
                // "%P A:1" and " B:2". These give Module=Mod, Release=1, A=1 and B=2.
                var splittedParameters = singleFoldString.Split(',');

                foreach (var unused in splittedParameters)
                {
                    var foldElement = unused;

                    if (string.IsNullOrEmpty(foldElement))
                    {
                        continue;
                    }

                    // Elements without a leading "%" skip the letter checks and go straight to the
                    // name:value split below. This is how the " B:2" in the example above is read.
                    if (foldElement.StartsWith("%"))
                    {
                        foldElement = foldElement.Substring(1, foldElement.Length - 1);

                        if (foldElement.StartsWith("M"))
                        {
                            string moduleKeyName = currentFold > 0 ? $"Fold{currentFold}|Module" : "Module";
                            this.Add(moduleKeyName, GetParameter(foldElement));
                            continue;
                        }

                        if (foldElement.StartsWith("R"))
                        {
                            string nameKeyName = currentFold > 0 ? $"Fold{currentFold}|Release" : "Release";
                            this.Add(nameKeyName, GetParameter(foldElement));
                            continue;
                        }

                        if (foldElement.StartsWith("C"))
                        {
                            string nameKeyName = currentFold > 0 ? $"Fold{currentFold}|Command" : "Command";
                            this.Add(nameKeyName, GetParameter(foldElement));
                            continue;
                        }

                        if (foldElement.StartsWith("V"))
                        {
                            string nameKeyName = currentFold > 0 ? $"Fold{currentFold}|Variant" : "Variant";
                            this.Add(nameKeyName, GetParameter(foldElement));
                            continue;
                        }

                        // "P" starts the name:value list, so its letter is removed and the rest
                        // falls through to the split below. A bare "%P" adds nothing.
                        if (foldElement.StartsWith("P"))
                        {
                            foldElement = foldElement.Substring(1, foldElement.Length - 1).Trim();

                            if (string.IsNullOrEmpty(foldElement))
                            {
                                continue;
                            }
                        }
                    }

                    // Elements without ':' are dropped. Name and value are trimmed, and only the
                    // first ':' separates them, so "A:1:2" gives A and "1:2".
                    int separatorIndex = foldElement.IndexOf(':');
                    if (separatorIndex >= 0)
                    {
                        var parameterName = foldElement.Substring(0, separatorIndex).Trim();

                        // The first fold keeps plain names. For example, parameter A in the second
                        // fold is stored as "Fold1|A".
                        if (currentFold > 0)
                        {
                            parameterName = $"Fold{currentFold}|{parameterName}";
                        }

                        var parameterValue = foldElement.Substring(separatorIndex + 1).Trim();
                        this.Add(parameterName, parameterValue);
                    }
                }
            }
        }

        public OldParamsParser(Module file, int currentLineNumber)
        {
            string inlineFormString = file.GetLine(currentLineNumber);

            // Start with element '%'
            int startIndex = inlineFormString.IndexOf(@"%{", System.StringComparison.InvariantCultureIgnoreCase);
            if (startIndex < 0)
            {
                return;
            }

            // end with '}'
            int endIndex = inlineFormString.IndexOf(@"}", startIndex, System.StringComparison.InvariantCultureIgnoreCase);
            if (endIndex < 0)
            {
                return;
            }

            inlineFormString = inlineFormString.Substring(endIndex + 1);

            // Entry 0 is the text between "}" and the first "%", so the loop starts at 1. Example:
            // "%MMod%R1%PA:1,B:2" gives Module=Mod, Release=1, A=1 and B=2.
            string[] parameters = inlineFormString.Split('%');
            for (int i = 1; i < parameters.Length; i++)
            {
                string parameter = parameters[i];

                if (parameter.StartsWith("M"))
                {
                    this.Add("Module", GetParameter(parameter));
                }
                else if (parameter.StartsWith("R"))
                {
                    this.Add("Release", GetParameter(parameter));
                }
                else if (parameter.StartsWith("C"))
                {
                    this.Add("Command", GetParameter(parameter));
                }
                else if (parameter.StartsWith("V"))
                {
                    this.Add("Variant", GetParameter(parameter));
                }
                else if (parameter.StartsWith("P"))
                {
                    // The P list is split on commas. Values are trimmed, but names are kept
                    // exactly as they appear before ':'.
                    var parameterElements = GetParameter(parameter).Split(',');
                    foreach (var unused in parameterElements)
                    {
                        var parameterElement = unused.Trim();

                        int separatorIndex = parameterElement.IndexOf(':');
                        if (separatorIndex < 0)
                        {
                            continue;
                        }

                        var parameterName = parameterElement.Substring(0, separatorIndex);
                        var parameterValue = parameterElement.Substring(separatorIndex + 1, parameterElement.Length - separatorIndex - 1).Trim();
                        this.Add(parameterName, parameterValue);
                    }
                }
                else
                {
                    // This also throws for an empty element, for example one between two adjacent
                    // "%" signs.
                    throw new System.InvalidOperationException("Parameter element not known.");
                }
            }
        }

        /// <summary>
        /// Drops the leading letter and trims spaces and commas at both ends. For example, "MMod,"
        /// becomes "Mod".
        /// </summary>
        private static string GetParameter(string element)
        {
            return element.Substring(1).Trim(' ', ',');
        }
    }
}
