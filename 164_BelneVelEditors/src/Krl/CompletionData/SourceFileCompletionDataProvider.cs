/*
 * Supplies code completion for a KRL source file on top of KrlCompletionDataProvider.
 * ProvideDataOverride routes each request in order: struc aggregate completion first, then
 * file-root keywords, nothing inside a function signature, type names after a scope change, and
 * otherwise keywords, base data types and what the function at the caret can see. Variable lookup
 * walks symbol tables outward from the function, through the module's data list, to public data
 * lists of other modules. Types declared in the module's data file are cached in datFileTypes. The
 * provider subscribes to the module's Changed event once the module is loaded and clears that
 * cache whenever the data file changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.CodeCompletion;
using JetBrains.Annotations;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.CompletionData
{
    public class SourceFileCompletionDataProvider : KrlCompletionDataProvider
    {
        #region Fields

        /// <summary>
        /// Filled lazily by DatFileTypes; null means not yet built, or invalidated by
        /// OnModuleChanged.
        /// </summary>
        private IList<ICompletionData> datFileTypes;

        /// <summary>
        /// Matches DEFFCT in any letter case at the end of the text, optionally followed by
        /// whitespace, so both 'DefFct' and 'DEFFCT ' match.
        /// </summary>
        private readonly Regex deffctRegex = new Regex(@"(D|d)(E|e)(F|f)(F|f)(C|c)(T|t)\s*$");

        #endregion Fields

        #region Construction

        public SourceFileCompletionDataProvider([NotNull] IKrlModelManager krlModelManager, string filePath)
            : base(krlModelManager, filePath)
        {
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Built once from every type in the module's declaration list (the filter accepts all of
        /// them) and stored as an array, so later reads reuse it until the data file changes.
        /// </summary>
        protected IEnumerable<ICompletionData> DatFileTypes =>
            datFileTypes ?? (datFileTypes = GetTypeCompletionData(Module.DeclarationList, td => true).ToArray());

        #endregion Properties

        #region Methods

        public IEnumerable<VariableCompletionData> GetVariableCompletionData(
            IKrlFunction function, SearchScope scope)
        {
            return this.GetVariableCompletionData(function, scope, null);
        }

        /// <summary>
        /// Yields one entry per symbol that has at least one declaration, taken from its first
        /// declaration. A given filter receives the identifier's parent cast to
        /// IIdentifierDeclaration, which is null when the parent is another kind of node. A name
        /// present in several tables is yielded once per table.
        /// </summary>
        public IEnumerable<VariableCompletionData> GetVariableCompletionData(
            IKrlFunction function, SearchScope scope, Predicate<IIdentifierDeclaration> filter)
        {
            foreach (ISymbolTable symbolTable in GetSymbolTables(function, scope))
            {
                foreach (SymbolTableEntry entry in symbolTable.Where(e => e.Declarations.Count > 0))
                {
                    IKrlIdentifier krlIdentifier = entry.Declarations[0];
                    if (krlIdentifier == null)
                        continue;

                    if (filter != null && !filter(krlIdentifier.Parent as IIdentifierDeclaration))
                        continue;

                    yield return new VariableCompletionData(krlIdentifier);
                }
            }
        }

        /// <summary>
        /// Removes the handler attached in OnModuleLoaded, so module changes no longer reach this
        /// provider.
        /// </summary>
        protected override void DisposeOverride()
        {
            if (Module != null)
            {
                Module.Changed -= OnModuleChanged;
            }
        }

        protected override void OnModuleLoaded()
        {
            if (Module != null)
            {
                Module.Changed += OnModuleChanged;
            }
        }

        /// <summary>
        /// A period, typed as a key or seen as the last character, switches to members of the struc
        /// before the dot. A # yields nothing. Otherwise keywords, base data types and source-file
        /// entries are combined in that order.
        /// </summary>
        protected IEnumerable<ICompletionData> ProvideAllCompletion(IKrlModule module, CompletionContext info)
        {
            if (info.LastKeyPressed == Key.OemPeriod || info.LastChar == '.')
            {
                foreach (ICompletionData structMemberData in GetStrucMemberCompletionData(info))
                    yield return structMemberData;
            }
            else if (info.LastChar != '#')
            {
                if (info.LastKeyPressed == Key.Oem2)
                    yield break; // Insert comment "// "

                foreach (KeywordCompletionData data in GetKeywordCompletionData())
                    yield return data;

                foreach (BaseDataType dataType in BaseDataType.GetAll())
                    yield return new BaseDataTypeCompletionData(dataType);

                foreach (ICompletionData data in GetCompletionDataForSrcFile(module, info))
                    yield return data;
            }
        }

        /// <summary>
        /// Aggregate context is tested before scope, so struc component completion takes precedence
        /// even at file root. Exceptions raised while choosing and building the result are written
        /// to the trace and replaced by an empty array.
        /// </summary>
        protected override IEnumerable<ICompletionData> ProvideDataOverride(
            CompletionScope scope, CompletionContext context)
        {
            try
            {
                int filterStart;
                if (IsInsideAggregate(context.StringBeforeCaret, out filterStart))
                {
                    StrucInfo strucInfo = GetStrucInfo(context.StringBeforeCaret, filterStart, Module);
                    if (strucInfo.IsValid())
                    {
                        // The components already written on the caret line from filterStart are
                        // gathered and passed along with the struc info.
                        HashSet<string> usedComponents = GetUsedComponents(context.CaretLine, filterStart);
                        return ProvideStrucCompletionData(strucInfo, usedComponents, Module);
                    }
                }

                if (scope.Equals(Scopes.FileRoot))
                {
                    return ProvideDataForFileRoot(context);
                }

                if (scope.Equals(Scopes.FunctionSignature))
                {
                    // No completions are offered inside a function signature.
                    return new ICompletionData[0];
                }

                if (context.CompletionType == CompletionType.ScopeChange)
                {
                    return ProvideDataForScopeChange(context);
                }

                return ProvideAllCompletion(Module, context);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return new ICompletionData[0];
            }
        }

        private static IEnumerable<KeywordCompletionData> GetKeywordCompletionData()
        {
            foreach (KeywordCompletionData data in KeywordCompletionData.GetAll())
                yield return data;
        }

        /// <summary>
        /// Serves as the filter for IF conditions: only declarations whose data type equals
        /// BaseDataType.Bool pass, and untyped or other declarations are rejected.
        /// </summary>
        private bool BooleanVariables(IIdentifierDeclaration declaration)
        {
            var dataTypedItem = declaration as IKrlDeclarationWithDataType;
            if (dataTypedItem == null)
                return false;

            return BaseDataType.Bool.Equals(dataTypedItem.Type);
        }

        private IEnumerable<ICompletionData> GetCompletionDataForSrcFile(IKrlModule module, CompletionContext info)
        {
            // Module may be null here. Outside any function, nothing is offered.
            IKrlFunction function = module?.SourceFile.GetFunction(info.LineNumber);
            if (function == null)
                yield break;

            // After IF only boolean variables are offered, and all other categories are skipped.
            if ("IF".Equals(info.FirstWordInLine, StringComparison.InvariantCultureIgnoreCase))
            {
                // search for variables
                foreach (
                    VariableCompletionData variableData in
                        GetVariableCompletionData(function, SearchScope.File, BooleanVariables))
                    yield return variableData;
                yield break;
            }

            // search for variables
            foreach (VariableCompletionData variableData in GetVariableCompletionData(function, SearchScope.File))
                yield return variableData;

            // search for visible enum type declarations
            var extEnumDeclarations = function.GetVisibleEnumDeclarations();
            foreach (IKrlEnumDeclaration krlEnumDeclaration in extEnumDeclarations)
            {
                if (krlEnumDeclaration == null)
                    continue;

                yield return new EnumTypeCompletionData(krlEnumDeclaration);
            }

            // search in DAT file for Extended Function Declaration
            foreach (ICompletionData functionData in GetExtDeclarationFunctions(module, function))
                yield return functionData;

            // search for imported function declarations in the model
            var extFunctionDeclarations = Module.Model.GetDeclarations<IKrlExternalFunctionPointer>();
            foreach (IKrlExternalFunctionPointer krlExternalFunctionPointer in extFunctionDeclarations)
            {
                if (krlExternalFunctionPointer == null)
                    continue;

                yield return new FunctionCompletionData(krlExternalFunctionPointer.Function, function);
            }

            // search for functions in the SRC file
            foreach (IKrlFunction krlFunction in module.SourceFile.GetFunctions())
            {
                if (krlFunction == null)
                    continue;

                yield return new FunctionCompletionData(krlFunction, function);
            }

            // search for SUB modules with main functions
            foreach (IKrlModule subModule in module.Model.GetModules())
            {
                // Skips the current module and any module without a main function, so each other
                // module adds at most its main function.
                if (module.Equals(subModule) || subModule.SourceFile?.MainFunction == null)
                    continue;

                yield return new FunctionCompletionData(subModule.SourceFile?.MainFunction, function);
            }

            foreach (ICompletionData data in ProvideTypeCompletionData())
                yield return data;
        }

        /// <summary>
        /// Yields a function entry for each external function pointer or external function in the
        /// data file's declaration list; without a data file or declaration list, nothing is
        /// yielded.
        /// </summary>
        private static IEnumerable<ICompletionData> GetExtDeclarationFunctions(
            IKrlModule module, IKrlFunction function)
        {
            if (module.HasDatFile() && module.DatFile.DeclarationList != null)
            {
                foreach (IKrlDeclaration declaration in module.DatFile.DeclarationList)
                {
                    var externalFunctionPointer = declaration as IKrlExternalFunctionPointer;
                    if (externalFunctionPointer != null)
                        yield return new FunctionCompletionData(externalFunctionPointer.Function, function);

                    var externalFunction = declaration as IKrlExternalFunction;
                    if (externalFunction != null)
                        yield return new FunctionCompletionData(externalFunction.Function, function);
                }
            }
        }

        /// <summary>
        /// Resolves the word before the dot and stops at the first hit. It checks declarations in
        /// the function at the caret line, then the module's declaration list, then the symbol
        /// tables of public declaration lists in other modules with a data file, returning the
        /// first declaration's parent. It returns null outside a function or when nothing matches.
        /// </summary>
        private IKrlDeclaration GetDeclaration(CompletionContext context)
        {
            IKrlFunction function = Module.SourceFile.GetFunction(context.LineNumber);
            if (function == null)
                return null;

            IKrlDeclaration declaration = function.GetDeclaration(context.FilterText);
            if (declaration != null)
                return declaration;

            declaration = Module.DeclarationList.GetDeclaration<IIdentifierDeclaration>(context.FilterText);
            if (declaration != null)
                return declaration;

            foreach (IKrlModule m in Module.Model.GetModules().Where(m => !Equals(m, Module) && m.HasDatFile()))
            {
                IDeclarationList publicDeclarationList = m.DeclarationList;
                ISymbolTableEntry symbolTableEntry;
                if (publicDeclarationList.Public &&
                    publicDeclarationList.SymbolTable.TryGetSymbol(context.FilterText, out symbolTableEntry) &&
                    symbolTableEntry.Declarations.Count > 0)
                    return symbolTableEntry.Declarations[0].Parent as IKrlDeclaration;
            }

            return null;
        }

        /// <summary>
        /// A custom struc type is looked up as a struc visible from the enclosing function, or from
        /// the enclosing declaration list when there is no function. A built-in struc type gets a
        /// declaration built from that type. Untyped and non-struc declarations give null.
        /// </summary>
        private IKrlStrucDeclaration GetReferencedStruc(IKrlDeclaration declaration)
        {
            var dataTypedItem = declaration as IKrlDeclarationWithDataType;
            if (dataTypedItem == null)
                return null;

            var customDataType = dataTypedItem.Type as CustomDataType;
            if (customDataType != null)
            {
                if (!customDataType.IsStruc())
                    return null;

                IKrlFunction func = declaration.GetParentNode<IKrlFunction>();

                return func != null
                    ? func.GetVisibleStrucDeclaration(customDataType.Name)
                    : declaration.GetParentNode<IDeclarationList>()
                        ?.GetVisibleStrucDeclaration(customDataType.Name);
            }

            var baseDataType = dataTypedItem.Type as BaseDataType;
            if (baseDataType != null && baseDataType.IsStruc())
            {
                return StatementBuilder.CreateStrucDeclaration().FromType(baseDataType).Build();
            }

            return null;
        }

        private IEnumerable<ICompletionData> GetStrucMemberCompletionData(CompletionContext info)
        {
            IKrlDeclaration declaration = GetDeclaration(info);
            if (declaration == null)
                yield break;

            IKrlStrucDeclaration structDeclaration = GetReferencedStruc(declaration);
            if (structDeclaration != null)
            {
                foreach (StrucMemberCompletionData data in StrucMemberCompletionData.FromStruct(structDeclaration))
                    yield return data;
            }
        }

        /// <summary>
        /// Tables come innermost first: the function's own table, then the module's data list for
        /// Module or File scope, then every other module's public data list for File scope only.
        /// Any other SearchScope value yields only the function table.
        /// </summary>
        private IEnumerable<ISymbolTable> GetSymbolTables(IKrlFunction function, SearchScope scope)
        {
            yield return function.SymbolTable;
            if (scope == SearchScope.Module && function.HasModule && function.Module.HasDatFile())
            {
                yield return function.Module.DeclarationList.SymbolTable;
            }

            if (scope == SearchScope.File)
            {
                if (function.HasModule && function.Module.HasDatFile())
                {
                    yield return function.Module.DeclarationList.SymbolTable;
                }

                foreach (
                    IKrlModule m in function.Module.Model.GetModules().Where(m => m.HasDatFile() && !Equals(m, function.Module)))
                {
                    IDeclarationList publicDeclarationList = m.DeclarationList;
                    if (publicDeclarationList.Public)
                    {
                        yield return publicDeclarationList.SymbolTable;
                    }
                }
            }
        }

        /// <summary>
        /// Only data file changes invalidate the cached types; the next read of DatFileTypes
        /// rebuilds them.
        /// </summary>
        private void OnModuleChanged(object sender, KrlModuleChangedEventArgs e)
        {
            if (e.DatFileChanged)
            {
                datFileTypes = null;
            }
        }

        /// <summary>
        /// After DEFFCT a return type follows, so only type names are offered. Otherwise the four
        /// block keywords are offered when the line's first word does not contain DEF, so a first
        /// word such as ENDDEF also suppresses them.
        /// </summary>
        private IEnumerable<ICompletionData> ProvideDataForFileRoot(CompletionContext context)
        {
            if (deffctRegex.IsMatch(context.FilterText))
            {
                foreach (ICompletionData data in ProvideTypeCompletionData())
                    yield return data;

                yield break;
            }

            if (context.FirstWordInLine.IndexOf("DEF", StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                yield return new KeywordCompletionData("DEF");
                yield return new KeywordCompletionData("DEFFCT");
                yield return new KeywordCompletionData("END");
                yield return new KeywordCompletionData("ENDFCT");
            }
        }

        /// <summary>
        /// Type names are offered directly after DECL or DEFFCT; every other scope change yields
        /// nothing.
        /// </summary>
        private IEnumerable<ICompletionData> ProvideDataForScopeChange(CompletionContext context)
        {
            if (context.FilterText.Equals("DECL", StringComparison.InvariantCultureIgnoreCase) ||
                context.FilterText.Equals("DEFFCT", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (ICompletionData data in ProvideTypeCompletionData())
                    yield return data;
            }
            else if (context.FirstWordInLine.Equals("DECL", StringComparison.InvariantCultureIgnoreCase))
            {
                bool filterText = context.FilterText.Equals("DECL", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Built-in types come first, then this module's cached data file types, then global types
        /// from other modules whose data file is public.
        /// </summary>
        private IEnumerable<ICompletionData> ProvideTypeCompletionData()
        {
            foreach (ICompletionData data in BuildInTypes)
                yield return data;

            foreach (ICompletionData data in DatFileTypes)
                yield return data;

            // search for public types in other modules
            foreach (
                IKrlModule subModule in Module.GetOtherModules(m => m.HasPublicDatFile()))
            {
                foreach (ICompletionData data in GetTypeCompletionData(subModule.DeclarationList, td => td.Global))
                    yield return data;
            }
        }

        #endregion Methods
    }
}
