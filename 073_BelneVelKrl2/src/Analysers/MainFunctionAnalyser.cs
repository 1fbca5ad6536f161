/*
 * Warns when the first function of a source file is not named like the file. The expected name is
 * the file name without extension, compared without regard to case, so Pick.src starting with DEF
 * pick() passes. A file without functions is skipped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    public class MainFunctionAnalyser : BackgroundAnalyser
    {
        private const string WrongMainFunctionName = "WrongMainFunctionName";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public MainFunctionAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { WrongMainFunctionName, AnalyserResultType.Warning },
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return this.defaultIds; }
        }

        public override void Analyse(IKrlModule module, string filePath)
        {
            var mainFunction = module.SourceFile.GetFunctions().FirstOrDefault();
            if (mainFunction == null)
            {
                return;
            }

            var expectedName = Path.GetFileNameWithoutExtension(filePath);
            if (!mainFunction.Name.Equals(expectedName, System.StringComparison.InvariantCultureIgnoreCase))
            {
                var result = new AnalyserResult(this, WrongMainFunctionName)
                {
                    Line = mainFunction.Id?.Line ?? mainFunction.Line,
                    Column = mainFunction.Id?.Column ?? mainFunction.Column,
                    Length = mainFunction.Name.Length,
                    Message = AnalyserResources.MainFunctionNameWrong,
                    Path = filePath,
                    Node = mainFunction,
                };
                // The function and path are stored with the result so its consumers can reach
                // them. No suppression check is made before the result is added.
                result.Userdata["Function"] = mainFunction;
                result.Userdata["FilePath"] = filePath;
                this.AddResult(result);
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new MainFunctionAnalyser();
        }
    }
}
