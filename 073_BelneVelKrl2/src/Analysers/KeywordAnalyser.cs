/*
 * Flags module and function names that the shared keyword table does not allow. Analyse picks the
 * branch from the file path. In a data file, the declaration list name is checked against
 * AllowedAsModule. In any other file, each function name is checked against AllowedAsFunction.
 * Both checks report errors.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    public class KeywordAnalyser : BackgroundAnalyser
    {
        internal const string InvalidFunctionName = "InvalidFunctionName";
        internal const string InvalidModuleName = "InvalidModuleName";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public KeywordAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { InvalidFunctionName, AnalyserResultType.Error },
                { InvalidModuleName, AnalyserResultType.Error }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return this.defaultIds; }
        }

        /// <summary>
        /// Every instance reads the one shared KeywordTable.Instance.
        /// </summary>
        private static IKeywordTable KeywordTable
        {
            get { return global::BelneVel.Krl2.KeywordTable.Instance; }
        }

        public override void Analyse(IKrlModule module, string filePath)
        {
            if (filePath.IsDatFile())
            {
                this.AnalyseDatFile(module.DatFile, filePath);
            }
            else
            {
                this.AnalyseSourceFile(module.SourceFile);
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        public override object Clone()
        {
            return new KeywordAnalyser();
        }

        /// <summary>
        /// A missing declaration list, a missing identifier or an empty name ends the check
        /// quietly. A finding needs the name to be disallowed, with neither the file-wide setting
        /// nor a comment on the declaration list suppressing it.
        /// </summary>
        private void AnalyseDatFile(IDatFile datFile, string filePath)
        {
            var list = datFile.DeclarationList;
            var id = list?.Identifier?.Name;

            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            if (!KeywordTable.AllowedAsModule(id) && !this.IsSuppressed(InvalidModuleName) && !this.IsSuppressed(this.GetComment(list), InvalidModuleName))
            {
                var result = new AnalyserResult(this, InvalidModuleName)
                {
                    Line = list.Identifier.Line,
                    Column = list.Identifier.Column,
                    Length = id.Length,
                    Message = string.Format(AnalyserResources.InvalidModuleName, id),
                    Path = filePath,
                    Node = list.Identifier
                };

                this.AddResult(result);
            }
        }

        /// <summary>
        /// File-wide suppression skips all functions at once. Otherwise suppression is checked for
        /// each function before its name is looked at.
        /// </summary>
        private void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (this.IsSuppressed(InvalidFunctionName))
            {
                return;
            }

            foreach (var function in sourceFile.GetFunctions())
            {
                if (this.IsSuppressed(function, InvalidFunctionName))
                {
                    continue;
                }

                this.AnalyseFunction(function);
            }
        }

        /// <summary>
        /// Functions without a name are skipped. When the function has no identifier node, the
        /// function's own line, column and node are used for the marker.
        /// </summary>
        private void AnalyseFunction(IKrlFunction function)
        {
            var name = function.Name;

            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            if (!KeywordTable.AllowedAsFunction(name))
            {
                this.AddResult(new AnalyserResult(this, InvalidFunctionName)
                {
                    Line = function.Id?.Line ?? function.Line,
                    Column = function.Id?.Column ?? function.Column,
                    Length = name.Length,
                    Message = string.Format(AnalyserResources.InvalidFunctionName, name),
                    Path = function.GetPath(),
                    Node = function.Id ?? (IKrlNode)function
                });
            }
        }
    }
}
