/*
 * Inserts a CASE label for each enum value that a switch does not yet handle, plus DEFAULT when
 * the switch has none. It reads the switch statement and a coverage dictionary from the analyser
 * result's user data. Execute chooses an insertion line and indentation from the existing cases,
 * the default, or the switch itself. It then submits one line insertion per generated label to the
 * refactoring manager as a single batch.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.ContextActions
{
    using Resources = BelneVel.Editors.Properties.Resources;
    internal class UnswitchedEnumContextAction : ContextActionBase
    {
        private AnalyserResult result;

        public UnswitchedEnumContextAction(AnalyserResult result)
        {
            this.result = result;
        }

        public override string Id => "UnswitchedEnum";

        public override string Title => Resources.GenerateMissingSwitchLabelsTitle;

        public override object Image => ContextActionImages.Refactoring;

        public override void Execute(EditorContext context)
        {
            var switchStatement = (IKrlSwitchStatement)result.Userdata["SwitchStatement"];
            // A true value marks an enum value that is already handled; only false entries produce
            // labels.
            var switchStateDictionary = (Dictionary<string, bool>)result.Userdata["SwitchStateDictionary"];

            var defaultCase = switchStatement.Default;
            int insertLineNumer;
            string indentString;
            bool hasMissingDefault = false;

            // With existing cases, the indent copies the last case line, and labels go just before
            // DEFAULT or, when DEFAULT is missing, before the end of the switch.
            if (switchStatement.Cases.Count > 0)
            {
                indentString = GetIndentString(context, switchStatement.Cases.Last().Line);
                if (defaultCase == null)
                {
                    insertLineNumer = switchStatement.ParsedToLine - 1;
                    hasMissingDefault = true;
                }
                else
                {
                    insertLineNumer = defaultCase.Line - 1;
                }
            }
            else if (defaultCase != null)
            {
                indentString = GetIndentString(context, defaultCase.Line);
                insertLineNumer = defaultCase.Line - 1;
            }
            else
            {
                // With neither cases nor a default, the indent is the switch's own indentation
                // plus three spaces.
                indentString = GetIndentString(context, switchStatement.Line) + "   ";
                insertLineNumer = switchStatement.ParsedToLine - 1;
                hasMissingDefault = true;
            }

            // A non-positive insertion line aborts with an error before any change is made.
            if (insertLineNumer <= 0)
            {
                context.ShowError("Generating switch labels failed");
                return;
            }

            var changes = new List<ChangeBase>();
            foreach (var missingCase in CreateMissingCases(switchStateDictionary, indentString, hasMissingDefault))
            {
                var change = new InsertLineChange(switchStatement.Module.SourcePath, insertLineNumer, missingCase, false);
                // Advancing the line for each insertion keeps the generated labels in the order
                // the generator produced them.
                insertLineNumer++;
                changes.Add(change);
            }

            context.RefactoringManager.MakeChanges(changes.ToList(), false);
        }

        public override void Reset()
        {
            result = null;
        }

        private IEnumerable<string> CreateMissingCases(Dictionary<string, bool> switchStateDictionary, string indent, bool addDefaultStatement)
        {
            foreach (var statePair in switchStateDictionary)
            {
                if (statePair.Value) continue;

                // Enum names are upper-cased, so a key "red" becomes "CASE RED" after the indent.
                yield return $"{indent}CASE {statePair.Key.ToUpper()}";
            }

            if (addDefaultStatement)
            {
                // DEFAULT is always the last generated line, after all CASE labels.
                yield return $"{indent}DEFAULT";
            }
        }

        private string GetIndentString(EditorContext editorContext, int lineNumber)
        {
            var document = editorContext.Editor.Document;

            var line = document.GetLineByNumber(lineNumber);
            // Takes the leading whitespace of the given line, whose number is 1-based in the
            // AvalonEdit document; an unindented line gives an empty string.
            var indent = TextUtilities.GetWhitespaceAfter(document, line.Offset);

            var indentString = document.GetText(indent);

            return indentString;
        }
    }
}
