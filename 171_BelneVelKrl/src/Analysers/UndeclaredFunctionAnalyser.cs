/*
 * Reports calls to functions that cannot be resolved. Analyse ignores .dat files and collects the
 * calls in every function's statements through ModelWalker.GetCalls. It adds an UndeclaredFunction
 * result for each call whose GetCalledFunction returns null. Interpreter token calls and calls
 * whose comment contains "Suppress UndeclaredFunction" are left out.
 */
using System.Collections.Generic;
using BelneVel.Krl;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

    #region UndeclaredFunctionAnalyser Class


    public class UndeclaredFunctionAnalyser : BackgroundAnalyser
    {

        #region Constructors


        public UndeclaredFunctionAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(UndeclaredFunction, AnalyserResultType.Error);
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
            if (CallPath.EndsWith(".dat", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            foreach (Function function in module.GetFunctions())
            {
                foreach (Call call in ModelWalker.GetCalls(function.Statements))
                {
                    // Interpreter token calls are never reported, whether they resolve or not.
                    if (call.IsInterPreterTokenCall) continue;
                    Function calledFunction = call.GetCalledFunction();
                    
                    if (calledFunction == null)
                    {
                        // The marker is matched case-sensitively anywhere in the call's comment.
                        if (call.Comment == null || (!call.Comment.Contains("Suppress UndeclaredFunction")))
                        {
                            AnalyserResult result = new AnalyserResult(this, UndeclaredFunction);
                            result.Line = call.ParsedFromLine;
                            result.Column = call.ParsedFromColumn;
                            // The marked span covers only the called name, not its arguments.
                            result.Length = call.FunctionName.Length;
                            result.Message = AnalyserResources.UndeclaredFunction;
                            result.ResultType = GetResultType(UndeclaredFunction);
                            // Path comes from the call's own module, with .src appended.
                            result.Path = call.Module.Path + ".src";
                            // Indexer assignment, unlike Add, overwrites an existing key instead
                            // of throwing.
                            result.Userdata["SuppressCommentLine"] = call.ParsedFromLine;
                            result.Userdata["messageId"] = UndeclaredFunction;
                            AddResult(result);
                        }
                    }
                }
            }
        }




        #endregion

        private const string UndeclaredFunction = "UndeclaredFunction";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

    }
	#endregion

}
