/*
 * Reports each parameter of each function in a module whose In modifier is absent, as a
 * ParameterModifierMissing finding against the module's .src file. The finding sits at the
 * parameter's parsed position and spans its name. Severity comes from the base class's settings
 * lookup and defaults to Error.
 */
using System.Collections.Generic;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    /// <summary>
    ///     <para>Determines if modifiers of a function's argument are missing.</para>
    /// </summary>
    public class ArgumentModifierAnalyser : BackgroundAnalyser
    {
        private const string ParameterModifierMissing = "ParameterModifierMissing";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ArgumentModifierAnalyser()
        {
            // Maps each message id this analyser can emit to its default severity; GetResultType
            // falls back to this map when no user setting overrides it.
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                {ParameterModifierMissing, AnalyserResultType.Error}
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return defaultIds; }
        }

        public override void Analyse(KrlModel model, Module module)
        {
            // file level test
            foreach (var function in module.GetFunctions())
            {
                foreach (var parameter in function.ParamterDefinitions)
                {
                    // A null In is the only condition checked; any parameter with a modifier
                    // object present passes.
                    if (parameter.In == null)
                    {
                        AddResult
                            (
                                new AnalyserResult(this, ParameterModifierMissing)
                                {
                                    Line = parameter.ParsedFromLine,
                                    Column = parameter.ParsedFromColumn,
                                    Length = parameter.Id.Name.Length,
                                    Path = module.Path + ".src",
                                    ResultType = GetResultType(ParameterModifierMissing),
                                    Message = AnalyserResources.ParameterModifierMissing
                                }
                            );
                    }
                }
            }
        }
    }
}
