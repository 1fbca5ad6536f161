/*
 * Flags every function in a module whose name repeats, ignoring case, the name of an earlier
 * function in that module. The first definition of each name goes into a map and stays unflagged.
 * Each later one is reported at its identifier in the module's .src file. Example: DEF Move
 * followed by DEF MOVE reports only the second.
 */
using System.Collections.Generic;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    public class DuplicateFunctionNameAnalyser : BackgroundAnalyser
    {
        private const string DuplicateFunction = "DuplicateFunction";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public DuplicateFunctionNameAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(DuplicateFunction, AnalyserResultType.Error);
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(KrlModel model, Module module)
        {
            var functions = new Dictionary<string, Function>();
            foreach (var function in module.GetFunctions())
            {
                var key = function.Id.Name.ToLowerInvariant();
                if (functions.ContainsKey(key))
                {
                    var result = new AnalyserResult(this, DuplicateFunction)
                    {
                        Line = function.Id.ParsedFromLine,
                        Column = function.Id.ParsedFromColumn,
                        Length = function.Id.Name.Length,
                        Message = AnalyserResources.DuplicateFunction,
                        ResultType = GetResultType(DuplicateFunction),
                        Path = module.Path + ".src"
                    };
                    AddResult(result);
                }
                else
                {
                    functions.Add(key, function);
                }
            }
        }
        
    }
}
