/*
 * Reports identifiers longer than 24 characters as NameToLong errors. Analyse first checks whether
 * the whole analyser is suppressed. For source and sub files it then walks each function, checking
 * the function's own name and every symbol in that function's symbol table. For other files it
 * checks only the symbol table of the module's declaration list. Before each result is added, the
 * comment attached to the function or declaration is checked, so a single occurrence can be
 * suppressed without silencing the rest.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Analyser for too long identifiers.
    /// </summary>
    public class SymbolNameLengthAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Result ID used for the default severity entry, for every suppression check and for each
        /// reported result.
        /// </summary>
        internal const string NameToLong = "NameToLong";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolNameLengthAnalyser"/> class.
        /// </summary>
        public SymbolNameLengthAnalyser()
        {
            // The single ID maps to Error by default. The dictionary is rebuilt on every
            // constructor call, so each clone gets its own.
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { NameToLong, AnalyserResultType.Error },
            };
        }

        /// <summary>
        /// Gets the default result types.
        /// </summary>
        /// <value>
        /// The default result types.
        /// </value>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        /// <summary>
        /// Analyses the specified module.
        /// </summary>
        /// <param name="module">The module to analyse.</param>
        /// <param name="filePath">The file path.</param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            if (this.IsSuppressed(NameToLong))
            {
                return;
            }

            // Source and sub files hold function bodies with their own symbol tables. Any other
            // file is checked through its declaration list alone.
            if (filePath.IsSrcOrSubFile())
            {
                foreach (var function in module.SourceFile.GetFunctions())
                {
                    this.AnalyseFunction(function, filePath);
                    this.AnalyseSymbols(function.SymbolTable, filePath);
                }
            }
            else
            {
                this.AnalyseSymbols(module.DeclarationList.SymbolTable, filePath);
            }
        }

        private void AnalyseFunction(IKrlFunction function, string filePath)
        {
            string name = function.Name;
            // The limit is strict: a 24-character name passes and a 25-character name is reported.
            if (name.Length > 24)
            {
                if (this.IsSuppressed(this.GetComment(function), NameToLong))
                {
                    return;
                }

                // The position takes the function's line but the column of its identifier, and the
                // length covers the whole name, so the marked span starts at the name.
                var result = new AnalyserResult(this, NameToLong)
                {
                    Line = function.Line,
                    Column = function.Id.Column,
                    Length = name.Length,
                    Message = string.Format(AnalyserResources.NameToLong, name),
                    Path = filePath,
                    Node = function
                };

                this.AddResult(result);
            }
        }

        private void AnalyseSymbols(ISymbolTable symbolTable, string filePath)
        {
            // Symbols with no declarations are dropped. Each remaining symbol is reported at its
            // declaration sites, not at its uses.
            var symbols = symbolTable.Where(e => e.Declarations.Count > 0 && e.Name.Length > 24);
            foreach (var symbol in symbols)
            {
                // A symbol declared more than once yields one result per declaration, and a
                // suppression comment on one declaration skips only that one.
                foreach (var identifier in symbol.Declarations)
                {
                    if (this.IsSuppressed(this.GetComment(identifier), NameToLong))
                    {
                        continue;
                    }

                    var result = new AnalyserResult(this, NameToLong)
                    {
                        Line = identifier.Line,
                        Column = identifier.Column,
                        Length = identifier.Name.Length,
                        Message = string.Format(AnalyserResources.NameToLong, identifier.Name),
                        Path = filePath,
                        Node = identifier
                    };

                    this.AddResult(result);
                }
            }
        }

        /// <summary>
        /// Gets the type of the analyser.
        /// </summary>
        /// <returns>The FileTypes enum value for this analyser.</returns>
        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        /// <summary>
        /// Returns a new instance of the IAnalyser implementation.
        /// </summary>
        public override object Clone()
        {
            // No state is carried over; the new instance starts with a fresh default dictionary.
            return new SymbolNameLengthAnalyser();
        }
    }
}
