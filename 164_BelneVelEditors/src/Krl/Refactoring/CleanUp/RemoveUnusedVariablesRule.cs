/*
 * Finds variable declarations in the module's declaration list that have no references in the
 * module's source file and turns them into removal changes. Global declarations are skipped. A
 * single-identifier declaration loses its line together with related array-declaration reference
 * lines. A multi-identifier declaration loses its whole line when every identifier is unused, and
 * otherwise only its unused identifiers, through RemoveIdInDeclaration.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
    using Resources = BelneVel.Editors.Properties.Resources;
    public class RemoveUnusedVariablesRule : ICleanupRule
    {
        public string DisplayName => Resources.RemoveUnusedVariables;

        public bool Enabled { get; set; }

        public IList<ChangeBase> GetChanges(KrlEditor editor)
        {
            var changes = new List<ChangeBase>();
            var krlModelManager = editor.GetService<IKrlModelManager>();
            if (krlModelManager == null)
            {
                return changes;
            }

            var module = krlModelManager.GetModule(editor.FilePath);
            var linesToRemove = new List<int>();

            foreach (var declaration in module.DeclarationList)
            {
                // The reference search covers only this module's own source file, so uses of a
                // global declaration elsewhere would not be seen.
                if (IsGLobal(declaration))
                {
                    continue;
                }
                if (declaration is IVariableDeclaration variableDeclaration)
                {
                    if (variableDeclaration.Count == 1)
                    {
                        // A Count of one takes the whole-declaration path, which also removes the
                        // related array-declaration lines.
                        if (HasReferences(variableDeclaration.Identifier, module))
                        {
                            continue;
                        }
                        var removeChanges = RemoveDeclaration(module.DatFile.DeclarationList, variableDeclaration);
                        changes.AddRange(removeChanges);
                    }

                    else
                    {
                        if (AllIdUnused(variableDeclaration))
                        {
                            // Declarations that share a line produce only one removal for it;
                            // linesToRemove tracks the lines already queued.
                            if (!linesToRemove.Contains(variableDeclaration.Line))
                            {
                                changes.Add(new RemoveLinesChange(editor.FilePath, variableDeclaration.Line, variableDeclaration.Line));
                                linesToRemove.Add(variableDeclaration.Line);
                            }
                        }
                        else
                        {
                            // Each unused identifier gets its own change, located by the
                            // identifier's line and column, while its line stays.
                            for (int index = 0; index < variableDeclaration.IdentifierCount; index++)
                            {
                                var id = variableDeclaration.GetIdentifier(index);
                                if (!HasReferences(id, module))
                                {
                                    changes.Add(new RemoveIdInDeclaration(editor.FilePath, id));
                                }
                            }
                        }
                    }
                }
            }

            return changes;
        }

        /// <summary>
        /// Stops at the first referenced identifier and returns true when GetIds yields nothing.
        /// </summary>
        private bool AllIdUnused(IVariableDeclaration variableDeclaration)
        {
            var ids = variableDeclaration.GetIds();
            foreach (var identifier in ids)
            {
                if (HasReferences(identifier, variableDeclaration.Module))
                {
                    return false;
                }
            }

            return true;
        }

        private bool HasIdRefferencesWithName(IKrlFunction function, string idName)
        {
            var references = function.GetIdReferences(idName).ToList();
            if (references.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A function that declares the name itself is skipped, so its references to that local
        /// name do not keep the module variable in use.
        /// </summary>
        private bool HasReferences(IKrlIdentifier identifier, IKrlModule module)
        {
            var idName = identifier.Name;

            foreach (var function in module.SourceFile.GetFunctions())
            {
                if (HasIdRefferencesWithName(function, idName) && !function.SymbolTable.ContainsDeclaration(idName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Declarations without modifiers are never treated as global.
        /// </summary>
        private bool IsGLobal(IKrlDeclaration declaration)
        {
            if (!(declaration is IKrlDeclarationWithModifiers declarationWithModifiers))
            {
                return false;
            }

            return declarationWithModifiers.Global;
        }

        /// <summary>
        /// The first change removes the declaration's own line. Further changes remove each line
        /// holding an array-declaration reference to the same name in the dat file's declaration
        /// list, skipping the declaration's line because it is already queued.
        /// </summary>
        private IEnumerable<ChangeBase> RemoveDeclaration(IDeclarationList declarationList, IIdentifierDeclaration contextId)
        {
            // The passed declaration must also be an IKrlDeclaration, which supplies the line to
            // remove.
            var id = (IKrlDeclaration)contextId;
            List<ChangeBase> changes = new List<ChangeBase>
            {
                new RemoveLinesChange(contextId.GetPath(),id.Line,id.Line)
            };

            var idReferenceList = HelperExtensions.GetIdReferencesOfArrayDeclarations(declarationList, contextId.Identifier.Name).ToList();

            var refferencesLinesToRemove = idReferenceList.Select(r => r.Line).ToList();

            IList<int> removedReferencesLines = new List<int>
            {
                id.Line
            };

            foreach (var referenceLine in refferencesLinesToRemove)
            {
                if (!removedReferencesLines.Contains(referenceLine))
                {
                    changes.Add(new RemoveLinesChange(
                        contextId.GetPath(), referenceLine, referenceLine));
                }
            }

            return changes;
        }
    }
}
