/*
 * Reports declarations whose names start with "$" as warnings under the SystemNameUsed id, and
 * skips files that SystemModule identifies as system modules. Analyse chooses which symbol tables
 * to scan. For src or sub paths it takes one table per function in the module's source file, and
 * for any other path it takes the module's declaration list. AnalyseSymbolTable then emits one
 * result per declaring identifier, unless a comment suppresses it. Each result's Userdata carries
 * the old name, the new name, the module and the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class NamingConventionsAnalyser : BackgroundAnalyser
    {
        internal const string SystemNameUsed = "SystemNameUsed";
        /// <summary>
        /// Maps the single message id to its default severity, exposed through DefaultResultTypes.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public NamingConventionsAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { SystemNameUsed, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(IKrlModule module, string filePath)
        {
            // When the id is suppressed globally, the method returns before any symbol table is
            // read.
            if (IsSuppressed(SystemNameUsed))
            {
                return;
            }

            if (filePath.IsSrcOrSubFile())
            {
                IEnumerable<IKrlFunction> functions = module.SourceFile.GetFunctions();
                foreach (IKrlFunction function in functions)
                {
                    AnalyseSymbolTable(function.SymbolTable, filePath);
                }
            }
            else
            {
                AnalyseSymbolTable(module.DeclarationList.SymbolTable, filePath);
            }
        }

        private void AnalyseSymbolTable(ISymbolTable symbolTable, string filePath)
        {
            // Entries with no declarations are left out, so only declared "$" names are reported,
            // never their uses.
            IEnumerable<SymbolTableEntry> entries = symbolTable.Where(e => e.Declarations.Count > 0 && e.Name.StartsWith("$"));
            foreach (SymbolTableEntry entry in entries)
            {
                // A name declared more than once yields one result per declaring identifier.
                foreach (IKrlIdentifier identifier in entry.Declarations)
                {
                    if (IsSuppressed(GetComment(identifier), SystemNameUsed))
                    {
                        continue;
                    }

                    var result = new AnalyserResult(this, SystemNameUsed)
                    {
                        Line = identifier.Line,
                        Column = identifier.Column,
                        Length = identifier.Name.Length,
                        Message = AnalyserResources.SystemNameUsed,
                        Path = filePath,
                        Node = identifier
                    };
                    // TrimStart removes every leading '$', so "$speed" gives "speed" and "$$x"
                    // gives "x".
                    result.Userdata.Add("NewName", identifier.Name.TrimStart('$'));
                    result.Userdata.Add("OldName", identifier.Name);
                    result.Userdata.Add("Module", identifier.Module);
                    result.Userdata.Add("Model", identifier.Module.Model);
                    AddResult(result);
                }
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }
        protected internal override bool CanAnalyseOverride(string filePath)
        {
            // Paths that SystemModule.IsSystemModule accepts are excluded, even though
            // GetAnalyserType admits all file types.
            return !SystemModule.IsSystemModule(filePath);
        }        
        public override object Clone()
        {
            return new NamingConventionsAnalyser();
        }
    }
}
