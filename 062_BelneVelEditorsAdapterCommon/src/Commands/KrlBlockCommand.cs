/*
 * Base for KRL commands that work on blocks of statements. It holds the KRL model manager and the
 * refactoring manager, and gives subclasses two helpers. CurrentModule maps the current KRL
 * editor's file path to its module. TryGetSelectedStatements collects the statements of the
 * function under the selection. Both helpers yield nothing useful unless the current editor is a
 * KrlEditor whose file the model manager knows.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Commands;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using System.Linq;
using System.Collections;
using BelneVel.Krl2.Interfaces;
using System.Collections.Generic;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

    public class KrlBlockCommand : TextEditorCommand
    {
        protected IKrlModelManager KrlModelManager { get; private set; }
        protected IRefactoringManager RefactoringManager { get; private set; }

        /// <summary>
        /// Both managers are required. A null argument throws ArgumentNullException before anything
        /// is stored.
        /// </summary>
        public KrlBlockCommand(IUIFramework2 uiFramework2, [NotNull] IKrlModelManager krlModelManager, [NotNull] IRefactoringManager refactoringManager) : base(uiFramework2)
        {
            if (krlModelManager == null)
                throw new ArgumentNullException(nameof(krlModelManager));
            if (refactoringManager == null)
                throw new ArgumentNullException(nameof(refactoringManager));

            this.KrlModelManager = krlModelManager;
            this.RefactoringManager = refactoringManager;
        }

        /// <summary>
        /// Null when the current editor is not a KrlEditor. Otherwise it is whatever the model
        /// manager returns for the editor's file path.
        /// </summary>
        protected IKrlModule CurrentModule
        {
            get
            {
                var editor = this.CurrentEditor as KrlEditor;
                if (editor == null)
                    return null;
                return this.KrlModelManager.GetModule(editor.FilePath);
            }
        }

        /// <summary>
        /// Holt die Statements im Source File welche selektiert sind oder
        /// von einer Selektion berührt werden. Die Statements sind der Funktion zugeordnet.
        /// </summary>
        /// <param name="statements">Selektierte Statements.</param>
        /// <returns>True, wenn Statements in der Selektion gefunden wurden, sonst false.</returns>
        protected bool TryGetSelectedStatements(out IList<IKrlStatement> statements)
        {
            // The out list is created first, so callers receive an empty list, never null, on
            // every false return.
            statements = new List<IKrlStatement>();

            var editor = this.CurrentEditor as KrlEditor;
            if (editor == null)
                return false;

            // Paths for which IsDatFile is true are rejected, because statements are looked up in
            // the source file's functions.
            if (editor.FilePath.IsDatFile())
                return false;

            // Paths unknown to the model manager are rejected before GetModule is called.
            if (!this.KrlModelManager.Contains(editor.FilePath))
                return false;

            var sourceFile = this.KrlModelManager.GetModule(editor.FilePath).SourceFile;

            SelectionInfo selection = editor.GetSelectionInfo();

            // The function is chosen by the selection's start line alone. A start line outside any
            // function gives false.
            IKrlFunction function = sourceFile.GetFunction(selection.StartLine);

            if (function == null)
                return false;

            if (!selection.IsMultiline)
            {
                IKrlStatement statement = function.GetStatements().FirstOrDefault(s => s.Line == selection.StartLine);

                if (statement != null)
                    statements.Add(statement);
            }
            else
            {
                if (function.End.Line <= selection.EndLine)
                    return false;
                /// mehrzeilige Selektion
                /// ungenaue Selektion, auch Statements die von der Selektion berührt werden
                /// zurückgegeben

                foreach (var statement in function.GetStatements())
                {
                    if (statement.Line >= selection.StartLine && statement.Line <= selection.EndLine)
                    {
                        statements.Add(statement);
                    }
                }
            }

            return statements.Count > 0;
        }
    }
}
