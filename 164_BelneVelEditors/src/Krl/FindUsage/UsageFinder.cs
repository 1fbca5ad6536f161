/*
 * Finds usages of the word at the caret in KRL code. ComputeUsages first needs a loaded model
 * holding a module for the context path. It then hands the context to the frame, function and
 * variable finders in turn. If none of them accepts it, an older search runs instead, which picks
 * a local, global or module-scope search. Every Usage it builds reads the text of its line through
 * fileAccess, and the only state kept is the two injected services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.FindUsage
{
    [Obsolete("Use KrlUsageFinder class instead")]
    public class UsageFinder
    {
        /// <summary>
        /// Both services are stored without null checks, so a null one fails only when it is first
        /// used.
        /// </summary>
        private readonly IFileAccess fileAccess;
        private readonly IKrlModelManager modelManager;

        public UsageFinder(IFileAccess fileAccess, IKrlModelManager modelManager)
        {
            this.modelManager = modelManager;
            this.fileAccess = fileAccess;
        }

        /// <summary>
        /// Never returns null. A missing model, a model still loading, or a path with no module all
        /// yield the shared FindUsagesResult.Empty.
        /// </summary>
        [NotNull]
        public IFindUsagesResult ComputeUsages(IRefactoringContext context)
        {
            IKrlModule module;
            if (!TryGetModule(context, out module))
            {
                return FindUsagesResult.Empty;
            }

            var model = module.Model;
            return ComputeUsagesInternal(module, model, context);
        }

        /// <summary>
        /// An unloaded model counts as no module here, so a search started before loading has
        /// finished yields Empty instead of waiting.
        /// </summary>
        private bool TryGetModule(IRefactoringContext context, out IKrlModule module)
        {
            var lazyLoadingModel = modelManager.GetModel(context.Path);
            if (lazyLoadingModel == null || !lazyLoadingModel.IsLoaded)
            {
                module = null;
                return false;
            }

            var model = lazyLoadingModel.Model;
            module = model.GetModule(context.Path);
            return module != null;
        }

        /// <summary>
        /// Sorts in place by line, then by column, in ascending order, because b.CompareTo(a) * -1
        /// has the sign of a.CompareTo(b). For example, (3,9), (1,4), (3,2) become (1,4), (3,2),
        /// (3,9). List.Sort is unstable, so references at the same position keep no fixed order.
        /// </summary>
        private static void SortReferences(List<IKrlIdentifierReference> idReferences)
        {
            idReferences.Sort((a, b) =>
            {
                if (a.Line == b.Line)
                {
                    return b.Column.CompareTo(a.Column) * -1;
                }

                return b.Line.CompareTo(a.Line) * -1;
            });
        }

        /// <summary>
        /// Every Usage built from a reference takes its mode from here, unchanged.
        /// </summary>
        private AccessMode ComputeAccessMode(IKrlIdentifierReference reference)
        {
            return reference.AccessMode;
        }

        /// <summary>
        /// Lists the declaration first, then its array initializations in the declaring module,
        /// then references in the source functions of every module in the model.
        /// </summary>
        private IEnumerable<IUsage> ComputeGlobalUsage(IKrlModel model, IIdentifierDeclaration declaration)
        {
            var usages = new List<IUsage>();
            var usage = CreateUsage(declaration);
            if (usage != null)
            {
                usages.Add(usage);
            }

            // Globale Verwendungen in Dat-Files finden
            var references = declaration.Module.DeclarationList.GetArrayInitializations(declaration.Identifier.Name)
                                        .Select(x => x.IdentifierReference);
            // These initializations are reported against the declaration's own path, not against a
            // module source path.
            foreach (var idRef in references)
            {
                var declUsage = CreateUsage(idRef, declaration.GetPath());
                if (declUsage != null)
                {
                    usages.Add(declUsage);
                }
            }

            // Globale Verwendungen in Src und Sub
            var modules = model.GetModules();
            foreach (var module in modules)
            {
                var allReferences = new List<IKrlIdentifierReference>();
                var functions = module.SourceFile.GetFunctions();
                // A function that declares the same name itself hides the global, so only
                // functions without such a declaration contribute.
                foreach (var function in functions)
                {
                    // Funktionssymboltabellen auf die Deklaration prüfen
                    if (!function.SymbolTable.ContainsDeclaration(declaration.Identifier.Name))
                    {
                        var idRefs = function.GetIdReferences(declaration.Identifier.Name).ToList();
                        // Sorting happens per function, so each module's list is in position order
                        // within a function but keeps the order the functions came in.
                        SortReferences(idRefs);
                        allReferences.AddRange(idRefs);
                    }
                }

                string path = module.SourcePath;

                foreach (var reference in allReferences)
                {
                    var functionUsage = CreateUsage(reference, path);
                    usages.Add(functionUsage);
                }
            }

            return usages;
        }

        /// <summary>
        /// Reports every reference to name inside one function, sorted by position. Each line's
        /// text is read from the source file of the function's module.
        /// </summary>
        private IEnumerable<IUsage> ComputeLocalUsages(IKrlFunction function, string name)
        {
            var usages = new List<IUsage>();

            var idRefs = function.GetIdReferences(name).ToList();

            SortReferences(idRefs);

            string path = function.Module.SourcePath;
            foreach (var idRef in idRefs)
            {
                int line = idRef.Line;
                int column = idRef.Column;
                var lineText = fileAccess.GetText(path, line);

                var usage = new Usage(path, line, column, lineText, idRef.Name.Length)
                {
                    AccessMode = this.ComputeAccessMode(idRef)
                };

                usages.Add(usage);
            }

            return usages;
        }

        /// <summary>
        /// Returns two sorted blocks: first the source references from functions that do not
        /// redeclare the name, then the array initializations in the module's .dat file. It returns
        /// a mutable List so the caller can insert the declaration in front.
        /// </summary>
        private IList<IUsage> ComputeModuleUsage(IKrlModule module, IIdentifierDeclaration identifierDeclaration)
        {
            var usages = new List<IUsage>();
            var allIdRefs = new List<IKrlIdentifierReference>();

            // Zugriffe innerhalb der aktuellen Src Datei finden
            var functions = module.SourceFile.GetFunctions();
            foreach (var function in functions)
            {
                if (!function.SymbolTable.ContainsDeclaration(identifierDeclaration.Identifier.Name))
                {
                    var refs = function.GetIdReferences(identifierDeclaration.Identifier.Name).ToList();
                    allIdRefs.AddRange(refs);
                }
            }

            // The sort runs once over the whole list, so references from different functions
            // interleave by position, unlike in ComputeGlobalUsage.
            SortReferences(allIdRefs);

            string path = module.SourcePath;

            foreach (var idRef in allIdRefs)
            {
                var line = idRef.Line;
                var column = idRef.Column;
                var lineText = fileAccess.GetText(path, line);

                var usage = new Usage(path, line, column, lineText, idRef.Name.Length)
                {
                    AccessMode = this.ComputeAccessMode(idRef)
                };

                usages.Add(usage);
            }

            // Zugriffe innerhalb der .dat Datei finden
            var datRefs = module.DeclarationList.GetArrayInitializations(identifierDeclaration.Identifier.Name)
                             .Select(x => x.IdentifierReference).ToList();

            // The .dat path is built by appending to the module path, for example "prog" becomes
            // "prog.dat".
            string datPath = module.Path + ".dat";

            SortReferences(datRefs);

            foreach (var idRef in datRefs)
            {
                int line = idRef.Line;
                int column = idRef.Column;
                var text = fileAccess.GetText(datPath, line);
                var usage = new Usage(datPath, line, column, text, idRef.Name.Length)
                {
                    AccessMode = this.ComputeAccessMode(idRef)
                };

                usages.Add(usage);
            }

            return usages;
        }

        /// <summary>
        /// The first finder whose CanFindUsages accepts the context wins, so a context accepted by
        /// two finders always goes to the earlier one. Each finder is created anew per call, and
        /// module and model are used only by the fallback.
        /// </summary>
        private IFindUsagesResult ComputeUsagesInternal(IKrlModule module, IKrlModel model, IRefactoringContext context)
        {
            var frameUsageFinder = new FrameUsageFinder(this.fileAccess);

            if (frameUsageFinder.CanFindUsages(context))
            {
                return frameUsageFinder.FindUsages(context);
            }

            var functionUsageFinder = new FunctionUsageFinder(this.fileAccess);

            if (functionUsageFinder.CanFindUsages(context))
            {
                return functionUsageFinder.FindUsages(context);
            }

            var variableUsageFinder = new VariableUsageFinder(this.fileAccess);

            if (variableUsageFinder.CanFindUsages(context))
            {
                return variableUsageFinder.FindUsages(context);
            }


            // keep old search logic for signals, ...
            return FindUsagesWithOldWay(module, model, context);
        }

        private IFindUsagesResult FindUsagesWithOldWay(IKrlModule module, IKrlModel model, IRefactoringContext context)
        {
            // The comparison is exact, including the leading dot and the letter case. In these
            // files a local declaration in the function at the caret line wins over a global
            // variable of the same name.
            if (context.DocumentType == ".src" || context.DocumentType == ".sub")
            {
                var function = module.SourceFile.GetFunction(context.Line);
                if (function != null)
                {
                    if (function.SymbolTable.ContainsDeclaration(context.CurrentWord))
                    {
                        return new FindUsagesResult(ComputeLocalUsages(function, context.CurrentWord).ToArray(), context.CurrentWord);
                    }

                    var globalVariableDeclaration = model.GetGlobalVariableDeclaration(context.CurrentWord);
                    if (globalVariableDeclaration != null)
                    {
                        return new FindUsagesResult(ComputeGlobalUsage(model, globalVariableDeclaration).ToArray(), context.CurrentWord);
                    }
                }
            }

            // Without a local or global match above, the module's own declaration decides the
            // scope: global means the whole model, inside a function means that function, and
            // anything else means module scope.
            var varDecl = module.GetVariableDeclaration(context.CurrentWord) as IIdentifierDeclaration;
            if (varDecl != null)
            {
                var dataTypeDeclaration = varDecl as IKrlDeclarationWithDataType;
                if (dataTypeDeclaration != null && dataTypeDeclaration.Global)
                {
                    return new FindUsagesResult(ComputeGlobalUsage(model, varDecl).ToArray(), context.CurrentWord);
                }

                var function = varDecl.GetParentNode<IKrlFunction>();
                if (function != null)
                {
                    return new FindUsagesResult(ComputeLocalUsages(function, varDecl.Identifier.Name).ToArray(),
                        context.CurrentWord);
                }

                var declarationUsage = CreateUsage(varDecl);

                // The declaration is forced to Declaration mode here, since CreateUsage sets that
                // mode only for signal declarations.
                declarationUsage.AccessMode = AccessMode.Declaration;

                var usages = this.ComputeModuleUsage(module, varDecl);

                // The declaration goes ahead of the sorted source and .dat blocks.
                usages.Insert(0, declarationUsage);

                return new FindUsagesResult(usages.ToArray(), context.CurrentWord);
            }

            // A word with no declaration yields the shared Empty, not NotSupported.
            return FindUsagesResult.Empty;
        }

        /// <summary>
        /// Places the usage at the identifier's line and column in the file that GetPath returns,
        /// with the identifier's name length as its length.
        /// </summary>
        private Usage CreateUsage(IIdentifierDeclaration identifierDeclaration)
        {
            var path = identifierDeclaration.GetPath();
            var line = identifierDeclaration.Identifier.Line;
            var column = identifierDeclaration.Identifier.Column;
            var lineText = this.fileAccess.GetText(path, line);
            var usage = new Usage(path, line, column, lineText, identifierDeclaration.Identifier.Name.Length);

            if (identifierDeclaration is IKrlSignalDeclaration)
            {
                usage.AccessMode = AccessMode.Declaration;
            }

            return usage;
        }

        /// <summary>
        /// The path the caller passes decides both the file the line text is read from and where
        /// the usage points.
        /// </summary>
        private Usage CreateUsage(IKrlIdentifierReference reference, string path)
        {
            var line = reference.Line;
            var column = reference.Column;
            var lineText = this.fileAccess.GetText(path, line);
            var usage = new Usage(path, line, column, lineText, reference.Name.Length)
            {
                AccessMode = ComputeAccessMode(reference)
            };

            return usage;
        }
    }
}
