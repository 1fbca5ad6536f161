/*
 * Checks every RETURN inside functions that declare a return type against that type.
 * CheckStatements descends through every statement holder, so returns nested in blocks are
 * reached. A return without a value is an error. For enum return types, an assignable expression
 * is accepted outright, and a non-assignable enum constant is reported as a missing member.
 * Otherwise the expression's resulting type is compared with the declared one: int into real
 * passes, real into int is a warning, any other known difference is an error.
 */
using System.Collections.Generic;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    public class ReturnTypeAnalyser : BackgroundAnalyser
    {
        private const string MissingReturnValue = "MissingReturnValue";
        private const string EnumMemberNotFound = "EnumMemberNotFound";
        private const string InvalidReturnValue = "InvalidReturnValue";
        private const string ReturnValueLossesData = "ReturnValueLossesData";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ReturnTypeAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { MissingReturnValue, AnalyserResultType.Error },
                { EnumMemberNotFound, AnalyserResultType.Error},
                { InvalidReturnValue, AnalyserResultType.Error},
                { ReturnValueLossesData, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(KrlModel model, Module module)
        {
            foreach(var function in module.GetFunctions())
            {
                if(function.Type != null)
                {
                    AnalyseFunction(function);
                }
            }
        }

        private void AnalyseFunction(Function function)
        {
            // The function's own Type is passed down unchanged as the expected type for every
            // nested return.
            CheckStatements(function.Statements, function.Type, function.Module);
        }

        private void CheckStatements(IEnumerable<Statement> statements, DataType expectedType, Module module)
        {
            foreach (var statement in statements)
            {
                var statementHolder = statement as IStatementHolder;
                // Holders are searched recursively before the statement itself is tested as a
                // Return, so returns at any nesting depth are checked.
                if (statementHolder != null)
                {
                    CheckStatements(statementHolder.GetStatements(), expectedType, module);
                }
                var @return = statement as Return;
                if(@return != null)
                {
                    if (@return.Expression == null)
                    {
                        AddResult(new AnalyserResult(this, MissingReturnValue)
                        {
                            Line = @return.ParsedFromLine,
                            Column = @return.ParsedFromColumn,
                            Path = statement.Module.Path + ".src",
                            ResultType = GetResultType(MissingReturnValue),
                            Message = string.Format(AnalyserResources.ReturnValueMissing, expectedType.ToKrl())
                        });
                        // Without an expression there is nothing to type-check, so the remaining
                        // checks are skipped.
                        continue;
                    }
                    var expectedCustomType = expectedType as CustomDataType;
                    if(expectedCustomType != null && expectedCustomType.Type == KnownCustomTypes.Enum)
                    {
                        // An assignable expression ends the check for this return, so no type
                        // comparison follows.
                        if (expectedCustomType.IsAssignableFrom(@return.Expression))
                        {
                            continue;
                        }
                        // Only enum constants get the member-not-found error. Other non-assignable
                        // expressions fall through to the general type comparison below.
                        if (@return.Expression.IsEnumConstant())
                        {
                            AddResult(new AnalyserResult(this, EnumMemberNotFound)
                            {
                                Line = @return.Expression.ParsedFromLine,
                                Column = @return.Expression.ParsedFromColumn,
                                Path = statement.Module.Path + ".src",
                                ResultType = GetResultType(EnumMemberNotFound),
                                Message = "Enum member not found"
                            });
                            continue;
                        }
                    }
                    // The expected type is passed into GetResultingType along with the expression.
                    var resultingType = @return.Expression.GetResultingType(expectedType);
                    // Results are produced only when the resulting type is known and differs from
                    // the expected one. A null or unknown type never produces a result.
                    if (resultingType != null && !resultingType.Equals(DataType.Unknown) && !(expectedType.Equals(resultingType)))
                    {
                        // Example: a REAL function returning 1 passes silently, an INT function
                        // returning 1.5 gets the data-loss warning, and returning a BOOL from an
                        // INT function is an error.
                        if(expectedType.Equals(BaseDataType.Real) && resultingType.Equals(BaseDataType.Int))
                        {
                            //Int to real is done automatically
                        }
                        else if(resultingType.Equals(BaseDataType.Real) && expectedType.Equals(BaseDataType.Int))
                        {
                            AddResult(new AnalyserResult(this, ReturnValueLossesData)
                            {
                                Line = @return.Expression.ParsedFromLine,
                                Column = @return.Expression.ParsedFromColumn,
                                Path = statement.Module.Path + ".src",
                                ResultType = GetResultType(ReturnValueLossesData),
                                Message = string.Format(AnalyserResources.ReturnValueLossesData, resultingType.ToKrl(), expectedType.ToKrl())
                            });
                        }
                        else
                        {
                            AddResult(new AnalyserResult(this, InvalidReturnValue)
                            {
                                Line = @return.Expression.ParsedFromLine,
                                Column = @return.Expression.ParsedFromColumn,
                                Path = statement.Module.Path + ".src",
                                ResultType = GetResultType(InvalidReturnValue),
                                Message = string.Format(AnalyserResources.InvalidReturnValueType, expectedType.ToKrl(), resultingType.ToKrl())
                            });
                        }
                    }
                }
            }
        }       
    }
}
