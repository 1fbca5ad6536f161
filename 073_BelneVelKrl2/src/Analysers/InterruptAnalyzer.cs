/*
 * Checks the conditions of INTERRUPT declarations in each function of a source file. Analyse first
 * caches the three file-wide suppression switches. AnalyzeStatement then descends through
 * statement holders to every interrupt declaration, and AnalyzeInterruptDecl splits its condition
 * into terms. AnalyseTerm reports calls, and variables whose declaration lies inside a Src node.
 * Every finding goes through PrintAnalyzerError, which also honours a suppression comment on the
 * offending node.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class InterruptAnalyzer : BackgroundAnalyser
    {
        private const string InterruptNotValid = "InterruptNotValid";
        private const string OperandOrExpressionExpected = "OperandOrExpressionExpected";
        private const string VariableNotDeclaredInDataList = "VariableNotDeclaredInDataList";
        /// <summary>
        /// These switches are filled by SetSuppressInformation at the start of Analyse and read by
        /// the term checks, so they hold only for the file being analysed.
        /// </summary>
        private bool isInterruptNotValidSuppressed;
        private bool isOperandOrExpressionExpectedSuppressed;
        private bool isVariableNotDeclaredInDataListSuppressed;

        public InterruptAnalyzer()
        {
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                { InterruptNotValid, AnalyserResultType.Error },
                { VariableNotDeclaredInDataList, AnalyserResultType.Error },
                { OperandOrExpressionExpected, AnalyserResultType.Error }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        public override void Analyse(IKrlModule module, string filePath)
        {
            this.SetSuppressInformation();
            var sourceFile = module.SourceFile;

            // Analyze functions:
            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(filePath, function);
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new InterruptAnalyzer();
        }

        /// <summary>
        /// The node is skipped when its comment suppresses the id. Otherwise the message is
        /// formatted with the node's KRL text, and the marked length runs from Column to EndColumn.
        /// </summary>
        internal void PrintAnalyzerError(string filePath, IKrlNode expression, string message, string id)
        {
            if (this.IsSuppressed(this.GetComment(expression), id))
            {
                return;
            }

            var result = new AnalyserResult(this, id)
            {
                Line = expression.Line,
                Column = expression.Column,
                Message = string.Format(message, expression.ToKrl()),
                Length = expression.EndColumn - expression.Column,
                Path = filePath,
                Node = expression,
            };

            this.AddResult(result);
        }

        /// <summary>
        /// Computes in which sourcefile this reference is declared
        /// </summary>
        /// <param name="reference">the point to declare</param>
        /// <returns>found source file node or null if source file was not found</returns>
        private static IKrlNode GetRootLocation(IKrlIdentifierReference reference)
        {
            var declaration = reference.GetDeclaration();
            if (declaration == null)
            {
                return null;
            }

            // Walks up from the declaration's parent until a Src node or the root is reached. A
            // declaration outside any Src yields null, so AnalyseTerm does not report it.
            var child = declaration.Parent;
            while (child is Src == false && child != null)
            {
                child = child.Parent;
            }

            return child;
        }

        private void AnalyseFunction(string filePath, IKrlFunction function)
        {
            var statements = function.Statements;

            // Analysing each statement.
            foreach (var statement in statements)
            {
                this.AnalyzeStatement(statement, filePath);
            }
        }

        /// <summary>
        /// A call in a condition is reported as InterruptNotValid, and the check for that term ends
        /// there. When that message is suppressed, the term goes on to the declaration check
        /// instead.
        /// </summary>
        private void AnalyseTerm(string filePath, IKrlTerm term)
        {
            var call = term as Call;
            if (call != null && this.isInterruptNotValidSuppressed == false)
            {
                // Interrupt not valid
                this.PrintAnalyzerError(filePath, call, AnalyserResources.InterruptNotValid, InterruptAnalyzer.InterruptNotValid);
                return;
            }

            // Check if variable is declared somewhere
            var idRef = term as IdReference;
            // Only an identifier whose declaration sits inside a Src node is reported. An
            // identifier whose declaration is not found gives null and passes.
            if (idRef != null
                && this.isVariableNotDeclaredInDataListSuppressed == false
                && InterruptAnalyzer.GetRootLocation(idRef) is Src)
            {
                this.PrintAnalyzerError(filePath, term, AnalyserResources.VariableNotDeclaredInDataList, InterruptAnalyzer.VariableNotDeclaredInDataList);
            }
        }

        private void AnalyzeInterruptDecl(IKrlInterruptDeclaration interruptDecl, string filePath)
        {
            // Terms are taken with GetAllTerms(false). A bracketed term is reported once as
            // OperandOrExpressionExpected, and then its inner terms from GetAllTerms(true) are
            // checked one by one in place of the bracket itself.
            foreach (var term in interruptDecl.Condition.GetAllTerms(false))
            {
                var bracketTerm = term as IKrlExpressionWithBrackets;
                if (bracketTerm != null)
                {
                    if (this.isOperandOrExpressionExpectedSuppressed == false)
                    {
                        this.PrintAnalyzerError(filePath, bracketTerm, AnalyserResources.OperantOrExpressionExpected, InterruptAnalyzer.OperandOrExpressionExpected);
                    }

                    foreach (var innerTerm in bracketTerm.GetAllTerms(true))
                    {
                        this.AnalyseTerm(filePath, innerTerm);
                    }

                    continue;
                }

                this.AnalyseTerm(filePath, term);
            }
        }

        /// <summary>
        /// Holders are only searched through, never checked themselves, so interrupts nested at any
        /// depth are reached; statements of other kinds are ignored.
        /// </summary>
        private void AnalyzeStatement(IKrlStatement statement, string filePath)
        {
            var statementHolder = statement as IStatementHolder;
            if (statementHolder != null)
            {
                foreach (var holderStatement in statementHolder.GetStatements())
                {
                    this.AnalyzeStatement(holderStatement, filePath);
                }

                return;
            }

            var interruptDeclaration = statement as InterruptDeclaration;
            if (interruptDeclaration != null)
            {
                this.AnalyzeInterruptDecl(interruptDeclaration, filePath);
            }
        }

        /// <summary>
        /// Must run before the functions are walked, since the term checks read these fields
        /// instead of querying suppression for each term.
        /// </summary>
        private void SetSuppressInformation()
        {
            this.isInterruptNotValidSuppressed = this.IsSuppressed(InterruptAnalyzer.InterruptNotValid);
            this.isOperandOrExpressionExpectedSuppressed = this.IsSuppressed(InterruptAnalyzer.OperandOrExpressionExpected);
            this.isVariableNotDeclaredInDataListSuppressed = this.IsSuppressed(InterruptAnalyzer.VariableNotDeclaredInDataList);
        }
    }
}
