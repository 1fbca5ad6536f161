namespace BelneVel.Krl2.Analysers
{
    using System.Collections.Generic;
    using Contracts;
    using Interfaces;
    using ObjectModel;

    /// <summary>
    /// Test all Switch statements for "Switch without Case".
    /// </summary>
    public class SwitchCaseAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Result ID; also matched literally inside the switch comment as "Suppress
        /// SwitchWithoutCase".
        /// </summary>
        private const string SwitchWithoutCase = "SwitchWithoutCase";

        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchCaseAnalyser"/> class.
        /// </summary>
        public SwitchCaseAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { SwitchWithoutCase, AnalyserResultType.Error },
            };
        }

        /// <summary>
        /// Gets the default result types for this analyser.
        /// </summary>
        /// <returns>
        /// The default result types for this analyser.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        /// <summary>
        /// Analyses the specified module.
        /// </summary>
        /// <param name="module">
        /// The module.
        /// </param>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            if (this.IsSuppressed(SwitchWithoutCase))
            {
                return;
            }

            foreach (var function in module.SourceFile.GetFunctions())
            {
                // Breadth-first walk over every statement, using a queue, so switches nested at
                // any depth are visited.
                var open = new Queue<IKrlStatement>(function.Statements);
                while (open.Count > 0)
                {
                    var current = open.Dequeue();
                    if (current is Switch switchStatement)
                    {
                        // The comment is matched as a plain, case-sensitive substring; a match
                        // skips only this switch, not the rest of the module.
                        var suppressed = switchStatement.Comment != null && switchStatement.Comment.Contains($"Suppress {SwitchWithoutCase}");

                        if (!suppressed && switchStatement.Cases.Count == 0)
                        {
                            // No Length or Node is set, so the finding points only at the switch's
                            // line and column.
                            var result = new AnalyserResult(this, SwitchWithoutCase)
                            {
                                Line = switchStatement.Line,
                                Column = switchStatement.Column,
                                Message = AnalyserResources.SwitchWithoutCase,
                                Path = filePath,
                            };
                            // The keys SuppressCommentLine, SwitchStatement and Root are read by
                            // consumers of the result and must not be renamed.
                            result.Userdata.Add("SuppressCommentLine", switchStatement.Line);
                            result.Userdata.Add("SwitchStatement", switchStatement);
                            result.Userdata["Root"] = switchStatement;

                            this.AddResult(result);
                        }
                    }

                    // Every holder is expanded, including a switch, so switches nested inside
                    // cases are reached.
                    if (current is IStatementHolder holder)
                    {
                        foreach (var statement in holder.GetStatements())
                        {
                            open.Enqueue(statement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the file type the analyser is targeted at.
        /// </summary>
        /// <returns>
        /// The file type or <see cref="FileType.None"/> for all file types.
        /// </returns>
        public override FileType GetAnalyserType()
        {
            // Flags combine, so this analyser runs on both Src and Sub files.
            return FileType.Src | FileType.Sub;
        }

        /// <summary>
        /// Clone method of <see cref="SwitchCaseAnalyser"/>.
        /// </summary>
        /// <returns>
        /// A new instance of <see cref="SwitchCaseAnalyser"/>.
        /// </returns>
        public override object Clone()
        {
            return new SwitchCaseAnalyser();
        }
    }
}
