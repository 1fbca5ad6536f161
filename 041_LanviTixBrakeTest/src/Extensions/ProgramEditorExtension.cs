/*
 * Selects one character at the end of the line holding the last statement of the editor module's
 * main function.
 */
using System.Linq;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Contracts;

namespace LanviTix.BrakeTest.Extensions
{
    public static class ProgramEditorExtension
    {
        public static void SelectLastKrlStatement(this KrlEditor editor)
        {
            // Last throws when the main function has no statements.
            var lastStatement = editor
                .GetModule().SourceFile
                .MainFunction.Statements
                .Last();

            var line = editor.Document.GetLineByNumber(lastStatement.Line);

            editor.Select(line.EndOffset, 1);
        }
    }
}
