/*
 * Checks the data types named in declarations and reports three ids: UnknownType, InvisibleType
 * and MissingDeclKeyword. Analyse dispatches by file. A file ending in $config.dat gets the
 * fullest check: unknown types, types missing from the model's type cache, and types that exist
 * only in a file SystemModule.IsOperate rejects. Other .dat files get only the unknown-type check.
 * Source files check the leading declarations of each function, either for an unknown type or for
 * a missing DECL keyword on a type from a non-system module. Only the source path calls
 * IsSuppressed itself.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.Analysers
{
    public class UnknownTypeAnalyser : BackgroundAnalyser
    {
        internal const string InvisibleType = "InvisibleType";

        internal const string MissingDeclKeyword = "MissingDeclKeyword";

        internal const string UnknownType = "UnknownType";

        /// <summary>
        /// UnknownType also carries the Unknown flag; the other two ids default to Error alone.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds = new Dictionary<string, AnalyserResultType>
        {
            {UnknownType, AnalyserResultType.Error | AnalyserResultType.Unknown},
            {InvisibleType, AnalyserResultType.Error},
            {MissingDeclKeyword, AnalyserResultType.Error},
        };

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(IKrlModule module, string filePath)
        {
            if (KrlExtensions.IsDatFile(filePath))
            {
                // The suffix match ignores case, so any path ending in $config.dat takes the
                // config path.
                if (filePath.EndsWith("$config.dat", System.StringComparison.InvariantCultureIgnoreCase))
                    AnalyseConfigDat(module, filePath);
                else
                    AnalyseDatFile(module.DeclarationList, filePath);
            }
            else
            {
                foreach (var function in module.SourceFile.GetFunctions())
                    AnalyseFunction(function, filePath);
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        public override object Clone()
        {
            return new UnknownTypeAnalyser();
        }

        /// <summary>
        /// Unwraps one array level to its element type and returns any other type unchanged. Only
        /// the config path uses it, so an array of a custom type is judged by that custom type
        /// there.
        /// </summary>
        private static IKrlDataType GetDataType(IKrlDataType dataType)
        {
            if (dataType is IKrlArrayType arrayType)
                return arrayType.ElementType;

            return dataType;
        }

        /// <summary>
        /// Lazily yields the variable declarations at the top of a function body. It stops at the
        /// first statement that is neither a declaration nor an empty line, so declarations after
        /// executable code are not yielded.
        /// </summary>
        private static IEnumerable<IVariableDeclaration> GetDeclarationStatements(IKrlFunction function)
        {
            foreach (var statement in function.Statements)
            {
                if (statement is IVariableDeclaration variableDeclaration)
                    yield return variableDeclaration;

                if (!(statement is IKrlDeclaration || statement is IKrlEmptyLine))
                    break;
            }
        }

        /// <summary>
        /// True for a base type or an array whose element type is a base type; only one array level
        /// is inspected.
        /// </summary>
        private static bool IsBaseTypeOrArray(IKrlDataType dataType)
        {
            if (dataType is BaseDataType)
                return true;

            if (dataType is IKrlArrayType arrayType)
                if (arrayType.ElementType is BaseDataType)
                    return true;

            return false;
        }

        private void AnalyseConfigDat(IKrlModule module, string filePath)
        {
            // OfType keeps only the declarations that carry a data type; the others are ignored.
            var declarations = from decl in module.DeclarationList.OfType<DeclarationWithDataType>()
                               select decl;

            foreach (var decl in declarations)
            {
                var type = GetDataType(decl.Type);

                if (type == null)
                    continue;
                // Base types need no lookup; after unwrapping, an array of a base type is skipped
                // as well.
                if (type is BaseDataType)
                    continue;

                var typeName = type.GetName();

                // A type already marked unknown is reported at once, without consulting the type
                // cache.
                if (type.IsUnknown())
                {
                    var result = new AnalyserResult(this, UnknownType)
                    {
                        Line = type.Line,
                        Column = type.Column,
                        Length = typeName.Length,
                        Message = string.Format(AnalyserResources.UnknownDataType, typeName),
                        Path = filePath,
                        Node = decl,
                    };

                    AddResult(result);
                }
                else
                {
                    var types = module.Model.TypeCache;
                    // A type declared in this same file needs no cache lookup and produces no
                    // result.
                    var declaredInThisFile = IsDeclaredInThisFile(types, typeName, filePath);

                    if (!declaredInThisFile)
                    {
                        var typeInfo = types.GeTypeInfo(typeName);

                        // A cache miss gives UnknownType, and continue skips the visibility check
                        // for that declaration.
                        if (!typeInfo.Exists)
                        {
                            var result = new AnalyserResult(this, UnknownType)
                            {
                                Line = type.Line,
                                Column = type.Column,
                                Length = typeName.Length,
                                Message = string.Format(AnalyserResources.UnknownDataType, typeName),
                                Path = filePath,
                                Node = decl,
                            };

                            AddResult(result);
                            continue;
                        }

                        // The type exists, but its file fails IsOperate, so InvisibleType names
                        // that file; unlike the other results, this one sets no Node.
                        if (!SystemModule.IsOperate(typeInfo.FilePath))
                        {
                            var result = new AnalyserResult(this, InvisibleType)
                            {
                                Line = type.Line,
                                Column = type.Column,
                                Length = typeName.Length,
                                Message = string.Format(AnalyserResources.InvisibleDataType, typeName, typeInfo.FilePath),
                                Path = filePath
                            };

                            AddResult(result);
                        }
                    }
                }
            }
        }

        private void AnalyseDatFile(IDeclarationList declarationList, string filePath)
        {
            var declarations = from decl in declarationList.OfType<DeclarationWithDataType>()
                               select decl;

            foreach (var decl in declarations)
            {
                // Unlike the config path, the declared type is used without unwrapping arrays, and
                // only IsUnknown is tested, with no cache lookup.
                var type = decl.Type;
                if (type == null)
                    continue;
                if (type is BaseDataType)
                    continue;

                var typeName = type.GetName();

                if (type.IsUnknown())
                {
                    // Here Node is the type itself rather than the declaration.
                    var result = new AnalyserResult(this, UnknownType)
                    {
                        Line = type.Line,
                        Column = type.Column,
                        Length = typeName.Length,
                        Message = string.Format(AnalyserResources.UnknownDataType, typeName),
                        Path = filePath,
                        Node = type
                    };

                    AddResult(result);
                }
            }
        }

        private void AnalyseFunction(IKrlFunction function, string filePath)
        {
            foreach (var statement in GetDeclarationStatements(function))
            {
                var dataType = statement.Type;

                // Base types and arrays of base types can be neither unknown nor missing DECL, so
                // they are skipped.
                if (IsBaseTypeOrArray(dataType))
                    continue;

                // An unknown type is reported as UnknownType; a known type is checked for the DECL
                // keyword instead. Each id's suppression is checked separately.
                if (dataType.IsUnknown())
                {
                    if (!IsSuppressed(UnknownType))
                    {
                        var typeName = dataType.GetName();

                        var result = new AnalyserResult(this, UnknownType)
                        {
                            Line = dataType.Line,
                            Column = dataType.Column,
                            Length = typeName.Length,
                            Message = string.Format(AnalyserResources.UnknownDataType, typeName),
                            Path = filePath,
                            Node = statement
                        };

                        AddResult(result);
                    }
                }
                else
                {
                    if (!IsSuppressed(MissingDeclKeyword))
                        CheckForDeclKeyword(statement);
                }
            }
        }

        /// <summary>
        /// Reports only when the type belongs to a module, that module is not a system module, and
        /// the declaration lacks DECL. Length runs from the type's Column to its EndColumn, and the
        /// path comes from the node rather than from the analysed file path.
        /// </summary>
        private void CheckForDeclKeyword(IVariableDeclaration variableDeclaration)
        {
            var dataType = variableDeclaration.Type;
            var dataTypeModule = dataType.Module;

            if (dataTypeModule == null)
                return;
            if (dataTypeModule.IsSystemModule())
                return;
            if (variableDeclaration.Decl)
                return;

            var result = new AnalyserResult(this, MissingDeclKeyword)
            {
                Line = variableDeclaration.Line,
                Column = variableDeclaration.Column,
                Length = dataType.EndColumn - dataType.Column,
                Message = AnalyserResources.MissingDeclKeyword,
                Path = variableDeclaration.GetPath(),
                Node = variableDeclaration
            };
            result.Userdata.Add("VariableDeclaration", variableDeclaration);

            AddResult(result);
        }

        /// <summary>
        /// Asks the type cache whether this exact file declares the type name.
        /// </summary>
        private bool IsDeclaredInThisFile(IKrlTypeCache types, string typeName, string filePath)
        {
            return types.Contains(filePath, typeName);
        }
    }
}
