/*
 * Warns about OnErrorProceed statements whose next statement is an empty line, or a statement that
 * OnErrorProceed.IsSupportedStatement rejects. Analyse walks each function of the module's source
 * file, and AnalyseStatements recurses into statement holders so that nested blocks are searched
 * too. The private Analyse overload checks the statement's Next, then honours a suppression
 * comment on that statement. The private AddResult helper builds the result and passes it to the
 * base AddResult. The id's default severity combines the Warning and Unused flags.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class OnErrorProceedAnalyser : BackgroundAnalyser
    {
        internal const string OnErrorProceedSkipped = "OnErrorProceedSkipped";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public OnErrorProceedAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { OnErrorProceedSkipped, AnalyserResultType.Warning | AnalyserResultType.Unused }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(IKrlModule module, string filePath)
        {
            // A global suppression of the id skips the whole module.
            if (IsSuppressed(OnErrorProceedSkipped))
            {
                return;
            }

            var functions = module.SourceFile.GetFunctions();
            foreach (IKrlFunction function in functions)
            {
                AnalyseStatements(function.Statements, filePath);
            }
        }

        private void AnalyseStatements(IEnumerable<IKrlStatement> statements, string filePath)
        {
            foreach (IKrlStatement statement in statements)
            {
                // A holder is only descended into; because of the else, the holder itself is never
                // treated as an OnErrorProceed.
                if (statement is IStatementHolder stmtHolder)
                {
                    AnalyseStatements(stmtHolder.GetStatements(), filePath);
                }
                else if (statement is OnErrorProceed opStatement)
                {
                    Analyse(opStatement, filePath);
                }
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new OnErrorProceedAnalyser();
        }

        private void AddResult(OnErrorProceed onErrorProceed, string filePath, string message)
        {
            var result = new AnalyserResult(this, OnErrorProceedSkipped)
            {
                Line = onErrorProceed.Line,
                Column = onErrorProceed.Column,
                Message = message,
                Length = onErrorProceed.EndColumn - onErrorProceed.Column,
                Path = filePath,
                Node = onErrorProceed
            };
            AddResult(result);
        }

        private void Analyse(OnErrorProceed onErrorProceed, string filePath)
        {
            var nextStatement = onErrorProceed.Next;

            // The empty-line case is tested first, so an EmptyLine never reaches
            // IsSupportedStatement and gets its own message.
            if (nextStatement is EmptyLine)
            {
                // The suppression comment is looked up only after a problem is found.
                if (IsSuppressed(GetComment(onErrorProceed), OnErrorProceedSkipped))
                {
                    return;
                }

                AddResult(onErrorProceed,
                    filePath,
                    AnalyserResources.OnErrorProceedRefersToEmptyLine);
            }
            else if (!OnErrorProceed.IsSupportedStatement(nextStatement))
            {
                if (IsSuppressed(GetComment(onErrorProceed), OnErrorProceedSkipped))
                {
                    return;
                }

                AddResult(onErrorProceed,
                    filePath,
                    AnalyserResources.OnErrorProceedRefersToNotSupportedStatement);
            }
        }
    }
}
