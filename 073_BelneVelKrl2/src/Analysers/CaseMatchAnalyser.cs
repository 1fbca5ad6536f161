/*
 * Reports identifier references whose spelling differs from their declaration's spelling, using
 * the CaseMismatch id with Suggestion as its default severity. Analyse picks one of two walks. For
 * a data file of a module that has one, it checks the module's declaration list. Otherwise it
 * checks each function's symbol table in the module's source file, using the module's declaration
 * list for names the function does not declare itself. Each finding records the reference's
 * position, plus Userdata keys such as SuppressCommentLine, messageId and Root, and is passed to
 * the inherited AddResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class CaseMatchAnalyser : BackgroundAnalyser
    {
        #region Fields

        /// <summary>
        /// Message id for every result this analyser reports, for its suppression checks and as the
        /// only key in the default severity table.
        /// </summary>
        internal const string CaseMismatch = "CaseMismatch";
        /// <summary>
        /// Maps each message id to its default severity; built once per instance in the
        /// constructor.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        #endregion Fields

        #region Constructors

        public CaseMatchAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
                {
                    { CaseMismatch, AnalyserResultType.Suggestion }
                };
        }

        #endregion Constructors

        #region Properties

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                // Returns the field itself, not a copy, so a caller that changes the dictionary
                // changes this instance's defaults.
                return defaultIds;
            }
        }

        #endregion Properties

        #region Methods

        public override void Analyse(IKrlModule module, string filePath)
        {
            // When the id is suppressed as a whole, neither walk runs and no results are produced.
            if (IsSuppressed(CaseMismatch))
            {
                return;
            }

            // Both conditions must hold: a dat path whose module reports no dat file is handled by
            // the source-file walk instead.
            if (filePath.IsDatFile() && module.HasDatFile())
            {
                AnalyseFromDatFile(module, filePath);
            }
            else
            {
                AnalyseFromSourceFile(module, filePath);
            }
        }

        public override FileType GetAnalyserType()
        {
            // Requested for every file type, so Analyse decides per file which walk applies.
            return FileType.All;
        }
        #endregion Methods

        public override object Clone()
        {
            // Returns a fresh analyser with its own default table; nothing from this instance is
            // carried over.
            return new CaseMatchAnalyser();
        }

        /// <summary>
        /// For each module-level symbol table entry, the first declaration gives the spelling that
        /// every reference listed under that entry is compared with.
        /// </summary>
        private void AnalyseFromDatFile(IKrlModule module, string filePath)
        {
            foreach (var declaration in module.DeclarationList.SymbolTable)
            {
                IKrlIdentifier identifierdInDat = declaration.Declarations.FirstOrDefault();
                // Entries without a declaration are skipped, as are entries whose declaration
                // comment suppresses CaseMismatch, which silences all references to that name.
                if (identifierdInDat == null || IsSuppressed(GetComment(identifierdInDat), CaseMismatch))
                {
                    continue;
                }

                foreach (var reference in declaration.References)
                {
                    // Ordinal, case-sensitive comparison: a reference written COUNTER against a
                    // declaration Counter is reported, while identical spelling is not.
                    if (reference.Name != identifierdInDat.Name)
                    {
                        // The highlight covers the reference as written, and the message is
                        // formatted with the reference's own spelling.
                        var result = new AnalyserResult(this, CaseMismatch)
                                         {
                                             Line = reference.Line,
                                             Column = reference.Column,
                                             Length = reference.Name.Length,
                                             Message = string.Format(AnalyserResources.CaseMissmatch, reference.Name),
                                             Path = filePath,
                                             Node = reference
                                         };

                        // Ties the result to the declaration line, and sets Root to the
                        // declaration's parent node; the source-file branches store the
                        // declaration itself as Root.
                        result.Userdata["SuppressCommentLine"] = identifierdInDat.Line;
                        result.Userdata["messageId"] = CaseMismatch;
                        result.Userdata["Root"] = identifierdInDat.Parent;
                        AddResult(result);
                    }
                }
            }
        }

        private void AnalyseFromSourceFile(IKrlModule module, string filePath)
        {
            // Each function is checked separately against its own symbol table.
            foreach (var function in module.SourceFile.GetFunctions())
            {
                AnalyseFunction(module, filePath, function);
            }
        }

        /// <summary>
        /// For each symbol used in the function, the spelling to compare against comes from the
        /// function's own declaration when there is one, otherwise from the module's declaration
        /// list; a symbol found in neither is skipped.
        /// </summary>
        private void AnalyseFunction(IKrlModule module, string filePath, IKrlFunction function)
        {
            foreach (var symbol in function.SymbolTable)
            {
                var declarationInSrc = symbol.Declarations.FirstOrDefault();
                if (null != declarationInSrc)
                {
                    // A suppression comment on the local declaration silences every reference to
                    // it.
                    if (IsSuppressed(GetComment(declarationInSrc), CaseMismatch))
                    {
                        continue;
                    }

                    foreach (var reference in symbol.References)
                    {
                        if (!reference.Name.Equals(declarationInSrc.Name))
                        {
                            // The message uses the declaration's spelling; Userdata records both
                            // spellings, the file, the declaration's parent, the module and its
                            // model, next to the keys shared with the dat walk.
                            var result = new AnalyserResult(this, CaseMismatch)
                            {
                                Line = reference.Line,
                                Column = reference.Column,
                                Length = reference.Name.Length,
                                Message = string.Format(AnalyserResources.CaseMissmatch, declarationInSrc.Name),
                                Path = filePath,
                                Node = reference
                            };
                            result.Userdata.Add("IdName", reference.Name);
                            result.Userdata.Add("DeclarationName", declarationInSrc.Name);
                            result.Userdata.Add("Path", filePath);
                            result.Userdata.Add("Declaration", declarationInSrc.Parent);
                            result.Userdata.Add("Module", module);
                            result.Userdata.Add("Model", module.Model);
                            result.Userdata["SuppressCommentLine"] = declarationInSrc.Line;
                            result.Userdata["messageId"] = CaseMismatch;
                            result.Userdata["Root"] = declarationInSrc;
                            AddResult(result);
                        }
                    }
                }
                else
                {
                    // Reached when the function has no local declaration for the name, so
                    // references to module-level variables are compared with the declaration in
                    // the module's declaration list.
                    ISymbolTableEntry varInDat;
                    if (!function.Module.DeclarationList.SymbolTable.TryGetSymbol(symbol.Name, out varInDat))
                    {
                        continue;
                    }

                    // A suppression comment is checked for a declaration found this way, as in
                    // the in-function branch above.
                    declarationInSrc = varInDat.Declarations.FirstOrDefault();
                    // An entry found this way but holding no declaration is skipped as well.
                    if (declarationInSrc == null || IsSuppressed(GetComment(declarationInSrc), CaseMismatch))
                    {
                        continue;
                    }

                    foreach (var reference in symbol.References)
                    {
                        if (!reference.Name.Equals(declarationInSrc.Name))
                        {
                            // Same result fields as the local branch; only the Path entry in
                            // Userdata differs.
                            var result =
                                new AnalyserResult(
                                    this,
                                    CaseMismatch)
                                {
                                    Line
                                        =
                                        reference
                                        .Line,
                                    Column
                                        =
                                        reference.Column,
                                    Length
                                        =
                                        reference
                                        .Name
                                        .Length,
                                    Message
                                        =
                                        string
                                        .Format(
                                            AnalyserResources
                                                .CaseMissmatch,
                                            declarationInSrc
                                                .Name),
                                    Path =
                                        filePath,
                                    Node =
                                        reference
                                };
                            result.Userdata.Add(
                                "IdName",
                                reference.Name);
                            result.Userdata.Add(
                                "DeclarationName",
                                declarationInSrc.Name);
                            // Points to the module's dat file, where the declaration lives, while
                            // the result's own Path remains the file being analysed.
                            result.Userdata.Add(
                                "Path",
                                module.DatPath);
                            result.Userdata.
                                Add(
                                    "Declaration",
                                    declarationInSrc.Parent);
                            result.Userdata.Add(
                                "Module",
                                module);
                            result.Userdata.Add(
                                "Model",
                                module.Model);
                            result.Userdata[
                                    "SuppressCommentLine"]
                                =
                                declarationInSrc
                                    .Line;
                            result.Userdata[
                                    "messageId"] =
                                CaseMismatch;
                            result.Userdata["Root"]
                                =
                                declarationInSrc;
                            AddResult(result);
                        }
                    }
                }
            }
        }
    }
}
