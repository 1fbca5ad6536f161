/*
 * Runs after a circular-motion snippet is inserted and adds any missing data declarations to the
 * module's DAT file. It adds the end point, the auxiliary point, and the FDAT and LDAT sets named
 * from the snippet's fields. Execute checks for a KRL editor, a refactoring manager and a DAT
 * file. It then has CreateChanges build the insertions and applies them together through the
 * refactoring manager. Names already declared are skipped, so the macro only fills gaps.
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
    public class CreateCircData : ISnippetMacro
    {
        #region Public Methods and Operators

        public void Execute(IInsertionContext context, Snippet snippet)
        {
            // If any of the following checks fails, the macro ends quietly and the document is
            // left as inserted.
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
            // All declarations belong in the DAT file, so a module without one gets none.
            if (!module.HasDatFile())
            {
                return;
            }

            IList<ChangeBase> changes = this.CreateChanges(snippet, module);
            // When every name is already declared the list is empty and the refactoring call is
            // skipped.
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

            string helpPoint = snippet.GetElementValue("helpPoint");
            string point = snippet.GetElementValue("point");
            // Both point fields must be filled; otherwise no declarations are made at all.
            if (string.IsNullOrEmpty(helpPoint) || string.IsNullOrEmpty(point))
            {
                return changes;
            }

            // Point variables take an X prefix, so a point field of P1 gives XP1.
            var pointName = $"X{point}";

            // Checks the symbol table first, so rerunning with the same names adds nothing.
            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(pointName))
            {
                var declarationLine = $"DECL E6POS {pointName}={BaseDataType.E6Pos.GetDefaultValue()}";
                changes.Add(new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }
            var helpPointName = $"X{helpPoint}";

            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(helpPointName))
            {
                var declarationLine = $"DECL E6POS {helpPointName}={BaseDataType.E6Pos.GetDefaultValue()}";
                changes.Add(new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }

            // FDAT names take an F prefix, so a value of P1 gives FP1.
            var fdat = snippet.GetElementValue("fdat", point);
            var fdatName = $"F{fdat}";

            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(fdatName))
            {
                // Doubled braces in the interpolated string produce literal braces around the FDAT
                // value.
                var declarationLine = $"DECL FDAT {fdatName}={{TOOL_NO 0,BASE_NO 0,IPO_FRAME #BASE,POINT2[] \" \"}}";
                // Inserting at index 0 puts FDAT ahead of the point entries. After the LDAT step
                // the list reads LDAT, FDAT, end point, auxiliary point.
                changes.Insert(0, new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }

            var ldat = snippet.GetElementValue("ldat", point);
            var ldatName = $"L{ldat}";
            if (!module.DeclarationList.SymbolTable.ContainsDeclaration(ldatName))
            {
                // Only the first piece is interpolated, so the later pieces use single literal
                // braces. The closing triple brace ends TARGET_PT, CB and the LDAT value.
                var declarationLine = $"DECL LDAT {ldatName}={{ACC 100.000,APO_DIST 100.000,APO_FAC 50.0000,AXIS_VEL 100.000," +
                    "AXIS_ACC 100.000,ORI_TYP #VAR,CIRC_TYP #BASE,JERK_FAC 50.0000,GEAR_JERK 50.0000,EXAX_IGN 0,CB {AUX_PT {ORI #CONSIDER," +
                    "E1 #CONSIDER,E2 #CONSIDER,E3 #CONSIDER,E4 #CONSIDER,E5 #CONSIDER,E6 #CONSIDER},TARGET_PT {ORI #INTERPOLATE,E1 #INTERPOLATE," +
                    "E2 #INTERPOLATE,E3 #INTERPOLATE,E4 #INTERPOLATE,E5 #INTERPOLATE,E6 #INTERPOLATE}}}";

                changes.Insert(0, new InsertLineChange(module.DatPath, endDefDeclareLine, declarationLine, true));
            }

            return changes;
        }
    }
}
