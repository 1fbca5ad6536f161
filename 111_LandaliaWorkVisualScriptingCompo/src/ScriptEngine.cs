/*
 * Runs C# script code one submission at a time and keeps the state between submissions, so later
 * code sees the variables and usings of earlier code. The first submission creates a script whose
 * globals are the members of the given host. Later submissions chain onto the previous script and
 * resume from the stored state. Each submission is compiled first, with its diagnostics sorted
 * errors first and then by source position; a submission with compile errors is reported without
 * running. Exceptions thrown while running are kept in the state and reported instead of thrown.
 * IsCompleteSubmission only parses, with script rules, to tell whether input such as an unclosed
 * block is finished.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent
{
    public class ScriptEngine : IScriptEngine
    {
        private readonly ScriptOptions options;
        private readonly ScriptHost scriptHost;
        private readonly CSharpParseOptions parseOptions;
        /// <summary>
        /// Stays null until the first submission compiles and runs, and ExecuteSubmission uses null
        /// to decide between creating and continuing a script; submissions with compile errors
        /// never replace it, so the next one continues from the last run.
        /// </summary>
        private ScriptState<object> scriptState;

        public ScriptEngine([NotNull] ScriptHost scriptHost, [NotNull] ScriptOptions options)
        {
            if (scriptHost == null)
            {
                throw new ArgumentNullException(nameof(scriptHost));
            }
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            this.scriptHost = scriptHost;
            this.options = options;

            // Script kind lets top-level statements and a trailing expression without a semicolon
            // parse; these options are used only by IsCompleteSubmission, while execution parses
            // through the script API with the given ScriptOptions.
            this.parseOptions = new CSharpParseOptions(
                languageVersion: LanguageVersion.Latest,
                documentationMode: DocumentationMode.Parse,
                kind: SourceCodeKind.Script);

            this.scriptState = null;
        }

        /// <inheritdoc />
        public bool IsCompleteSubmission(string code)
        {
            // For example "if (x) {" with its brace still open is not complete, while "1 + 2" is.
            return SyntaxFactory.IsCompleteSubmission(this.ParseSubmission(code));
        }

        /// <inheritdoc />
        public IScriptSubmissionExecution ExecuteSubmission(string code)
        {
            var firstExecution = scriptState == null;

            // ContinueWith compiles the new code as a continuation of the previous submission
            // chain, which is what keeps earlier declarations visible.
            var script = firstExecution
                ? CSharpScript.Create<object>(code, options, globalsType: this.scriptHost.GetType())
                : scriptState.Script.ContinueWith<object>(code);

            // Compile only reports diagnostics and runs nothing; Comparison orders them by
            // severity, highest first, then by start position, so an error at offset 10 comes
            // before a warning at offset 2.
            var diagnosticsList = script.Compile().Sort(Comparison).ToList();
            var hasDiagnosticsWithError = diagnosticsList.Any(d => d.Severity == DiagnosticSeverity.Error);

            if (hasDiagnosticsWithError)
            {
                return ScriptSubmissionExecution.ForNotCompiledCode(code, diagnosticsList);
            }

            // exceptions thrown by the script are caught and kept in the script state,
            // so that further submissions can continue despite of them
            var task = firstExecution
                ? script.RunAsync(this.scriptHost, (e) => true)
                : script.RunFromAsync(this.scriptState, (e) => true);

            // Waits synchronously, so the caller is blocked until the submission finishes.
            this.scriptState = task.GetAwaiter().GetResult();

            if (this.scriptState.Exception != null)
            {
                return ScriptSubmissionExecution.ForExecutionWithException(code, diagnosticsList, this.scriptState.Exception);
            }

            // The list passed on holds any warnings of a successful compile, and HasReturnValue
            // tells a real null result apart from code that yields no value.
            return ScriptSubmissionExecution.ForSuccessfulExecution(
                code, 
                diagnosticsList, 
                HasReturnValue(script), 
                this.scriptState.ReturnValue);
        }

        // https://github.com/dotnet/roslyn/blob/master/src/Interactive/csi/ScriptContext.cs
        private static int Comparison(Diagnostic d1, Diagnostic d2)
        {
            // error goes first
            var cmp = (int)d2.Severity - (int)d1.Severity;

            // sort by position
            return (cmp == 0) ? d1.Location.SourceSpan.Start - d2.Location.SourceSpan.Start : cmp;
        }

        private SyntaxTree ParseSubmission(string code)
        {
            var text = Microsoft.CodeAnalysis.Text.SourceText.From(code);
            return SyntaxFactory.ParseSyntaxTree(text, this.parseOptions);
        }
        
        // https://github.com/dotnet/roslyn/blob/master/src/Interactive/csi/CSharpScriptExecuter.cs
        private static bool HasReturnValue(Script script)
        {
            // The compilation of a continued script holds only the newest submission's tree, so
            // only the current code is inspected.
            var compilation = script.GetCompilation();
            var tree = compilation.SyntaxTrees.SingleOrDefault();
            if (tree is null)
            {
                return false;
            }
            var treeRoot = tree.GetCompilationUnitRoot();

            // Descent stops at nodes that are not statements, so a return inside a lambda, which
            // sits in an expression, is not counted.
            if (treeRoot.DescendantNodes(n => n is GlobalStatementSyntax || n is StatementSyntax || n is CompilationUnitSyntax)
                .Any(n => n.IsKind(SyntaxKind.ReturnStatement)))
            {
                // contains a return statement:
                return true;
            }
            
            // see if our last global statement (only those can have a value), is an expression
            var lastGlobalStatement = treeRoot.Members.LastOrDefault(m => m.Kind() == SyntaxKind.GlobalStatement);
            // Only the last global statement counts; in "var x = 1; x" that is the expression
            // statement "x".
            if (lastGlobalStatement is GlobalStatementSyntax gs)
            {
                var statement = gs.Statement;
                if (statement.IsKind(SyntaxKind.ExpressionStatement))
                {
                    var expressionStatement = (ExpressionStatementSyntax)statement;
                    // A missing semicolon marks the trailing expression whose value the script
                    // returns; "x;" with a semicolon yields no value.
                    if (expressionStatement.SemicolonToken.IsMissing)
                    {
                        var semModel = compilation.GetSemanticModel(tree);
                        var expression = expressionStatement.Expression;
                        var info = semModel.GetTypeInfo(expression);
                        // The converted type decides; a trailing call such as
                        // Console.WriteLine("a") has type void and yields no value.
                        var typeSymbol = info.ConvertedType;

                        // remove if void
                        if (typeSymbol == null)
                        {
                            // When no type can be determined, the expression still counts as
                            // having a value.
                            return true;
                        }

                        return typeSymbol.SpecialType != SpecialType.System_Void;
                    }
                }
            }

            return false;
        }
    }
}
