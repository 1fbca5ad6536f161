/*
 * Reports functions in a module's source file whose name repeats an earlier one, ignoring case.
 * Analyse walks GetFunctions in order, keeps the first function for each lower-cased name in a
 * dictionary, and reports every later one at its name identifier.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    [System.Runtime.InteropServices.Guid("661E4805-6C71-4CF5-A5E6-FDC85F734F9B")]
    public class DuplicateFunctionAnalyser : BackgroundAnalyser
    {
        private const string DuplicateFunction = "DuplicateFunction";

        private readonly Dictionary<string, AnalyserResultType> defaultIds;


        public DuplicateFunctionAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>();
            this.defaultIds.Add(DuplicateFunction, AnalyserResultType.Error);
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        public override void Analyse(IKrlModule module, string filePath)
        {
            // With the rule switched off, no function is examined.
            if (this.IsSuppressed(DuplicateFunction))
            {
                return;
            }

            var functions = new Dictionary<string, IKrlFunction>();

            foreach (Krl2.Contracts.IKrlFunction function in module.SourceFile.GetFunctions())
            {
                // A suppressed function is left unreported and also not recorded. For Foo, FOO
                // (suppressed) and foo, the result falls on foo, which repeats Foo.
                if (this.IsSuppressed(function.Comment, DuplicateFunction))
                {
                    continue;
                }

                string name = function.Name.ToLowerInvariant();
                // A function with an empty name takes no part in the comparison.
                if (!string.IsNullOrEmpty(name))
                {
                    if (functions.ContainsKey(name))
                    {
                        AnalyserResult result = new AnalyserResult(this, DuplicateFunction)
                        {
                            Line = function.Id.Line,
                            Column = function.Id.Column,
                            Length = function.Id.Name.Length,
                            Message = AnalyserResources.DuplicateFunction,
                            Path = filePath,
                            Node = function.Id
                        };

                        this.AddResult(result);
                    }
                    else
                    {
                        // The first function seen under a name becomes the reference for all later
                        // ones.
                        functions.Add(name, function);
                    }
                }
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new DuplicateFunctionAnalyser();
        }
    }
}
