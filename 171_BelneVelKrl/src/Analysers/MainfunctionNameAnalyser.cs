/*
 * Warns when a module's main function is named differently, ignoring case, from the module's file
 * name without its extension. The warning is placed on the main function's identifier in the .src
 * file.
 */
using System.Collections.Generic;
using System.IO;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    public class MainfunctionNameAnalyser : BackgroundAnalyser
    {
        private const string WrongMainfunctionName = "WrongMainfunctionName";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public MainfunctionNameAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                {WrongMainfunctionName, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        /// <summary>
        /// The id is the class name as a string, so renaming the class changes the id under which
        /// its settings are stored.
        /// </summary>
        public override string Id => nameof(MainfunctionNameAnalyser);

        public override void Analyse(KrlModel model, Module module)
        {
            var mainFunction = module.MainFunction;
            // A module with no main function produces no result.
            if (mainFunction == null)
            {
                return;
            }

            // Example: a module path ending in "Pick" yields "Pick". A main function named PICK
            // passes, while one named Main is warned.
            var modulename = Path.GetFileNameWithoutExtension(module.Path);

            if (!mainFunction.Name.Equals(modulename, System.StringComparison.InvariantCultureIgnoreCase))
            {
                var result = new AnalyserResult(this, WrongMainfunctionName)
                {
                    Line = mainFunction.Id.ParsedFromLine,
                    Column = mainFunction.Id.ParsedFromColumn,
                    Length = mainFunction.Name.Length,
                    Message = AnalyserResources.MainFunctionNameWrong,
                    ResultType = GetResultType(WrongMainfunctionName),
                    Path = module.Path + ".src"          
                };

                AddResult(result);
            }
        }
    }
}
