/*
 * Reports variables declared more than once, and declarations that shadow public declarations of
 * other modules, in either the .dat part or the source part of a module. Analyse first builds a
 * case-insensitive map of identifiers from the public declaration lists of the module's other
 * modules. It then passes that map to the .dat path or to the per-function source path, chosen by
 * the file extension. Repeats inside one symbol table entry become local DuplicateDeclaration
 * results. A clash with the map becomes HiddenDeclaration, or DuplicateDeclaration when both
 * modules are system modules; a function variable that also exists in the module's own declaration
 * list is reported as DuplicateDeclaration or HiddenDeclaration, and a variable named like its
 * module function as VariableEqualsFunctionName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    [System.Runtime.InteropServices.Guid("088E53A1-BD53-442A-9CD7-4AFFD2A7C8A6")]
    public class DuplicateDeclarationAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Message ids that serve both as result keys and as suppression names; the constructor
        /// maps each one to its default severity.
        /// </summary>
        internal const string HiddenDeclaration = "HiddenDeclaration";
        internal const string DuplicateDeclaration = "DuplicateDeclaration";
        internal const string VariableEqualsFunctionName = "VariableEqualsFunctionName";

        /// <summary>
        /// Default severity per message id, filled once in the constructor and returned unchanged
        /// by DefaultResultTypes.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;


        public DuplicateDeclarationAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>();
            // Duplicates and variables named like their function are errors by default, while
            // shadowing a declaration of another module is only a suggestion.
            this.defaultIds.Add(DuplicateDeclaration, AnalyserResultType.Error);
            this.defaultIds.Add(VariableEqualsFunctionName, AnalyserResultType.Error);
            this.defaultIds.Add(HiddenDeclaration, AnalyserResultType.Suggestion);
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                // Returns the analyser's own dictionary, not a copy, so a caller that writes to it
                // changes the defaults of this instance.
                return this.defaultIds;
            }
        }

        public override void Analyse(IKrlModule module, string filePath)
        {
            // The map of other modules' public declarations is rebuilt on every call, whichever
            // file kind is analysed, because both paths compare against it.
            Dictionary<string, IKrlIdentifier> globalStore = this.CreateGlobalStore(module);

            // The extension of filePath decides which half of the module is checked, so each call
            // covers only one half.
            if (filePath.IsDatFile())
            {
                // analyse .dat file
                this.AnalyseDatFile(module.DatFile, globalStore);
            }
            else
            {
                // analyse .src file
                this.AnalyseSourceFile(module.SourceFile, globalStore);
            }
        }

        private void AnalyseDatFile(IDatFile datFile, Dictionary<string, IKrlIdentifier> globalDeclarations)
        {
            // A .dat file without a declaration list has nothing to compare.
            if (datFile.DeclarationList is null)
            {
                return;
            }

            bool duplicateSuppressed = this.IsSuppressed(DuplicateDeclaration);
            bool hiddenWarningSuppressed = this.IsSuppressed(HiddenDeclaration);

            // The .dat checks can only produce DuplicateDeclaration and HiddenDeclaration results,
            // so when both are switched off the symbol walk is skipped entirely.
            if (duplicateSuppressed && hiddenWarningSuppressed)
            {
                return;
            }

            IEnumerable<SymbolTableEntry> globals = datFile.DeclarationList.SymbolTable.Where(x => x.Declarations.Count > 0);

            foreach (SymbolTableEntry entry in globals)
            {
                this.CheckForDuplicateInDatFile(entry, globalDeclarations, duplicateSuppressed, hiddenWarningSuppressed);
            }
        }

        private void CheckForDuplicateInDatFile(SymbolTableEntry symbol, Dictionary<string, IKrlIdentifier> globalDeclarations, bool suppressDuplicateDeclaration, bool hiddenGlobalWarningSuppressed)
        {
            // Takes the first declaration of the entry; FirstOrDefault yields null for an entry
            // without declarations, and the null check below turns that into a silent return.
            IKrlIdentifier secondIdentifier = symbol.Declarations.FirstOrDefault();

            if (symbol.Declarations.Count > 1 && !suppressDuplicateDeclaration)
            {
                // Last instance is iterated, so all others are duplicated
                this.ReportLocalDuplicate(symbol);
                return;
            }

            if (secondIdentifier is null)
            {
                return;
            }

            // The name is lower-cased to match the keys made by CreateGlobalStore, so VAR1 here
            // meets var1 declared in another module.
            if (globalDeclarations.TryGetValue(secondIdentifier.Name.ToLowerInvariant(), out IKrlIdentifier otherIdentifier))
            {
                // private declaration in .Sys and public declaration in .Sys is allowed (we assume the .Src part uses private declaration, but we do not check)
                // we only do a syntactic analyse and cannot determine which declaration is used (in a .Src file)
                if (secondIdentifier.Module.IsSystemModule() && otherIdentifier.Module.IsSystemModule())
                {
                    // Besides the analyser-wide switch, the comment attached to this declaration
                    // can suppress the result.
                    if (!suppressDuplicateDeclaration && !this.IsSuppressed(this.GetComment(secondIdentifier), DuplicateDeclaration))
                    {
                        // An array access on one side and none on the other leads to no result.
                        if (secondIdentifier.IsArrayAccess != otherIdentifier.IsArrayAccess)
                        {
                            return;
                        }

                        // The result points at the declaration in this module's .dat file and
                        // stores the other module's identifier under Duplicate, with IsLocal
                        // false, which sets it apart from a repeat within one file.
                        AnalyserResult result = new AnalyserResult(this, DuplicateDeclaration)
                        {
                            Line = secondIdentifier.Line,
                            Column = secondIdentifier.Column,
                            Length = secondIdentifier.Name.Length,
                            Message = string.Format(AnalyserResources.DuplicateDeclaration, secondIdentifier.Name),
                            Path = secondIdentifier.Module.DatPath,
                            Node = secondIdentifier
                        };

                        result.Userdata["IsLocal"] = false;
                        result.Userdata["Duplicate"] = otherIdentifier;

                        this.AddResult(result);
                    }
                }
                else
                {
                    // Unless both modules are system modules, the clash becomes a
                    // HiddenDeclaration, and ReportHiddenDeclaration checks it again against the
                    // analyser-wide switch and this declaration's comment.
                    if (!hiddenGlobalWarningSuppressed)
                    {
                        this.ReportHiddenDeclaration(globalDeclarations, secondIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// FileType.All makes the analyser run for every file kind, and Analyse branches on the
        /// path.
        /// </summary>
        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        /// <summary>
        /// A clone is a fresh instance with the constructor's defaults; no field of this instance
        /// is passed on.
        /// </summary>
        public override object Clone()
        {
            return new DuplicateDeclarationAnalyser();
        }

        private void AnalyseForFunctionNameUsage(IKrlModule module, IKrlFunction function)
        {
            // Only module functions are checked for a variable carrying the function's name.
            if (!function.IsModuleFunction)
            {
                return;
            }

            // Looks up the function's own name in its local symbol table and reports each
            // declaration found there; only that declaration's comment can suppress a result.
            if (function.SymbolTable.TryGetSymbol(function.Name, out ISymbolTableEntry entry))
            {
                foreach (IKrlIdentifier identifier in entry.Declarations)
                {
                    if (!this.IsSuppressed(GetComment(identifier), VariableEqualsFunctionName))
                    {
                        AnalyserResult result = new AnalyserResult(this, VariableEqualsFunctionName)
                        {
                            Line = identifier.Line,
                            Column = identifier.Column,
                            Length = identifier.Name.Length, 
                            Message = AnalyserResources.VariableEqualsFunctionName,
                            Path = module.SourcePath,
                            Node = identifier
                        };

                        this.AddResult(result);
                    }
                }

            }
        }

        private void AnalyseFunction(IKrlFunction function, Dictionary<string, IKrlIdentifier> globalDeclarations, bool suppressDuplicateDeclaration)
        {
            // The name-usage rule runs before the per-symbol checks, for every function, including
            // those it then ignores.
            this.AnalyseForFunctionNameUsage(function.Module, function);

            // The module's own declaration list is the table that AnalyseSymbol compares each
            // function-level variable against.
            ISymbolTable declarationSymbolTable = function.Module.DeclarationList.SymbolTable;
            IEnumerable<SymbolTableEntry> variables = function.SymbolTable.Where(e => e.Declarations.Count > 0);

            foreach (SymbolTableEntry symbol in variables)
            {
                this.AnalyseSymbol(function, globalDeclarations, suppressDuplicateDeclaration, symbol, declarationSymbolTable);
            }
        }

        private void AnalyseSymbol(IKrlFunction function, Dictionary<string, IKrlIdentifier> globalDeclarations, bool suppressDuplicateDeclaration, SymbolTableEntry symbol, ISymbolTable declarationSymbolTable)
        {
            // Repeats inside one function are reported as local duplicates and are not compared
            // further.
            if (symbol.Declarations.Count > 1)
            {
                // Last instance is iterated, so all others are duplicated
                if (!suppressDuplicateDeclaration)
                {
                    this.ReportLocalDuplicate(symbol);
                }
            }
            else
            {
                // A single declaration is compared first with the module's own declaration list.
                // Only if no entry with declarations exists there is it compared with the public
                // declarations of other modules.
                IKrlIdentifier identifier = symbol.Declarations.First();

                // Search for the symbol globally
                if (declarationSymbolTable.TryGetSymbol(symbol.Name, out ISymbolTableEntry result) && result.Declarations.Count > 0)
                {
                    // Global but not MAIN function
                    if (IsGlobalButNotMainFunction(function))
                    {
                        // This HiddenDeclaration report is gated by the DuplicateDeclaration
                        // switch passed in, while the declaration's comment is checked inside
                        // ReportHiddenDeclaration.
                        if (!suppressDuplicateDeclaration)
                        {
                            this.ReportHiddenDeclaration(result, identifier);
                        }
                    }
                    else if (function.IsModuleFunction)
                    {
                        // only display duplicated declaration if current function is declared in source file
                        // function in .Dat file cannot have declarations yet
                        if (!suppressDuplicateDeclaration)
                        {
                            // In a module function the match is reported as DuplicateDeclaration,
                            // one result per declaration in the module's list; a function that is
                            // neither produces nothing here.
                            this.ReportDuplicateDeclaration(result, identifier);
                        }
                    }
                }
                else
                {
                    // Check for system symbols hiding
                    this.ReportHiddenDeclaration(globalDeclarations, identifier);
                }
            }
        }

        /// <summary>
        /// True only when the function is marked Global and also has a GlobalStatement node.
        /// </summary>
        private static bool IsGlobalButNotMainFunction(IKrlFunction function)
        {
            return function.Global && function.GlobalStatement != null;
        }

        private void ReportHiddenDeclaration(Dictionary<string, IKrlIdentifier> globalDeclarations, IKrlIdentifier identifier)
        {
            // A name missing from the map of other modules yields nothing; the lookup uses the
            // same lower-case keys as CreateGlobalStore.
            if (globalDeclarations.TryGetValue(identifier.Name.ToLowerInvariant(), out var globalIdentifier))
            {
                // A mismatch in IsArrayAccess between the two declarations yields no result, as in
                // the .dat system-module case.
                if (globalIdentifier.IsArrayAccess != identifier.IsArrayAccess)
                {
                    return;
                }

                // The HiddenDeclaration switch is tested here because AnalyseSymbol reaches this
                // overload without testing it.
                if (!this.IsSuppressed(HiddenDeclaration) && !this.IsSuppressed(this.GetComment(identifier), HiddenDeclaration))
                {
                    // The message names the shadowing identifier and the .dat path of the module
                    // that holds the global one.
                    AnalyserResult result = new AnalyserResult(this, HiddenDeclaration)
                    {
                        Line = identifier.Line,
                        Column = identifier.Column,
                        Length = identifier.Name.Length,
                        Message = string.Format(AnalyserResources.HiddenGlobalField, identifier.Name, globalIdentifier.Module.DatPath),
                        Path = identifier.GetPath(),
                        Node = identifier
                    };

                    result.Userdata["IsLocal"] = false;
                    result.Userdata["Duplicate"] = globalIdentifier;

                    this.AddResult(result);
                }
            }
        }

        private void ReportDuplicateDeclaration(ISymbolTableEntry entry, IKrlIdentifier identifier)
        {
            // Emits one result per declaration in the entry. All results sit on the same local
            // identifier but each stores a different Duplicate; two module declarations of X give
            // two results at the local X.
            foreach (IKrlIdentifier duplicate in entry.Declarations)
            {
                // The suppression test depends only on the local identifier, so it gives the same
                // answer on every pass of the loop.
                if (!this.IsSuppressed(this.GetComment(identifier), DuplicateDeclaration))
                {
                    AnalyserResult result = new AnalyserResult(this, DuplicateDeclaration)
                    {
                        Line = identifier.Line,
                        Column = identifier.Column,
                        Length = identifier.Name.Length,
                        Message = string.Format(AnalyserResources.DuplicateDeclarationIdDat, identifier.Name),
                        Path = identifier.Module.SourcePath,
                        Node = identifier
                    };

                    result.Userdata["IsLocal"] = false;
                    result.Userdata["Duplicate"] = duplicate;

                    this.AddResult(result);
                }
            }
        }

        private void ReportHiddenDeclaration(ISymbolTableEntry entry, IKrlIdentifier identifier)
        {
            // Same shape as ReportDuplicateDeclaration, but under the HiddenDeclaration id and
            // with the DuplicateDeclarationIdDat message text; only the comment, not the
            // analyser-wide HiddenDeclaration switch, is tested.
            foreach (IKrlIdentifier duplicate in entry.Declarations)
            {
                if (!this.IsSuppressed(this.GetComment(identifier), HiddenDeclaration))
                {
                    AnalyserResult result = new AnalyserResult(this, HiddenDeclaration);
                    result.Line = identifier.Line;
                    result.Column = identifier.Column;
                    result.Length = identifier.Name.Length;
                    result.Message = string.Format(AnalyserResources.DuplicateDeclarationIdDat, identifier.Name);
                    result.Path = identifier.Module.SourcePath;
                    result.Node = identifier;

                    result.Userdata["IsLocal"] = false;
                    result.Userdata["Duplicate"] = duplicate;

                    this.AddResult(result);
                }
            }
        }

        private void ReportLocalDuplicate(SymbolTableEntry symbol)
        {
            // Skip First, it is the first occurence of this variable
            foreach (IKrlIdentifier thisDeclaration in symbol.Declarations.Skip(1))
            {
                // A suppressing comment skips only its own declaration; the others are still
                // reported, so three declarations yield up to two results.
                if (this.IsSuppressed(this.GetComment(thisDeclaration), DuplicateDeclaration))
                {
                    continue;
                }

                AnalyserResult result = new AnalyserResult(this, DuplicateDeclaration)
                {
                    Line = thisDeclaration.Line,
                    Column = thisDeclaration.Column,
                    Length = thisDeclaration.Name.Length,
                    Message = string.Format(AnalyserResources.DuplicateDeclaration, thisDeclaration.Name),
                    Path = thisDeclaration.GetPath(),
                    Node = thisDeclaration
                };

                // IsLocal true, with Duplicate set to the reported declaration itself, marks a
                // repeat within one symbol table entry.
                result.Userdata["IsLocal"] = true;
                result.Userdata["Duplicate"] = thisDeclaration;

                this.AddResult(result);
            }
        }

        private void AnalyseSourceFile(ISourceFile sourceFile, Dictionary<string, IKrlIdentifier> globalDeclarations)
        {
            // Only the DuplicateDeclaration switch is read up front; the HiddenDeclaration switch
            // is tested later, inside ReportHiddenDeclaration for the map of other modules.
            bool suppressDuplicateDeclaration = this.IsSuppressed(DuplicateDeclaration);

            foreach (IKrlFunction function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function, globalDeclarations, suppressDuplicateDeclaration);
            }
        }

        private Dictionary<string, IKrlIdentifier> CreateGlobalStore(IKrlModule module)
        {
            Dictionary<string, IKrlIdentifier> dictionary = new Dictionary<string, IKrlIdentifier>();

            // Only other modules whose declaration list is public contribute to the map.
            foreach (IDeclarationList list in module.GetOtherModules().Where(m => m.DeclarationList.Public).Select(m => m.DeclarationList))
            {
                foreach (IKrlIdentifier global in list.SymbolTable.SelectMany(d => d.Declarations))
                {
                    // Only declarations whose parent is an IIdentifierDeclaration enter the map,
                    // and the map stores that parent's Identifier.
                    if (global.Parent is IIdentifierDeclaration declaration)
                    {
                        // Assigning through the indexer lets a later module overwrite an earlier
                        // one with the same name in any casing. Foo in module A and FOO in module
                        // B leave only B's identifier under foo.
                        dictionary[declaration.Identifier.Name.ToLowerInvariant()] = declaration.Identifier;
                    }
                }
            }

            return dictionary;
        }
    }
}
