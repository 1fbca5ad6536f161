/*
 * Reports functions and programs of a module that nothing calls. Analyse skips the module's main
 * function and treats a routine with no return Type as a program and one with a Type as a
 * function. It honours "Suppress UnusedProgram" and "Suppress UnusedFunction" in their comments.
 * Programs and global functions count as used if a call is found in SearchScope.Ascending, and
 * local functions only if one is found in SearchScope.Module. Each unused one yields a result
 * pointing at its name.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

	#region UnusedFunctionAnalyser Class


	public class UnusedFunctionAnalyser : BackgroundAnalyser
	{

        #region Constructors


        public UnusedFunctionAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(UnusedFunction, AnalyserResultType.Information);
            // Both ids default to Information.
            defaultIds.Add(UnusedProgram, AnalyserResultType.Information);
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
            foreach (Function function in module.GetFunctions())
            {
                //
                // In DEF und DAT gibt es keine Anweisungen in der MAIN deshalb auch nicht analysieren
                //
                if (function == module.MainFunction) continue;

                // A null Type means the routine has no return type, so it is handled as a program.
                if (function.Type == null)
                {
                    // The marker is matched case-sensitively anywhere in the routine's comment.
                    if (function.Comment == null || (!function.Comment.Contains("Suppress UnusedProgram")))
                        AnalyseProgram(function);
                }
                else
                {
                    if (function.Comment == null || (!function.Comment.Contains("Suppress UnusedFunction")))
                        AnalyseFunction(function);
                }
            }
		}

        private void AnalyseFunction(Function function)
        {
            // Global functions may be called from outside their module, so they get the wider
            // search.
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
            // A single call anywhere in the module is enough to count the function as used.
            if (!function.GetCalls(SearchScope.Module).Any())
            {
                AnalyserResult result = new AnalyserResult(this, UnusedFunction);
                result.Line = function.Id.ParsedFromLine;
                result.Column = function.Id.ParsedFromColumn;
                // The marked span covers the function name at its declaration.
                result.Length = function.Name.Length;
                result.Message = AnalyserResources.UnusedFunction;
                result.ResultType = GetResultType(UnusedFunction);
                result.Path = function.Module.Path + ".src";
                // Userdata carries the function together with the line and message id for a
                // suppression comment.
                result.Userdata["function"] = function;
                result.Userdata["SuppressCommentLine"] = function.Id.ParsedFromLine;
                result.Userdata["messageId"] = UnusedFunction;
                AddResult(result);
            }
        }

        private void AnalyseGlobalFunction(Function function)
        {
            if (!function.GetCalls(SearchScope.Ascending).Any())
            {
                AnalyserResult result = new AnalyserResult(this, UnusedFunction);
                result.Line = function.Id.ParsedFromLine;
                result.Column = function.Id.ParsedFromColumn;
                result.Length = function.Name.Length;
                result.Message = AnalyserResources.UnusedFunction;
                result.ResultType = GetResultType(UnusedFunction);
                result.Path = function.Module.Path + ".src";
                // This result stores only the function in Userdata, without SuppressCommentLine or
                // messageId.
                result.Userdata["function"] = function;
                AddResult(result);
            }
        }

        private void AnalyseProgram(Function function)
        {
            if (!function.GetCalls(SearchScope.Ascending).Any())
            {
                AnalyserResult result = new AnalyserResult(this, UnusedProgram);
                result.Line = function.Id.ParsedFromLine;
                result.Column = function.Id.ParsedFromColumn;
                result.Length = function.Name.Length;
                result.Message = AnalyserResources.UnusedProgram;
                result.ResultType = GetResultType(UnusedProgram);
                result.Path = function.Module.Path + ".src";
                result.Userdata["function"] = function;
                result.Userdata["SuppressCommentLine"] = function.Id.ParsedFromLine;
                result.Userdata["messageId"] = UnusedProgram;
                AddResult(result);
            }
        }


        #endregion



        #region Fields

        private const string UnusedFunction = "UnusedFunction";
        private const string UnusedProgram = "UnusedProgram";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        #endregion

    }

    #endregion

}
