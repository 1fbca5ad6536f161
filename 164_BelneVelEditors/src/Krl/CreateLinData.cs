/*
 * Snippet macro that, when a KRL linear-motion snippet is inserted, adds any missing E6POS, FDAT
 * and LDAT declarations for the chosen point to the module's data file. Execute resolves the
 * KrlEditor, the refactoring manager and the module, and stops silently if any of them is missing
 * or the module has no data file. CreateChanges then builds one InsertLineChange per undeclared
 * name, all aimed at the same line near the end of the data list. Execute submits them as one
 * batch, and only when there is at least one.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Common.Snippets.Macros;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    public class CreateLinData : ISnippetMacro
    {
        public void Execute(IInsertionContext context, Snippet snippet)
        {
            var editor = context.GetService<ICSharpCode.AvalonEdit.TextEditor>() as KrlEditor;
            if (editor == null) return;

            var refactoring = context.GetService<IRefactoringManager>();
            if (refactoring == null)
                return;

            IKrlModule module = editor.KrlModelManager.GetModule(editor.FilePath);
            if (!module.HasDatFile())
                return;

            // Create changes
            IList<ChangeBase> changes = CreateChanges(snippet, module);

            // apply changes
            if (changes.Any())
                refactoring.MakeChanges(changes, true, true);
        }

        private IList<ChangeBase> CreateChanges(Snippet snippet, IKrlModule module)
        {
            List<ChangeBase> changes = new List<ChangeBase>();
            // Every insertion targets this same line, one before the line of EndDat, so new
            // declarations go in front of that end position.
            int declarationEndLine = module.DeclarationList.EndDat.Line - 1;
            string point = snippet.GetElementValue("point", null);

            // With no point name there is nothing to declare, so an empty list comes back and
            // Execute makes no change.
            if (string.IsNullOrEmpty(point))
                return changes;

            //E6POS
            string e6PosName = $"X{point}";
            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(e6PosName))
            {
                string declarationE6Pos =
                    $@"DECL E6POS {e6PosName}={BaseDataType.E6Pos.GetDefaultValue()}";
                changes.Add(new InsertLineChange(module.DatPath, declarationEndLine, declarationE6Pos, true));
            }

            //FDat
            string fdat = snippet.GetElementValue("fdat", point);
            string fdatName = $"F{fdat}";
            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(fdatName))
            {
                string declarationFdat =
                    $@"DECL FDAT {fdatName}={{TOOL_NO 0,BASE_NO 0,IPO_FRAME #BASE,POINT2[] "" ""}}";
                // FDAT and LDAT are inserted at the head of the list while E6POS is appended, so
                // with all three missing the list order is LDAT, FDAT, E6POS.
                changes.Insert(0, new InsertLineChange(module.DatPath, declarationEndLine, declarationFdat, true));
            }

            //LDat
            string ldat = snippet.GetElementValue("ldat", point);
            string ldatName = $"L{ldat}";
            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(ldatName))
            {
                string declarationLdat =
                    $@"DECL LDAT {ldatName}={{ ACC 100.000,APO_DIST 100.000,APO_FAC 50.0000,AXIS_VEL 100.000,AXIS_ACC 100.000,ORI_TYP #VAR,CIRC_TYP #BASE,JERK_FAC 50.0000,GEAR_JERK 50.0000,EXAX_IGN 0}}";
                changes.Insert(0, new InsertLineChange(module.DatPath, declarationEndLine, declarationLdat, true));
            }

            return changes;
        }
    }
}
