/*
 * A background analyser for data-section files. It reports an error when an inline form fold's
 * text lacks the point or help point name given in its parameters comment. It walks every
 * function's statements and descends into statement holders. A fold supplies a parameter string
 * when its value starts with "Parameters" and the next statement is an empty line whose comment
 * starts with "Params". Two regexes extract the point name and the help point name from that
 * string. Each name that is found but does not occur in the parent fold's value produces its own
 * InconsistentInlineForm result.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.EditorsAdapter
{
    public class InvalidInlineFormAnalyzer : BackgroundAnalyser
    {
        /// <summary>
        /// Both kinds of mismatch share the single InconsistentInlineForm key, which defaults to
        /// error severity.
        /// </summary>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; } = new Dictionary<string, AnalyserResultType>
        {
            { InconsistentInlineForm, AnalyserResultType.Error }
        };

        private const string InconsistentInlineForm = "InconsistentInlineForm";

        /// <summary>
        /// Captures up to the next ';' or end of string, so "Landalia.HelpPointName=P2;..." yields
        /// "P2"; matching ignores case.
        /// </summary>
        private readonly Regex helpPointRegex = new Regex(@"Landalia\.HelpPointName=(?<PointName>[^;]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// "HelpPointName" does not contain "PointName" preceded directly by "Landalia.", so this
        /// pattern never picks up the help point entry.
        /// </summary>
        private readonly Regex pointRegex = new Regex(@"Landalia\.PointName=(?<PointName>[^;]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Only functions from the module's source file are examined; statements outside functions
        /// are never visited.
        /// </summary>
        public void Analyse(Module module, string filePath)
        {
            foreach (IKrlFunction function in module.SourceFile.GetFunctions())
            {
                AnalyzeStatements(function.Statements);
            }
        }

        /// <summary>
        /// The analysis runs on the object model's module, whose source file lists the functions.
        /// </summary>
        public override void Analyse(IKrlModule module, string filePath)
        {
            // A module of any other IKrlModule type is skipped, and no results are added for it.
            if (module is Module objectModule)
                Analyse(objectModule, filePath);
        }

        /// <summary>
        /// The clone is a fresh instance, and its regexes are built anew.
        /// </summary>
        public override object Clone()
        {
            return new InvalidInlineFormAnalyzer();
        }

        public override FileType GetAnalyserType()
        {
            return FileType.DataSection;
        }
        
        /// <summary>
        /// The "Parameters" test uses the default case-sensitive culture comparison, while the
        /// "Params" test ignores case. For example, a fold "Parameters" followed by an empty line
        /// with the comment "params Landalia.PointName=P1;" returns true with that comment as the
        /// parameter string.
        /// </summary>
        private static bool TryGetParamsString(IKrlFold fold, out string paramsString)
        {
            paramsString = null;
            if (!fold.Value.StartsWith("Parameters"))
            {
                return false;
            }

            if (!(fold.Next is IKrlEmptyLine nextLine) || nextLine.Comment == null)
            {
                return false;
            }

            paramsString = nextLine.Comment;

            return paramsString.StartsWith("Params", System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// The result marks the whole inline form fold, from its line and column across the full
        /// length of its value. The resource chosen by isHelpPoint receives the name as its format
        /// argument.
        /// </summary>
        private void AddResult(IKrlFold inlineFormFold, string pointName, bool isHelpPoint)
        {
            AnalyserResult analyserResult = new AnalyserResult(this, InconsistentInlineForm)
            {
                Line = inlineFormFold.Line,
                Column = inlineFormFold.Column,
                Length = inlineFormFold.Value.Length,
                Message = string.Format(isHelpPoint ? Resources.InconsistentHelpPointName : Resources.InconsistentPointName, pointName),
                Path = inlineFormFold.GetPath()
            };

            AddResult(analyserResult);
        }

        /// <summary>
        /// A fold with parameters but no parent fold has nothing to compare against, so it is
        /// dropped.
        /// </summary>
        private void AnalyzeFold(IKrlFold fold)
        {
            if (TryGetPointInfo(fold, out IKrlFold inlineFormFold, out string pointName, out string helpPointName))
            {
                if (inlineFormFold == null)
                {
                    return;
                }

                EnsureCorrectPointNames(inlineFormFold, pointName, helpPointName);
            }
        }

        private void AnalyzeStatement(IKrlStatement statement)
        {
            if (statement is IKrlFold fold)
            {
                AnalyzeFold(fold);
            }
        }

        /// <summary>
        /// A statement that is a holder is only descended into and is never passed to
        /// AnalyzeStatement itself. Nesting of any depth is reached through recursion.
        /// </summary>
        private void AnalyzeStatements(IEnumerable<IKrlStatement> statements)
        {
            foreach (IKrlStatement statement in statements)
            {
                if (statement is IStatementHolder holder)
                {
                    AnalyzeStatements(holder.GetStatements());
                }
                else
                {
                    AnalyzeStatement(statement);
                }
            }
        }

        /// <summary>
        /// The two checks are independent, so one fold can yield two results. Each check is a
        /// case-sensitive substring test: the name "P1" counts as present in the value "PTP P1
        /// CONT".
        /// </summary>
        private void EnsureCorrectPointNames(IKrlFold inlineFormFold, string pointName, string helpPointName)
        {
            if (pointName != null && !inlineFormFold.Value.Contains(pointName))
            {
                AddResult(inlineFormFold, pointName, false);
            }

            if (helpPointName != null && !inlineFormFold.Value.Contains(helpPointName))
            {
                AddResult(inlineFormFold, helpPointName, true);
            }
        }

        /// <summary>
        /// The parent fold is assigned before any check, but callers use it only when true is
        /// returned. True means at least one regex matched. For example, "Params
        /// Landalia.PointName=P1;Landalia.HelpPointName=HP1" gives pointName "P1" and helpPointName
        /// "HP1", and any spaces before a ';' stay in the captured name.
        /// </summary>
        private bool TryGetPointInfo(IKrlFold fold, out IKrlFold inlineFormFold, out string pointName, out string helpPointName)
        {
            inlineFormFold = fold.ParentFold;
            pointName = null;
            helpPointName = null;

            if (!TryGetParamsString(fold, out string paramsString))
            {
                return false;
            }
            
            bool success = false;
            Match point = pointRegex.Match(paramsString);
            if (point.Success)
            {
                pointName = point.Groups["PointName"].Value;
                success = true;
            }

            point = helpPointRegex.Match(paramsString);
            if (point.Success)
            {
                helpPointName = point.Groups["PointName"].Value;
                success = true;
            }

            return success;
        }
    }
}
