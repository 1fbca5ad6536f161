/*
 * Warns when a WHILE or REPEAT condition reads a variable that the loop body never writes.
 * AnalyseStatements walks each function's statements, recursing into containers and both IF
 * branches, and hands every loop and its condition to ProcessLoop. There, each condition reference
 * that is declared in the function's symbol table and does not sit inside a call is compared by
 * name with the body's written references.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class LoopVariableAnalyser : BackgroundFileAnalyser
    {
        internal const string ConstantLoopVariable = "ConstantLoopVariable";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public LoopVariableAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { ConstantLoopVariable, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return this.defaultIds; }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new LoopVariableAnalyser();
        }

        /// <summary>
        /// One file-wide suppression check turns the whole analyser off for the file.
        /// </summary>
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (this.IsSuppressed(ConstantLoopVariable))
            {
                return;
            }

            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        /// <summary>
        /// Yields nothing when the condition has no enclosing function or that function has no
        /// symbol table. The sequence is lazy and is evaluated inside ProcessLoop.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetRelevantLoopVariables(IKrlExpression condition)
        {
            var symbolTable = condition.GetParentNode<IKrlFunction>()?.SymbolTable;
            if (symbolTable != null)
            {
                foreach (var reference in condition.GetIdReferences())
                {
                    if (symbolTable.ContainsDeclaration(reference.Name))
                    {
                        yield return reference;
                    }
                }
            }
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            this.AnalyseStatements(function.Statements);
        }

        private void AnalyseStatements(IEnumerable<IKrlStatement> statements)
        {
            // The type tests are independent, so a loop is both processed and then searched as a
            // container; loops nested in loop bodies are reached this way. For REPEAT, the
            // condition comes from its UNTIL part.
            foreach (var statement in statements)
            {
                var whileStatement = statement as IKrlWhile;
                if (whileStatement != null)
                {
                    this.ProcessLoop(whileStatement, whileStatement.Expression);
                }

                var repeatStatement = statement as IKrlRepeat;
                if (repeatStatement != null)
                {
                    this.ProcessLoop(repeatStatement, repeatStatement.Until.Expression);
                }

                var container = statement as IStatementContainer;
                if (container != null)
                {
                    this.AnalyseStatements(container.Statements);
                }

                var ifStatement = statement as IKrlIf;
                if (ifStatement != null)
                {
                    this.AnalyseStatements(ifStatement.Then.Statements);
                    if (ifStatement.Else != null)
                    {
                        this.AnalyseStatements(ifStatement.Else.Statements);
                    }
                }
            }
        }

        /// <summary>
        /// A suppression comment on the loop statement skips it. References with access mode
        /// Unknown count as writes, so an uncertain use never leads to a warning. The names go into
        /// a lookup only for the Contains test, which uses the default string comparison.
        /// </summary>
        private void ProcessLoop(IStatementContainer statement, IKrlExpression condition)
        {
            if (this.IsSuppressed(this.GetComment(statement), ConstantLoopVariable))
            {
                return;
            }

            var relevantLoopVariables = LoopVariableAnalyser.GetRelevantLoopVariables(condition);
            var assignedVariables = statement.Statements.GetIdReferences()
                .Where(r => r.AccessMode == AccessMode.Write || r.AccessMode == AccessMode.Unknown).Select(x => x.Name).Distinct().ToLookup(x => x);

            foreach (var loopVariable in relevantLoopVariables.Where(this.UsedDirectly))
            {
                if (!assignedVariables.Contains(loopVariable.Name))
                {
                    var result = new AnalyserResult(this, ConstantLoopVariable)
                    {
                        Line = loopVariable.Line,
                        Column = loopVariable.Column,
                        Message = "Loop variable " + loopVariable.Name + " is never modified inside loop body",
                        Length = loopVariable.EndColumn - loopVariable.Column,
                        Path = loopVariable.GetPath(),
                        Node = loopVariable
                    };

                    this.AddResult(result);
                }
            }
        }

        /// <summary>
        /// Any call above the reference counts, so a variable passed to a function call in the
        /// condition is never reported.
        /// </summary>
        private bool UsedDirectly(IKrlIdentifierReference reference)
        {
            return reference.GetParentNode<IKrlCall>() == null;
        }
    }
}
