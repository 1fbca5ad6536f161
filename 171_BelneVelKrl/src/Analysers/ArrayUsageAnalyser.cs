/*
 * Checks how references to a declared identifier use array indexing. For a declaration with a
 * preset, any reference without an indexer is reported unless the declared type is STRING, and
 * these findings are filed under the module's .dat path. For a declaration without a preset, an
 * indexed reference gets one finding per missing index expression unless the type is CHAR, and an
 * unindexed reference is reported as missing its indexer. Both of these findings go under the .src
 * path.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    /// <summary>
    ///     <para>Determines wrong usages of arrays.</para>
    /// </summary>
    public class ArrayUsageAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// This is the sole message id, so both kinds of array problem share one configurable
        /// severity.
        /// </summary>
        private const string ArrayProblem = "ArrayProblem";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ArrayUsageAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                {ArrayProblem, AnalyserResultType.Error}
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }

        public override void Analyse(KrlModel model, Module module)
        {
        }

        private void AnalyseAllIdReferences(Module module, DeclarationWithPreset withPreset)
        {
            // Each reference to the declared id in the module is checked on its own, so one
            // declaration can yield many findings.
            var references = module.GetIdReferences(withPreset.Id);
            foreach (var reference in references)
            {
                // A STRING declared with a preset may be referenced whole; a null Type counts as
                // non-STRING and is still reported.
                if (!reference.IsArrayAccess && (withPreset.Type == null || !withPreset.Type.Equals(BaseDataType.String)))
                {
                    // Points at the reference's name and files the finding under the module's .dat
                    // path rather than .src.
                    AnalyserResult result = new AnalyserResult(this, ArrayProblem)
                                                        {
                                                            Line = reference.ParsedFromLine,
                                                            Column = reference.ParsedFromColumn,
                                                            Length = reference.Name.Length,
                                                            Message = "Invalid usage of an array. Indexer is missing",
                                                            ResultType = GetResultType(ArrayProblem),
                                                            Path = reference.Module.Path + ".dat"
                                                        };
                    AddResult(result);
                }
            }
        }

        private void AnalyseAllIdReferences(Module module, DeclarationWithoutPreset withoutPreset)
        {
            var references = module.GetIdReferences(withoutPreset.Id);
            foreach (var reference in references)
            {
                if (reference.IsArrayAccess)
                {
                    // Indexed CHAR declarations are skipped; a null Type counts as non-CHAR, so
                    // those references are checked.
                    if (withoutPreset.Type == null || !withoutPreset.Type.Equals(BaseDataType.Char))
                    {
                        foreach (var expression in reference.Indices)
                        {
                            // A null entry in Indices is reported as a missing index expression,
                            // and each null adds its own finding, so two nulls give two results at
                            // the same position.
                            if (expression == null)
                            {
                                // The finding starts right after the name: a name at column 5 with
                                // length 3 gives column 8. No Length is set, so it stays 0.
                                int column = reference.ParsedFromColumn + reference.Name.Length;
                                AnalyserResult result = new AnalyserResult(this, ArrayProblem)
                                                                    {
                                                                        Line = reference.ParsedFromLine,
                                                                        Column = column,
                                                                        Message = "Index expression is missing",
                                                                        ResultType = GetResultType(ArrayProblem),
                                                                        Path = reference.Module.Path + ".src"
                                                                    };
                                AddResult(result);
                            }
                        }
                    }
                }
                else
                {
                    // Any reference without an indexer is reported here, whatever its declared
                    // type.
                    AnalyserResult result = new AnalyserResult(this, ArrayProblem)
                                                        {
                                                            Line = reference.ParsedFromLine,
                                                            Column = reference.ParsedFromColumn,
                                                            Length = reference.Name.Length,
                                                            Message = "Invalid usage of an array. Indexer is missing",
                                                            ResultType = GetResultType(ArrayProblem),
                                                            Path = reference.Module.Path + ".src"
                                                        };
                    AddResult(result);
                }
            }
        }
    }
}
