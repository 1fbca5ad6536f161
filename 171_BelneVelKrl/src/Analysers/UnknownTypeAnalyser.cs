/*
 * Reports variable declarations in .dat files whose data type is not known. Analyse returns at
 * once for other files, sends $config.dat to AnalyseConfigDat and sends every other data file to
 * AnalyseDatFile. Both skip declarations without a data type and base types, and both report
 * UnknownType when the type itself is marked unknown. For $config.dat, known types not declared in
 * that same file are also looked up in the model's TypeCache. A missing type gives UnknownType,
 * and a type found in a file that SpecialModules.IsOperateSrc rejects gives InvisibleType.
 */
using System;
using System.Collections.Generic;

using BelneVel.Krl;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

    #region UnknownTypeAnalyserClass



    public class UnknownTypeAnalyser : BackgroundAnalyser
    {

        #region Constructors



        public UnknownTypeAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(UnknownType, AnalyserResultType.Error);
            // Both ids default to Error.
            defaultIds.Add(InvisibleType, AnalyserResultType.Error);
        }

        #endregion


        #region Properties


        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }

        #endregion


        #region Methodes



        public override void Analyse(KrlModel model, Module module)
        {
            if (!CallPath.EndsWith(".dat", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // Any path ending in $config.dat takes this branch, whatever folder it is in, and the
            // comparison ignores case.
            if (CallPath.EndsWith("$config.dat", System.StringComparison.InvariantCultureIgnoreCase))
            {
                AnalyseConfigDat(model, module);
            }
            else
            {
                AnalyseDatFile(module.DeclarationList);
            }
        }


        private void AnalyseDatFile(DeclarationList declarationList)
        {
            foreach (var item in declarationList.GetVariableDeclarations())
            {
                // Only declarations that carry a data type are examined; others fail the cast and
                // are skipped.
                DeclarationWithDataType decl = item.Declaration as DeclarationWithDataType;
                if (decl != null)
                {
                    DataType dataType = decl.Type;
                    if (dataType != null)
                    {
                        // Base types are never reported; only other types reach the unknown check.
                        if (!(dataType is BaseDataType))
                        {
                            String typeName = dataType.GetName();

                            if (dataType.IsUnknown())
                            {
                                AnalyserResult result = new AnalyserResult(this, UnknownType);
                                // The result points at the type name in the declaration, not at
                                // the variable.
                                result.Line = dataType.ParsedFromLine;
                                result.Column = dataType.ParsedFromColumn;
                                result.Length = typeName.Length;
                                result.Message = string.Format(AnalyserResources.UnknownDataType, typeName);
                                result.ResultType = GetResultType(UnknownType);
                                // CallPath is the result path because the analysed .dat file is
                                // the file being reported on.
                                result.Path = CallPath;
                                AddResult(result);
                            }
                        }
                    }
                }
            }
        }

        private void AnalyseConfigDat(KrlModel model, Module module)
        {
            foreach (var item in module.DeclarationList.GetVariableDeclarations())
            {
                DeclarationWithDataType decl = item.Declaration as DeclarationWithDataType;
                if (decl != null)
                {
                    DataType dataType = decl.Type;
                    if (dataType != null)
                    {
                        if (!(dataType is BaseDataType))
                        {
                            String typeName = dataType.GetName();

                            if (dataType.IsUnknown())
                            {
                                AnalyserResult result = new AnalyserResult(this, UnknownType);
                                result.Line = dataType.ParsedFromLine;
                                result.Column = dataType.ParsedFromColumn;
                                result.Length = typeName.Length;
                                result.Message = string.Format(AnalyserResources.UnknownDataType, typeName);
                                result.ResultType = GetResultType(UnknownType);
                                result.Path = CallPath;
                                AddResult(result);
                            }
                            else
                            {
                                // The model's TypeCache tells whether the type exists and in which
                                // file it is declared.
                                TypeCache tc = model.TypCache;
                                //
                                // wir müssen noch prüfen ob der Typ überhaupt in Bearbeitung ist. Ein Bildschirm der im
                                // $config.dat definiert ist und noch nicht angelegt wird ist ja noch unbekannt.
                                //
                                if (!IsDeclaredInThisFile(tc, typeName))
                                {
                                    // Reached only for types declared in some file other than the
                                    // one analysed.
                                    TypeInfo ti = tc.GeTypeInfo(typeName);

                                    // Exists false means the cache knows no file declaring the
                                    // type.
                                    if (!ti.Exists)
                                    {
                                        AnalyserResult result = new AnalyserResult(this, UnknownType);
                                        result.Line = dataType.ParsedFromLine;
                                        result.Column = dataType.ParsedFromColumn;
                                        result.Length = typeName.Length;
                                        result.Message = string.Format(AnalyserResources.UnknownDataType, typeName);
                                        result.ResultType = GetResultType(UnknownType);
                                        result.Path = CallPath;
                                        AddResult(result);
                                    }
                                    else
                                    {
                                        // A type that exists but is declared in a file
                                        // IsOperateSrc rejects is reported as invisible, and the
                                        // message names that file.
                                        if (!SpecialModules.IsOperateSrc(ti.FilePath))
                                        {
                                            AnalyserResult result = new AnalyserResult(this, InvisibleType);
                                            result.Line = dataType.ParsedFromLine;
                                            result.Column = dataType.ParsedFromColumn;
                                            result.Length = typeName.Length;
                                            result.Message = string.Format(AnalyserResources.InvisibleDataType, typeName, ti.FilePath);
                                            result.ResultType = GetResultType(InvisibleType);
                                            result.Path = CallPath;
                                            AddResult(result);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// True when the TypeCache records typeName under CallPath.
        /// </summary>
        private bool IsDeclaredInThisFile(TypeCache types, string typeName)
        {
            return types.Contains(CallPath, typeName);
        }




        #endregion

        private const string UnknownType = "UnknownType";
        /// <summary>
        /// Second result id, raised only from AnalyseConfigDat.
        /// </summary>
        private const string InvisibleType = "InvisibleType";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

    }

    #endregion


}
