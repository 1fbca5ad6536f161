/*
 * Checks return statements against their function's declared return type. For each function in the
 * module's source file, a function without a return type goes to EnsureNoReturnValue, which
 * reports every Return that carries an expression. A function with a return type goes to
 * CheckStatements, which reports three cases. The first is a return with no expression. The second
 * is a constant enumeration that the enum return type cannot accept. The third is a value whose
 * resulting type is known but neither equals nor is assignable to the expected type. Both walkers
 * recurse into statement holders and also test the holder statement itself.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using System;
using System.Collections.Generic;

namespace BelneVel.Krl2.Analysers
{
    public class ReturnTypeAnalyser : BackgroundAnalyser
    {
        internal const string ReturnValueNotAllowed = "ReturnValueNotAllowed";
        internal const string EnumMemberNotFound = "EnumMemberNotFound";
        internal const string InvalidReturnValue = "InvalidReturnValue";
        internal const string MissingReturnValue = "MissingReturnValue";
        internal const string ReturnValueLossesData = "ReturnValueLossesData";
        /// <summary>
        /// Maps each of the five ids to its default severity; only ReturnValueLossesData defaults
        /// to Warning.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ReturnTypeAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { MissingReturnValue, AnalyserResultType.Error },
                { EnumMemberNotFound, AnalyserResultType.Error },
                { InvalidReturnValue, AnalyserResultType.Error },
                { ReturnValueNotAllowed, AnalyserResultType.Error },
                { ReturnValueLossesData, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(IKrlModule module, string filePath)
        {
            // The module's source file is read directly, so this relies on the file types from
            // GetAnalyserType being src or sub.
            IEnumerable<IKrlFunction> functions = module.SourceFile.GetFunctions();
            foreach (IKrlFunction function in functions)
            {
                if (function.ReturnType == null)
                {
                    EnsureNoReturnValue(function, filePath);
                }
                else
                {
                    AnalyseFunction(function, filePath);
                }
            }
        }

        public override FileType GetAnalyserType() { return FileType.Src | FileType.Sub; }

        public override object Clone() { return new ReturnTypeAnalyser(); }

        private void AnalyseFunction(IKrlFunction function, string filePath)
        {
            CheckStatements(function.Statements, function.ReturnType, filePath);
        }

        private void CheckStatements(IEnumerable<IKrlStatement> statements, IKrlDataType expectedType, string filePath)
        {
            foreach (IKrlStatement statement in statements)
            {
                // There is no else here, so after recursing the same statement is still tested as
                // a return.
                if (statement is IStatementHolder stmtHolder)
                {
                    CheckStatements(stmtHolder.GetStatements(), expectedType, filePath);
                }

                if (statement is IKrlReturn returnStatement)
                {
                    // A bare return in a typed function gets a message naming the expected type in
                    // KRL form, with no Length set.
                    if (returnStatement.Expression == null)
                    {
                        var result = new AnalyserResult(this, MissingReturnValue)
                        {
                            Line = returnStatement.Line,
                            Column = returnStatement.Column,
                            Path = filePath,
                            Message = string.Format(AnalyserResources.ReturnValueMissing, expectedType.ToKrl()),
                            Node = returnStatement
                        };
                        AddResult(result);
                    }
                    else
                    {
                        // For enum return types, an assignable expression skips all further
                        // checks. A constant enumeration that is not assignable is reported as
                        // EnumMemberNotFound, and the continue prevents it from also being
                        // reported as InvalidReturnValue. Any other expression falls through to
                        // the general type check.
                        if (expectedType is CustomDataType cdt && cdt.Type == KnownCustomTypes.Enum)
                        {
                            if (cdt.IsAssignableFrom(returnStatement.Expression))
                            {
                                continue;
                            }
                            else if (returnStatement.Expression.IsConstantEnumeration())
                            {
                                var result = new AnalyserResult(this, EnumMemberNotFound)
                                {
                                    Line = returnStatement.Expression.Line,
                                    Column = returnStatement.Expression.Column,
                                    Path = filePath,
                                    Message = AnalyserResources.EnumMemberNotFound,
                                    Node = returnStatement
                                };
                                AddResult(result);
                                continue;
                            }
                        }
                        // The expected type is passed in so the expression can resolve its type in
                        // that context.
                        var returnedType = returnStatement.Expression.GetResultingType(expectedType);
                        // A null or unknown resulting type is accepted silently, so only a known
                        // and incompatible type is reported.
                        if (returnedType != null && !returnedType.IsUnknown() && !expectedType.Equals(returnedType) && !expectedType.IsAssignableFrom(returnedType))
                        {
                            var result = new AnalyserResult(this, InvalidReturnValue)
                            {
                                Line = returnStatement.Expression.Line,
                                Column = returnStatement.Expression.Column,
                                Length = returnStatement.Expression.EndColumn - returnStatement.Expression.Column,
                                Path = filePath,
                                Message = string.Format(AnalyserResources.InvalidReturnValueType, expectedType.ToKrl(), returnedType.ToKrl()),
                                Node = returnStatement
                            };
                            AddResult(result);
                        }
                    }
                }
            }
        }

        private void EnsureNoReturnValue(IKrlFunction function, string filePath)
        {
            EnsureNoReturnValue(function.Statements, filePath);
        }

        private void EnsureNoReturnValue(IEnumerable<IKrlStatement> statements, string filePath)
        {
            foreach (IKrlStatement statement in statements)
            {
                if (statement is IStatementHolder statementHolder)
                {
                    EnsureNoReturnValue(statementHolder.GetStatements(), filePath);
                }

                // Matches the concrete Return class, unlike CheckStatements, which matches
                // IKrlReturn.
                if (statement is Return returnStatement && returnStatement.Expression != null)
                {
                    var result = new AnalyserResult(this, ReturnValueNotAllowed)
                    {
                        Line = returnStatement.Expression.Line,
                        Column = returnStatement.Expression.Column,
                        Path = filePath,
                        Message = AnalyserResources.ReturnValueNotAllowed,
                        Node = returnStatement.Expression
                    };
                    // The result is placed on the expression, while the enclosing Return statement
                    // is kept in Userdata.
                    result.Userdata["ReturnStatement"] = returnStatement;
                    AddResult(result);
                }
            }
        }
    }
}
