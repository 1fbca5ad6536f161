namespace BelneVel.Krl2.Analysers
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;
    using Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Analyser to check for the use of variables that are not in the class declaration.
    /// </summary>
    public class StopWhenAnalyser : SourceFileAnalyser
    {
        /// <summary>
        /// Result ID also used as the suppression key.
        /// </summary>
        internal const string NoDatFileVariable = nameof(NoDatFileVariable);

        /// <summary>
        /// Initializes a new instance of the <see cref="StopWhenAnalyser"/> class.
        /// </summary>
        public StopWhenAnalyser()
        {
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                { NoDatFileVariable, AnalyserResultType.Error },
            };
        }

        /// <summary>
        /// Gets the default result types for this analyser.
        /// </summary>
        /// <returns>
        /// The default result types for this analyser.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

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
            // With the analyser-wide suppression on, nothing in the module is inspected.
            if (this.IsSuppressed(NoDatFileVariable))
            {
                return;
            }

            // The statements of each function are passed on; the statement overload descends
            // into statement holders and IF branches, so a STOP WHEN inside a block is checked too.
            foreach (var krlFunction in module.SourceFile.GetFunctions())
            {
                this.Analyse(krlFunction.Statements);
            }
        }

        /// <summary>
        /// Clone method of <see cref="StopWhenAnalyser"/>.
        /// </summary>
        /// <returns>
        /// A new instance of <see cref="StopWhenAnalyser"/>.
        /// </returns>
        public override object Clone()
        {
            return new StopWhenAnalyser();
        }

        private void Analyse(IEnumerable<IKrlStatement> statements)
        {
            foreach (var krlStatement in statements)
            {
                if (krlStatement is IKrlStopWhen stopWhenStatement)
                {
                    this.Analyse(stopWhenStatement);
                }
                else if (krlStatement is IStatementHolder holder)
                {
                    this.Analyse(holder.GetStatements());
                }
                else if (krlStatement is IKrlIf ifStatement)
                {
                    this.Analyse(ifStatement.Then.GetStatements());
                    if (ifStatement.Else != null)
                    {
                        this.Analyse(ifStatement.Else.GetStatements());
                    }
                }
            }
        }

        private void Analyse(IKrlStopWhen stopWhenStatement)
        {
            // A STOP WHEN without a parsed condition has nothing to check.
            if (stopWhenStatement.Condition != null)
            {
                this.EnsureOnlyModuleVariables(stopWhenStatement.Condition);
            }
        }

        /// <summary>
        /// Reports each identifier in the condition whose declaration lies inside a Src node,
        /// meaning a variable declared in the source file rather than in the data file.
        /// </summary>
        private void EnsureOnlyModuleVariables(IKrlExpression expression)
        {
            var idRefs = expression.GetAllTerms().OfType<IdReference>();
            foreach (var idReference in idRefs)
            {
                var decl = idReference.GetDeclaration();
                // References that do not resolve, or that resolve to something other than a
                // variable, are skipped.
                if (decl is IVariableDeclaration variableDecl && variableDecl.GetParentNode<Src>() != null)
                {
                    // A suppression comment on the expression stops the loop, so no later
                    // identifier in the same condition is reported either.
                    if (this.IsSuppressed(GetComment(expression), NoDatFileVariable))
                    {
                        break;
                    }

                    // Length is the identifier's name length, so any member path after it is not
                    // underlined.
                    var result = new AnalyserResult(this, NoDatFileVariable)
                    {
                        Line = idReference.Line,
                        Column = idReference.Column,
                        Message = AnalyserResources.NoDatFileVariable,
                        Length = idReference.Id.Name.Length,
                        Path = idReference.GetPath(),
                        Node = idReference,
                    };
                    this.AddResult(result);
                }
            }
        }
    }
}
