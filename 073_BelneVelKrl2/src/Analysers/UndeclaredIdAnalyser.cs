/*
 * Reports identifiers that are used without a declaration, all under the single result id
 * UndeclaredId. Analyse chooses a path by file kind. For a .dat file it walks the declaration
 * list's symbol table and flags the references of symbols that have no declarations. For other
 * files it walks each function's id references and reports one only when every later check fails:
 * the function's entry has no declarations, the module's own declaration list lacks the name, no
 * other module exports it, and it is not a COPEN channel name. Each result carries context in its
 * Userdata.
 */
using System.Linq;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class UndeclaredIdAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Key used both for suppression and as the result id of every report from this analyser.
        /// </summary>
        internal const string UndeclaredId = nameof(UndeclaredId);

        private readonly Dictionary<string, AnalyserResultType> defaultIds = new Dictionary<string, AnalyserResultType>
        {
            {UndeclaredId, AnalyserResultType.Error | AnalyserResultType.Unknown}
        };

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(IKrlModule module, string filePath)
        {
            // Suppression is checked once here, so neither the .dat path nor the source path runs
            // when the id is suppressed.
            if (IsSuppressed(UndeclaredId))
                return;

            // .dat files are checked only through their declaration list; every other file kind
            // goes through its functions.
            if (KrlExtensions.IsDatFile(filePath))
                AnalyseDeclarationList(module.DeclarationList, filePath);
            else
                AnalyseFunctions(module, filePath);
        }

        public override object Clone()
        {
            return new UndeclaredIdAnalyser();
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        /// <summary>
        /// True when the reference sits inside a Copen node and equals that node's channel name,
        /// ignoring case; AnalyseFunction does not report such names.
        /// </summary>
        private static bool IsChannelName(IKrlIdentifierReference reference)
        {
            var copen = reference.GetParentNode<Copen>();
            return copen != null && string.Equals(copen.ChannelName, reference.Name, System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Any identifier with a Channel ancestor counts as part of a channel declaration, which
        /// AnalyseSymbol treats as a reason to stop reporting.
        /// </summary>
        private static bool ParentIsChannelDeclaration(IKrlIdentifier reference)
        {
            return reference.GetParentNode<Channel>() != null;
        }

        private void AnalyseDeclarationList(IDeclarationList declarationList, string filePath)
        {
            foreach (SymbolTableEntry symbol in declarationList.SymbolTable)
            {
                // Symbols with at least one declaration count as declared; only entries with an
                // empty Declarations list are examined.
                if (symbol.Declarations.Count == 0)
                    AnalyseSymbol(declarationList, filePath, symbol);
            }
        }

        private void AnalyseFunction(IKrlModule module, string filePath, IKrlFunction function)
        {
            // Null references are dropped before the loop because the checks below read
            // reference.Name.
            var references = from reference in function.GetIdReferences()
                             where reference != null
                             select reference;

            foreach (var reference in references)
            {
                ISymbolTableEntry symbolTableEntry;
                // A name missing from the function's symbol table is never reported; only entries
                // that exist with zero declarations go on.
                if (function.SymbolTable.TryGetSymbol(reference.Name, out symbolTableEntry))
                {
                    if (symbolTableEntry.Declarations.Count == 0)
                    {
                        if (!module.DeclarationList.SymbolTable.ContainsDeclaration(reference.Name))
                        {
                            IKrlDeclarationWithModifiers candidate;
                            // On failure, candidate may still hold a non-global declaration found
                            // in another module, which is passed on with the result.
                            if (!ExistsGlobal(module, reference.Name, out candidate))
                            {
                                if (!IsChannelName(reference))
                                {
                                    var result = new AnalyserResult(this, UndeclaredId)
                                    {
                                        Line = reference.Line,
                                        Column = reference.Column,
                                        Length = reference.Name.Length,
                                        Message = string.Format(AnalyserResources.UndeclaredId, reference.Name),
                                        Path = filePath,
                                        Node = reference
                                    };
                                    // Context is stored under fixed string keys; "Candidate" is
                                    // added only when one was found.
                                    result.Userdata.Add("IdReference", reference);
                                    result.Userdata.Add("Function", function);
                                    result.Userdata.Add("DeclarationList", module.DeclarationList);
                                    result.Userdata.Add("Name", reference.Name);
                                    if (candidate != null)
                                        result.Userdata.Add("Candidate", candidate);

                                    AddResult(result);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AnalyseFunctions(IKrlModule module, string filePath)
        {
            foreach (var function in module.SourceFile.GetFunctions())
            {
                AnalyseFunction(module, filePath, function);
            }
        }

        private void AnalyseSymbol(IDeclarationList declarationList, string filePath, SymbolTableEntry symbol)
        {
            foreach (var identifier in symbol.References)
            {
                // This returns rather than continues, so the first reference under an aggregate
                // component ends reporting for the whole symbol, including its later references.
                if (identifier.GetParentNode<AggregateComponent>() != null)
                    return;

                if (ParentIsChannelDeclaration(identifier))
                    return;

                var result = new AnalyserResult(this, UndeclaredId)
                {
                    Line = identifier.Line,
                    Column = identifier.Column,
                    Length = identifier.Name.Length,
                    Message = string.Format(AnalyserResources.UndeclaredId, identifier.Name),
                    Path = filePath,
                    Node = identifier
                };
                result.Userdata.Add("IdReference", identifier);
                result.Userdata.Add("DeclarationList", declarationList);
                result.Userdata.Add("Name", identifier.Name);

                AddResult(result);
            }
        }

        /// <summary>
        /// Scans the other modules that have a .dat file, and the first whose public declaration
        /// list declares the name decides. A system module gives true outright; otherwise the
        /// result is true only if that declaration is marked Global. For example, if module A's
        /// public list declares X without Global, the result is false and candidate is X's
        /// declaration.
        /// </summary>
        private bool ExistsGlobal(IKrlModule startingModule, string identifierName, out IKrlDeclarationWithModifiers candidate)
        {
            candidate = null;

            // The starting module is excluded because AnalyseFunction has already checked its own
            // declaration list.
            var modules = from module in startingModule.Model.GetModules()
                          where !object.Equals(module, startingModule) && module.HasDatFile()
                          select module;

            foreach (var module in modules)
            {
                var declarationList = module.DeclarationList;

                if (declarationList.Public && declarationList.SymbolTable.ContainsDeclaration(identifierName))
                {
                    if (module.IsSystemModule())
                        return true;

                    return declarationList.SymbolTable.TryGetDeclaration(identifierName, out candidate) && candidate.Global;
                }
            }

            return false;
        }
    }
}
