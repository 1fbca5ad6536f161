/*
 * Offers ways to silence an analyser message through comments or header parameters.
 * ProvideResolutions builds one low-priority top-level fix that appends an inline suppress comment
 * to the flagged line. Under it, it adds child fixes that suppress for the enclosing function or
 * for the whole file, plus one that suppresses in the controller when some module's .dat file is
 * marked as the editor settings file. Solve routes each id to the method of the same name via
 * nameof, so the ids and the methods stay in step. Each fix builds ChangeBase edits, sets
 * InvolvedLines to the affected source lines, and submits them through RefactoringManager.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Krl.Analysers
{
    [AnalyserId]
    public class SuppressWithCommentQuickFixResolver : QuickFixResolverBase
    {
        /// <summary>
        /// Applied only to the top-level suppress resolution; the child resolutions keep their
        /// default priority.
        /// </summary>
        private readonly int priority = int.MinValue + 100;

        public SuppressWithCommentQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            // Every option needs a KRL node to locate lines, so results without one get no fixes.
            if (!result.ContainsNode<IKrlNode>())
            {
                return Array.Empty<Resolution>();
            }

            List<Resolution> resolutions = new List<Resolution>(2);

            var id = result.GetMessageId();
            var supress = new Resolution(this, nameof(Suppress), result, id + ": " + Properties.Resources.SuppressWithComment) { Priority = priority };
            // The function option is added only when TryGetFunction finds an enclosing function
            // that is not the module function.
            if (TryGetFunction(result, out var func))
            {
                var text = string.Format(Properties.Resources.SuppressForFunction, func.Name);
                var supressFunction = new Resolution(this, nameof(SuppressForFunction), result, text);
                supress.ChildResolutions.Add(supressFunction);
            }

            var supressFile = new Resolution(this, nameof(SuppressForFile), result, Properties.Resources.SuppressForFile);
            supress.ChildResolutions.Add(supressFile);

            // This scans the model's .dat files each time resolutions are built.
            if (EditorSettingsFileExists(result))
            {
                var supressController = new Resolution(this, nameof(SuppressForController), result, Properties.Resources.SuppressForController);
                supress.ChildResolutions.Add(supressController);
            }

            resolutions.Add(supress);

            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            switch (resolution.Id)
            {
                // Supress
                case nameof(Suppress):
                    return Suppress(resolution);
                case nameof(SuppressForFunction):
                    return SuppressForFunction(resolution);
                case nameof(SuppressForFile):
                    return SuppressForFile(resolution);
                case nameof(SuppressForController):
                    return SuppressForController(resolution);
                default:
                    return false;
            }
        }

        private static ChangeBase ComputeChange(IKrlFunction function, string id)
        {
            // If the function already has a "[SUPPRESS ...]" comment line, the id is merged into
            // it before its first "]". For example, "[SUPPRESS A]" with id B gives ";[SUPPRESS A,
            // B]". Otherwise a new ";[SUPPRESS id]" line is inserted at function.Line - 1.
            var existing = FindExistingSuppression(function);

            if (existing != null)
            {
                var comment = existing.Comment;
                var lastBracket = comment.IndexOf("]", StringComparison.Ordinal);
                comment = ";" + comment.Substring(0, lastBracket) + ", " + id + comment.Substring(lastBracket);

                return new ReplaceLineChange(function.GetPath(), existing.Line, comment, true)
                {
                    InvolvedLines = new LineSpan(function.Line, function.Line),
                };
            }
            else
            {
                return new InsertLineChange(function.GetPath(), function.Line - 1, ";[SUPPRESS " + id + "]", false)
                {
                    InvolvedLines = new LineSpan(function.Line, function.End.Line),
                };
            }
        }

        private static int ComputeSuppressionLine(IDatFile datFile)
        {
            return datFile.DeclarationList.OfType<IKrlEmptyLine>().LastOrDefault(IsSuppression)?.Line ?? datFile.DeclarationList.Line;
        }

        private static IFilePartComment FindExistingSuppression(IKrlFunction function)
        {
            // This match needs "[SUPPRESS " with a trailing space and no leading whitespace,
            // whereas IsSuppression trims the comment first and needs no space.
            return function.GetCommentParts().FirstOrDefault(x => x.Comment.StartsWith("[SUPPRESS "));
        }

        private static int GetSuppressionLine(AnalyserResult result)
        {
            // A line supplied by the analyser under SuppressCommentLine takes precedence over the
            // node's own line.
            if (result.TryGet(nameof(AnalyserSettings.SuppressCommentLine), out int supressLine))
            {
                return supressLine;
            }
            else
            {
                return result.GetNode<IKrlNode>().Line;
            }
        }

        private static bool IsSuppression(IKrlEmptyLine emptyLine)
        {
            // A null comment stays null after "?.", and IsNullOrWhiteSpace then makes the result
            // false.
            var comment = emptyLine.Comment?.TrimStart();

            return !string.IsNullOrWhiteSpace(comment) && comment.StartsWith("[SUPPRESS");
        }

        /// <summary>
        /// This is a lazy iterator; SuppressForController calls ToList so that both changes exist
        /// before MakeChanges runs. The EmptyChange carries only InvolvedLines, marking the
        /// function's span, and it is yielded only when the node is a function or lies inside one.
        /// </summary>
        private IEnumerable<ChangeBase> ComputeRepoChange(IDatFile datFile, string resultId, IKrlNode startingNode)
        {
            var line = ComputeSuppressionLine(datFile);

            // Add annotation
            yield return new InsertLineChange(datFile.GetPath(), line, ";[SUPPRESS " + resultId + "]", true);

            // Add function marker
            var function = startingNode as IKrlFunction ?? startingNode.GetParentNode<IKrlFunction>();
            if (function != null)
            {
                yield return new EmptyChange(startingNode.GetPath())
                {
                    InvolvedLines = new LineSpan(function.Line, function.End.Line),
                };
            }
        }

        private bool EditorSettingsFileExists(AnalyserResult result)
        {
            return TryGetSettingsFile(result, out var _);
        }

        private int GetInsertionLine(IKrlNode target, string path)
        {
            // Fall-through is fine because even if the file has no function, it will still have some declarations in the .dat (or there is no .dat to speak of).
            if (path.EndsWith(".src", StringComparison.InvariantCultureIgnoreCase) || path.EndsWith(".sub", StringComparison.InvariantCultureIgnoreCase))
            {
                var mainFunction = target.Module.SourceFile.MainFunction;
                if (mainFunction == null)
                {
                    return 0;
                }

                // The first line is the whole module. Functions therefore never end up on the first line so it is safe to check for <= 1.
                if (mainFunction.Line <= 1)
                {
                    return 0;
                }

                return mainFunction.Line - 1;
            }

            // For .dat paths the same rule is applied to the module's declaration list; any other
            // extension gives 0.
            if (path.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
            {
                var dl = target.Module.DeclarationList;
                if (dl == null)
                {
                    return 0;
                }

                // The first line is the whole module. Functions therefore never end up on the first line so it is safe to check for <= 1.
                if (dl.Line <= 1)
                {
                    return 0;
                }

                return dl.Line - 1;
            }

            return 0;
        }

        private bool IsAnalyserSettings(IKrlFileHeaderParameter headerParameter)
        {
            var parameter = headerParameter.Name?.Trim();
            var value = headerParameter.Value?.Trim();

            // True only when the trimmed name equals EditorSettings ignoring case and the trimmed
            // value parses as bool true, so "TRUE" qualifies and "1" does not.
            return string.Equals(parameter, nameof(AnalyserSettings.EditorSettings), StringComparison.OrdinalIgnoreCase) && bool.TryParse(value, out var parsedValue) && parsedValue;
        }

        private bool IsSettingsFile(IDatFile datFile)
        {
            return datFile.OfType<IKrlFileHeaderParameter>().Any(IsAnalyserSettings);
        }
        private bool Suppress(Resolution resolution)
        {
            var id = resolution.Result.GetMessageId();
            var line = GetSuppressionLine(resolution.Result);

            // Appends " ;Suppress <id>" to the end of the chosen line; the result of MakeChange is
            // not checked, and the method always returns true.
            var change = new AppendTextChange(resolution.Result.Path, line, " ;Suppress " + id)
            {
                InvolvedLines = new LineSpan(line, line),
            };
            RefactoringManager.MakeChange(change);

            return true;
        }

        private bool SuppressForFile(Resolution resolution)
        {
            var id = resolution.Result.GetMessageId();
            var node = resolution.Result.GetNode<IKrlNode>();
            if (node == null)
            {
                return false;
            }

            // Looks up an existing "Suppress" header parameter for this file; when there is none,
            // a new "&PARAM SUPPRESS = id" line is inserted.
            var supressHeaderParameter = node.Module.GetParameter("Suppress", resolution.Result.Path);

            if (supressHeaderParameter is null)
            {
                var line = GetInsertionLine(node, resolution.Result.Path);
                var change = new InsertLineChange(resolution.Result.Path, line, "&PARAM SUPPRESS = " + id, true)
                {
                    InvolvedLines = new LineSpan(node.Line, node.Line),
                };

                RefactoringManager.MakeChange(change);
            }
            else
            {
                // The id counts as present only when it appears with a space on each side within
                // the value; in that case nothing is changed and false is returned.
                if (supressHeaderParameter.Value.Contains(" " + id + " "))
                {
                    // Already there
                    return false;
                }

                // Keeps exactly one space before the new id: a value "A " gets "B" appended, while
                // a value "A" gets " B".
                var value = supressHeaderParameter.Value.EndsWith(" ") ? id : " " + id;
                var change = new AppendTextChange(resolution.Result.Path, supressHeaderParameter.Line, value)
                {
                    InvolvedLines = new LineSpan(node.Line, node.Line),
                };
                RefactoringManager.MakeChange(change);
            }

            return true;
        }

        private bool SuppressForFunction(Resolution resolution)
        {
            var id = resolution.Result.GetMessageId();

            if (TryGetFunction(resolution.Result, out var function))
            {
                var change = ComputeChange(function, id);
                RefactoringManager.MakeChange(change);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses result.Id rather than GetMessageId for the annotation, and returns false when there
        /// is no node or no settings .dat file.
        /// </summary>
        private bool SuppressForController(Resolution resolution)
        {
            var result = resolution.Result;
            var node = result.Node;

            if (node == null)
            {
                return false;
            }

            if (TryGetSettingsFile(result, out var datFile))
            {
                var changes = ComputeRepoChange(datFile, resolution.Result.Id, node).ToList();

                RefactoringManager.MakeChanges(changes, false, true, true);

                return true;
            }

            return false;
        }

        private bool TryGetFunction(AnalyserResult result, out IKrlFunction function)
        {
            // Takes the node itself if it is a function, otherwise its containing function; a null
            // node yields null and false, and module functions are rejected.
            var node = result.GetNode<IKrlNode>();
            function = node as IKrlFunction ?? node?.GetContainingFunction();

            return function != null && !function.IsModuleFunction;
        }

        private bool TryGetSettingsFile(AnalyserResult result, out IDatFile datFile)
        {
            // Without a model reachable from the node there is nothing to search, so the method
            // returns false.
            var model = result.Node?.Module?.Model;

            if (model == null)
            {
                datFile = null;
                return false;
            }

            // Checks the .dat file of every module that has one, in GetModules order; the first
            // file marked as the settings file is returned.
            foreach (var datf in model.GetModules().Where(x => x.HasDatFile()).Select(m => m.DatFile))
            {
                if (IsSettingsFile(datf))
                {
                    datFile = datf;
                    return true;
                }
            }

            datFile = null;
            return false;
        }
    }
}
