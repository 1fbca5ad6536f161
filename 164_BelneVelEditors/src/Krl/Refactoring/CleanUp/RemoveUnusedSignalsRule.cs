/*
 * Queues removal of the whole line of each signal declaration in the module's declaration list
 * that no function of the module's source file refers to by name. A function counts as a use only
 * when it does not declare the same name itself.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
    using Resources = BelneVel.Editors.Properties.Resources;
    public class RemoveUnusedSignalsRule : ICleanupRule
    {
        public string DisplayName => Resources.RemoveUnusedSignals;

        public bool Enabled { get; set; }

        public IList<ChangeBase> GetChanges(KrlEditor editor)
        {
            var changes = new List<ChangeBase>();
            var krlModelManager = editor.GetService<IKrlModelManager>();
            // Without a model manager service the rule yields no changes.
            if (krlModelManager == null)
            {
                return changes;
            }

            var module = krlModelManager.GetModule(editor.FilePath);

            foreach (var declaration in module.DeclarationList)
            {
                if (!(declaration is IKrlSignalDeclaration signalDeclaration))
                {
                    continue;
                }
                var idName = signalDeclaration.Identifier.Name;
                bool isUsed = false;
                foreach (var function in module.SourceFile.GetFunctions())
                {
                    // One qualifying use in any function is enough to keep the signal.
                    if (HasIdRefferencesWithName(function, idName) && !function.SymbolTable.ContainsDeclaration(idName))
                    {
                        isUsed = true;
                        break;
                    }

                }
                if (!isUsed)
                { 
                    // The whole line is removed, including any other text that shares it.
                    changes.Add(new RemoveLinesChange(editor.FilePath,signalDeclaration.Line,signalDeclaration.Line));
                }
            }
            return changes;
        }


        /// <summary>
        /// The references are collected into a list only to test whether there are any.
        /// </summary>
        private static bool HasIdRefferencesWithName(IKrlFunction function, string idName)
        {
            return (function.GetIdReferences(idName).ToList().Count != 0);
        }
    }
}
