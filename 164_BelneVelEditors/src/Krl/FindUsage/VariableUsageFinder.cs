/*
 * Finds usages of a declared KRL identifier from the element under the cursor. A context is
 * accepted when its current element is an identifier reference, or the direct child of one, or an
 * identifier whose parent is a declaration. References are tried before declarations. Declarations
 * inside a function search that function's references, sorted by position, in the module's source
 * file. Declarations in a declaration list search references across the module and list the
 * declaration itself first. References with no resolvable declaration fall back to the enclosing
 * function, or to the declaration list's symbol table in the data file. Every hit becomes a Usage,
 * built from line text read through the file access, and the hits are returned as a
 * VariableUsageResult titled with the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using JetBrains.Annotations;

using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class VariableUsageFinder : IUsageFinder
    {
        private readonly IFileAccess fileAccess;

        public VariableUsageFinder([NotNull] IFileAccess fileAccess)
        {
            // Every usage reads line text through this dependency, so a null value is rejected up
            // front.
            if (fileAccess == null)
            {
                throw new ArgumentNullException(nameof(fileAccess));
            }

            this.fileAccess = fileAccess;
        }

        #region IUsageFinder Members

        public bool CanFindUsages(IRefactoringContext context)
        {
            var krlContext = context as IKrlContext;
            if (krlContext == null)
            {
                return false;
            }

            IKrlNode currentNode = krlContext.CurrentElement;
            if (currentNode == null)
            {
                return false;
            }

            // Either form is enough. FindUsages later tries the reference form first.
            return (ContainsReference(currentNode) || ContainsDeclaration(currentNode));
        }

        public IFindUsagesResult FindUsages(IRefactoringContext context)
        {
            // Calling without a successful CanFindUsages check is a contract violation rather than
            // an empty search.
            if (!CanFindUsages(context))
            {
                throw new ArgumentException("The given context does not provide the required data. Call CanFindUsages to ensure no invalid calls.");
            }

            var krlContext = context as IKrlContext;
            if (krlContext == null)
            {
                return FindUsagesResult.Empty;
            }

            return FindUsages(krlContext);
        }

        #endregion

        #region private

        private static bool ContainsDeclaration(IKrlNode node)
        {
            IIdentifierDeclaration decl;
            string name;
            return TryGetDeclaration(node, out decl, out name);
        }

        private static bool ContainsReference(IKrlNode node)
        {
            IKrlIdentifierReference reference;
            return TryGetReference(node, out reference);
        }

        private static void SortReferences(List<IKrlIdentifierReference> idReferences)
        {
            // Orders the references ascending by line, then by column. Negating b.CompareTo(a)
            // gives the same order as a.CompareTo(b). For example, (3,10) and (3,2) sort as (3,2),
            // (3,10).
            idReferences.Sort((a, b) =>
            {
                if (a.Line == b.Line)
                {
                    return b.Column.CompareTo(a.Column) * -1;
                }

                return b.Line.CompareTo(a.Line) * -1;
            });
        }

        private static bool TryGetDeclaration(IKrlNode node, out IIdentifierDeclaration declaration, out string name)
        {
            // Only identifier nodes qualify, and only when their direct parent is a declaration.
            // The name is still set when the parent is not a declaration.
            var identifier = node as IKrlIdentifier;
            if (identifier == null)
            {
                declaration = null;
                name = null;
                return false;
            }

            name = identifier.Name;
            declaration = identifier.Parent as IIdentifierDeclaration;

            return declaration != null;
        }

        private static bool TryGetReference(IKrlNode node, out IKrlIdentifierReference reference)
        {
            // Only the node itself and its direct parent are checked, never higher ancestors.
            reference = node as IKrlIdentifierReference;
            if (reference == null)
            {
                // try if the parent is a reference
                reference = node.Parent as IKrlIdentifierReference;
            }

            return reference != null;
        }

        private AccessMode ComputeAccessMode(IKrlIdentifierReference reference)
        {
            // The access mode is taken directly from the reference.
            return reference.AccessMode;
        }

        private IFindUsagesResult FindFunctionUsages(IKrlFunction function, string name)
        {
            // Every reference with this name inside the function. The declaration is not added as
            // a separate entry here.
            List<IKrlIdentifierReference> idReferences = function.GetIdReferences(name).ToList();
            SortReferences(idReferences);
            var usages = new List<IUsage>();

            // All function-local hits are attributed to the module's source file, and their line
            // text is read from it.
            string path = function.Module.SourcePath;

            foreach (IKrlIdentifierReference idReference in idReferences)
            {
                int line = idReference.Line;
                int column = idReference.Column;

                // Each reference triggers its own line read from the file.
                string text = fileAccess.GetText(path, line);

                // The highlight length is the reference's name length.
                var usage = new Usage(path, line, column, text, idReference.Name.Length)
                {
                    AccessMode = ComputeAccessMode(idReference)
                };
                usages.Add(usage);
            }

            return new VariableUsageResult(usages, name);
        }

        private Usage CreateUsage(IIdentifierDeclaration identifierDeclaration)
        {
            // The declaration's own path is used, which can differ from the paths of the
            // references added later.
            string path = identifierDeclaration.GetPath();
            int line = identifierDeclaration.Identifier.Line;
            int column = identifierDeclaration.Identifier.Column;
            string lineText = fileAccess.GetText(path, line);

            var usage = new Usage(path, line, column, lineText, identifierDeclaration.Identifier.Name.Length);

            // Only signal declarations are marked as Declaration. Other declarations keep the
            // property's default enum value.
            if (identifierDeclaration is IKrlSignalDeclaration)
            {
                usage.AccessMode = AccessMode.Declaration;
            }

            return usage;
        }

        private IFindUsagesResult FindUsages(IKrlContext context)
        {
            if (context == null)
            {
                return FindUsagesResult.Empty;
            }

            IKrlIdentifierReference reference;
            if (TryGetReference(context.CurrentElement, out reference))
            {
                return FindUsages(reference);
            }

            IIdentifierDeclaration declaration;
            string name;
            if (TryGetDeclaration(context.CurrentElement, out declaration, out name))
            {
                return FindUsages(declaration, name);
            }

            return FindUsagesResult.Empty;
        }

        private IFindUsagesResult FindUsages(IIdentifierDeclaration declaration, string name)
        {
            // The function check comes first, so a declaration nested in a function is searched
            // there even if a declaration list also encloses it.
            IKrlFunction function = declaration.GetParentNode<IKrlFunction>();
            if (function != null)
            {
                return FindFunctionUsages(function, name);
            }

            var declarationList = declaration.GetParentNode<IDeclarationList>();
            if (declarationList != null)
            {
                return FindModuleUsages(declaration, name);
            }

            return FindUsagesResult.Empty;
        }

        private IFindUsagesResult FindUsages(IKrlIdentifierReference reference)
        {
            // A resolved declaration wins. The name passed on comes from the reference.
            var decl = reference.GetDeclaration() as IIdentifierDeclaration;
            if (decl != null)
            {
                return FindUsages(decl, reference.Name);
            }

            IKrlFunction function = reference.GetParentNode<IKrlFunction>();
            if (function != null)
            {
                // Without a declaration, the enclosing function is searched using the reference's
                // identifier name.
                return FindFunctionUsages(function, reference.Identifier.Name);
            }

            IDeclarationList declarationList = reference.GetParentNode<IDeclarationList>();
            if (declarationList != null)
            {
                // Outside a function, the name is looked up in the enclosing declaration list's
                // symbol table.
                return FindUsagesWithoutDeclaration(declarationList, reference.Identifier.Name);
            }

            return FindUsagesResult.Empty;
        }

        private IFindUsagesResult FindUsagesWithoutDeclaration(IDeclarationList declarationList, string referenceName)
        {
            ISymbolTableEntry entry;
            // A name missing from the symbol table gives an empty result.
            if (!declarationList.SymbolTable.TryGetSymbol(referenceName, out entry))
            {
                return FindUsagesResult.Empty;
            }

            List<IUsage> usages = new List<IUsage>();

            // All hits in this branch are attributed to the module's data file.
            string path = declarationList.Module.DatPath;
            IEnumerable<IKrlIdentifier> identifiers = entry.References;

            // Symbol table entries hold identifiers, so their parents are cast to references.
            // Non-references and references whose parent is an aggregate component are skipped.
            foreach (IKrlIdentifierReference idReference in identifiers.Select(id => id.Parent as IKrlIdentifierReference))
            {
                if (idReference == null || idReference.Parent is IKrlAggregateComponent)
                {
                    continue;
                }

                // The highlight length comes from the looked-up name, not from each reference.
                var usage = new Usage(path, idReference.Line, idReference.Column, fileAccess.GetText(path, idReference.Line), referenceName.Length)
                {
                    AccessMode = ComputeAccessMode(idReference)
                };
                usages.Add(usage);
            }

            return new VariableUsageResult(usages, referenceName);
        }

        private IFindUsagesResult FindModuleUsages(IIdentifierDeclaration declaration, string name)
        {
            var usages = new List<IUsage>();

            var declUsage = CreateUsage(declaration);
            if (declUsage != null)
            {
                // The declaration becomes the first entry, ahead of all references.
                usages.Add(declUsage);
            }

            // The declaration usage built above is discarded for these kinds, and an empty result
            // flagged as not supported is returned.
            if (declaration is IKrlStrucDeclaration || declaration is IKrlEnumDeclaration)
            {
                // FRIK-1094: The given structure declaration contains named components.
                // Arrays are allowed in a structure. If there are arrays  with index access e.g.
                // struct A(int bla [3]), A a; sint i = a.bla[i]
                // we have to add a referenced instance of the required type and offer the refactoring then
                return new FindUsagesResult(new IUsage[0], string.Empty) {IsNotSupported = true};
            }

            // Each reference carries its own path, so the hits can come from several files.
            var references = GetReferences(declaration, name);
            foreach (IKrlIdentifierReference idReference in references)
            {
                string path = idReference.GetPath();
                var usage = new Usage(path, idReference.Line, idReference.Column, fileAccess.GetText(path, idReference.Line), idReference.Identifier.Name.Length)
                {
                    AccessMode = ComputeAccessMode(idReference)
                };
                usages.Add(usage);
            }

            return new VariableUsageResult(usages, name);
        }

        private IEnumerable<IKrlIdentifierReference> GetReferences(IIdentifierDeclaration declaration, string identifierName)
        {
            // Variable declarations are queried by identifier name. Other declarations return
            // their references without a name filter.
            var variableDeclaration = declaration as IVariableDeclaration;
            if (variableDeclaration == null)
            {
                return declaration.GetReferences();
            }

            return variableDeclaration.GetReferences(identifierName);
        }

        #endregion
    }
}
