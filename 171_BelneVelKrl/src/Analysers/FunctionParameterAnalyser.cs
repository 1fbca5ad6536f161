/*
 * Checks calls to a module's functions against the called function's parameter definitions.
 * Analyse skips the main function and dispatches on Global. For a local function, every call found
 * in module scope is checked. A call with more arguments than parameters is reported, unless a
 * suppression comment is present. Otherwise the arguments are compared with the definitions
 * position by position. Int-to-real and frame-to-e6pos pass silently, the reverse directions raise
 * precision warnings, and any other type difference raises an error.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    public class FunctionParameterAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// These id strings, spelled exactly as they are, are the keys in defaultIds and
        /// GetResultType. ParameterCountMismatch's text also appears inside the suppression literal
        /// checked in AnalyseLocalFunction, so the two must change together.
        /// </summary>
        private const string ParameterCountMismatch = "ParameterCountMissmatch";
        private const string ParameterTypeMismatch = "ParameterTypeMissmatch";
        private const string LoosOfPrecision = "LoosOfPrecision";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public FunctionParameterAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { ParameterCountMismatch, AnalyserResultType.Error },
                { ParameterTypeMismatch, AnalyserResultType.Error},
                { LoosOfPrecision, AnalyserResultType.Warning}
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(KrlModel model, Module module)
        {
            foreach(var function in module.GetFunctions())
            {
                // The module's main function is never checked as a call target.
                if(function == module.MainFunction)
                {
                    continue;
                }
                AnalyseFunction(function);
            }
        }

        private void AnalyseFunction(Function function)
        {
            if (function.Global)
            {
                AnalyseGlobalFunction(function);
            }
            else
            {
                AnalyseLocalFunction(function);
            }
        }

        private void AnalyseLocalFunction(Function function)
        {
            foreach (var call in function.GetCalls(matchSignature: false, scope: SearchScope.Module))
            {
                var argumentsCount = call.Arguments.Count;
                var definitionsCount = function.ParamterDefinitions.Count;
                // Only too many arguments is reported. With fewer or equal arguments,
                // AnalyseParameters loops over the arguments, so every index i also exists in the
                // definition list.
                if(argumentsCount > definitionsCount)
                {
                    // A call whose attached comment contains this text is skipped entirely, so
                    // neither a count result nor parameter checks are produced for it.
                    if (call.Comment != null && call.Comment.Contains("Suppress ParameterCountMissmatch"))
                    {
                        continue;
                    }

                    // Here argumentsCount exceeds definitionsCount, which is at least 0, so there
                    // is at least one argument and First/Last cannot throw.
                    var first = call.Arguments.First();
                    var last = call.Arguments.Last();
                    var result = new AnalyserResult(this, ParameterCountMismatch)
                    {
                        Line = first.ParsedFromLine,
                        Column = first.ParsedFromColumn,
                        Length = last.ParsedFromColumn - first.ParsedFromColumn + last.ToKrl().Length,
                        Message = string.Format(AnalyserResources.ParameterCountMismatch, function.Name, definitionsCount, argumentsCount),
                        ResultType = GetResultType(ParameterCountMismatch),
                        Path = call.Module.Path + ".src"
                    };
                    result.Userdata["SuppressCommentLine"] = call.ParsedFromLine;
                    result.Userdata["messageId"] = ParameterCountMismatch;
                    AddResult(result);
                }
                else
                {
                    AnalyseParameters(call.Arguments, function.ParamterDefinitions, function);
                }
            }
        }


        private void AnalyseParameters(List<Expression> parameters, List<ParameterDefinition> paramterDefinitions, Function function)
        {
            for (var i = 0; i < parameters.Count; i++)
            {
                var callParam = parameters[i];
                var defParam = paramterDefinitions[i];
                // Arguments whose type is null or unknown are not checked at all.
                var resultingType = callParam.GetResultingType();
                if (resultingType != null && !resultingType.IsUnknown())
                {
                    // When Type is not yet set, TryLoadType is tried. If that fails too, the
                    // argument is skipped, so a parameter with an unresolvable type never produces
                    // a result.
                    if (defParam.Type != null || defParam.TryLoadType())
                    {
                        // Since && binds tighter than ||, this reads (int into real) or (frame
                        // into e6pos); both are accepted without a result.
                        if (resultingType.Equals(BaseDataType.Int) && defParam.Type.Equals(BaseDataType.Real) ||
                            (resultingType.Equals(BaseDataType.Frame) && defParam.Type.Equals(BaseDataType.E6Pos)))
                        {

                            //Int to real is done automatically
                        }
                        else if ((resultingType.Equals(BaseDataType.Real) && defParam.Type.Equals(BaseDataType.Int)) || (resultingType.Equals(BaseDataType.E6Pos) && defParam.Type.Equals(BaseDataType.Frame)))
                        {
                            var result = new AnalyserResult(this, LoosOfPrecision)
                            {
                                Line = callParam.ParsedFromLine,
                                Column = callParam.ParsedFromColumn,
                                Length = callParam.ToKrl().Length,
                                Message = string.Format(AnalyserResources.LoosOfPrecision, resultingType.ToKrl(), defParam.Type.ToKrl()),
                                ResultType = GetResultType(LoosOfPrecision),
                                Path = callParam.Module.Path + ".src"
                            };
                            AddResult(result);
                        }
                        else if (!resultingType.Equals(defParam.Type))
                        {
                            var result = new AnalyserResult(this, ParameterTypeMismatch)
                            {
                                Line = callParam.ParsedFromLine,
                                Column = callParam.ParsedFromColumn,
                                Length = callParam.ToKrl().Length,
                                Message = string.Format(AnalyserResources.ParameterTypeMismatch, defParam.Id.Name, function.Name, defParam.Type.ToKrl()),
                                ResultType = GetResultType(ParameterTypeMismatch),
                                Path = callParam.Module.Path + ".src"
                            };
                            AddResult(result);
                        }
                    }
                }
            }
        }


        private void AnalyseGlobalFunction(Function function)
        {
        }
    }
}
