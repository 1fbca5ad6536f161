/*
 * Runs after a point-to-point motion snippet is inserted and adds any missing declarations for its
 * E6POS point, FDAT set and PDAT set to the module's DAT file. Execute gathers the KRL editor, the
 * refactoring manager and the module, and stops quietly if any is missing or no DAT file exists.
 * CreateChanges checks each derived name against the symbol table and queues one line insertion
 * per undeclared name. The insertions are applied together, and only when there is at least one.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Snippets;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Common.Snippets.Macros;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    public class CreatePtpData : ISnippetMacro
    {
        #region Public Methods and Operators

        public void Execute(IInsertionContext context, Snippet snippet)
        {
            var editor = context.GetService<TextEditor>() as KrlEditor;
            if (editor == null)
            {
                return;
            }

            var refactoringManager = context.GetService<IRefactoringManager>();
            if (refactoringManager == null)
            {
                return;
            }

            var module = editor.KrlModelManager.GetModule(editor.FilePath);
            if (!module.HasDatFile())
            {
                return;
            }

            IList<ChangeBase> changes = this.CreateChanges(snippet, module);
            if (changes.Any())
            {
                refactoringManager.MakeChanges(changes, true, true);
            }
        }
        #endregion

        [NotNull]
        private IList<ChangeBase> CreateChanges([NotNull] Snippet snippet, [NotNull] IKrlModule module)
        {
            var changes = new List<ChangeBase>();

            int endDefDeclareLine = module.DeclarationList.EndDat.Line - 1;

            string point = snippet.GetElementValue("point");
            // Without a point name nothing can be derived, so an empty list is returned.
            if (string.IsNullOrEmpty(point))
            {
                return changes;
            }

            // Prefixes derive the variable names: a point field of P3 gives XP3, and the FDAT and
            // PDAT values get F and P.
            var pointName = $"X{point}";

            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(pointName))
            {
                var declarationLine = $"DECL E6POS {pointName}={BaseDataType.E6Pos.GetDefaultValue()}";
                changes.Add(new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }

            var fdat = snippet.GetElementValue("fdat", point);
            var fdatName = $"F{fdat}";

            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(fdatName))
            {
                var declarationLine = $"DECL FDAT {fdatName}={{TOOL_NO 0,BASE_NO 0,IPO_FRAME #BASE,POINT2[] \" \"}}";
                // FDAT and then PDAT are inserted at index 0, so the final list order is PDAT,
                // FDAT, point.
                changes.Insert(0, new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }

            var pdat = snippet.GetElementValue("pdat", point);
            var pdatName = $"P{pdat}";

            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(pdatName))
            {
                // Doubled braces in the interpolated string become the literal braces around the
                // PDAT value.
                var declarationLine = $"DECL PDAT {pdatName}={{VEL 100.000,ACC 100.000,APO_DIST 100.000,APO_MODE #CPTP,GEAR_JERK 50.0000,EXAX_IGN 0}}";
                changes.Insert(0, new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }

            return changes;
        }
    }
}
