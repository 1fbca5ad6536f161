/*
 * Extracts the top-level statements of a selection inside a KRL routine without a return type into
 * a new routine named FUNCTION. The new routine is appended after the source routine, and the
 * selected lines are replaced with a call to it. ExtractionInfo checks the selection once and
 * records three things: the source routine, the statements to move, and whether a BOOL return type
 * is needed. IsAvailable and Execute only read that cached result. Execute derives parameters from
 * the variable references in the statements and builds the signature, body and call text. It then
 * hands one line insertion and one line replacement to the refactoring manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using EString = System.String;
using EBool = System.Boolean;
using Math = System.Math;
using ArgumentNullException = System.ArgumentNullException;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ExtractFunction : ContextAction
    {
        /// <summary>
        /// Holds the outcome of checking the current selection. ExtractionPossible stays false on
        /// every early exit from Initialize, so a rejected selection simply hides the action.
        /// </summary>
        private class ExtractionInfo : IContextActionCache
        {
            public ExtractionInfo()
            {
                // The new routine always gets this fixed name, and both the signature and the call
                // are built from it.
                ExtractedFunctionName = "FUNCTION";
            }

            /// <summary>
            /// Set to BOOL only when a selected statement is a top-level RETURN. Null means the new
            /// routine is written as a plain DEF ... END procedure.
            /// </summary>
            public IKrlDataType ReturnType { get; private set; }
            public EBool HasReturnType => ReturnType != null;

            public EBool ExtractionPossible { get; private set; }
            
            public IKrlFunction SourceFunction { get; private set; }
            
            public IReadOnlyCollection<IKrlStatement> StatementsToExtract { get; private set; }

            public string ExtractedFunctionName { get; }

            /// <summary>
            /// Only direct statements of the source routine are tested, by their start line against
            /// the inclusive range. Nested statements come along as part of their enclosing block.
            /// </summary>
            private IEnumerable<IKrlStatement> GetSelectedStatements(int startLine, int endLine)
            {
                foreach (var node in SourceFunction.Statements)
                {
                    if (node.Line < startLine || node.Line > endLine)
                    {
                        continue;
                    }

                    yield return node;
                }
            }

            public void Initialize(EditorContext context)
            {
                // An empty selection gives nothing to extract.
                if (context.Editor.TextArea.Selection.IsEmpty)
                {
                    return;
                }

                var info = context.GetCached<KrlInfo>();
                if (info.CurrentFunction == null)
                {
                    return;
                }

                // Routines with a return type are not accepted as a source, so extraction is only
                // offered inside procedures.
                if (info.CurrentFunction.ReturnType != null)
                {
                    return;
                }

                // endLine is taken at the offset just past the selection, so a selection that ends
                // at the very start of a line also counts that line.
                var startLine = context.Editor.Document.GetLineByOffset(context.Editor.SelectionStart).LineNumber;
                var endLine =
                    context.Editor.Document
                        .GetLineByOffset(context.Editor.SelectionStart + context.Editor.SelectionLength).LineNumber;
                if (info.CurrentFunction.Line > startLine || info.CurrentFunction.End.Line <= endLine)
                {
                    return;
                }

                SourceFunction = info.CurrentFunction;

                var statementsToExtract = GetSelectedStatements(startLine, endLine).ToArray();

                foreach (var statement in statementsToExtract)
                {
                    // A top-level RETURN in the selection makes the new routine a BOOL function
                    // so the caller can tell that it should return too; a RETURN nested in a
                    // block cannot be rewritten, so the extraction is not offered.
                    if (StatementReturns(statement))
                    {
                        if (statement is IStatementHolder)
                        {
                            ExtractionPossible = false;
                            return;
                        }

                        ReturnType = BaseDataType.Bool;
                    }

                    if (statement.GetParentNode<IKrlFunction>() != info.CurrentFunction)
                    {
                        // Selection contains statements with several scopes
                        ExtractionPossible = false;
                        return;
                    }
                }

                // A selection that covers only lines where no statement starts, such as blank or
                // comment lines, leaves the action unavailable.
                if (statementsToExtract.Length == 0)
                {
                    return;
                }

                StatementsToExtract = statementsToExtract;
                ExtractionPossible = true;
            }

            /// <summary>
            /// Recurses through blocks, so an IF that holds a RETURN at any depth counts as
            /// returning.
            /// </summary>
            private static EBool StatementReturns(IKrlStatement statement)
            {
                if (statement is IStatementHolder holder)
                {
                    return holder.GetStatements().Any(StatementReturns);
                }

                return statement is IKrlReturn;
            }
        }

        /// <summary>
        /// One entry per distinct variable name that becomes a parameter: its name, its IN or OUT
        /// modifier, and the declaration that supplies its type.
        /// </summary>
        private class ParameterExtractionInfo
        {
            public EString Modifier { get; set; }
            public EString Name { get; set; }
            public IVariableDeclaration VariableDeclaration { get; set; }
        }

        public override String Id { get; } = nameof(ExtractFunction);

        public override String Title { get; } = Editors.Properties.Resources.ExtractFunction;

        public ExtractFunction([NotNull] IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
        }

        private IRefactoringManager RefactoringManager { get; }

        /// <summary>
        /// Does nothing unless the cached check succeeded, so calling it while the action is
        /// unavailable changes nothing.
        /// </summary>
        public override void Execute(EditorContext context)
        {
            var information = context.GetCached<ExtractionInfo>();
            if (!information.ExtractionPossible)
            {
                return;
            }

            var changes = CreateChanges(context, information).ToList();
            RefactoringManager.MakeChanges(changes, true, true);
        }

        public override Boolean IsAvailable(EditorContext context)
        {
            return context.GetCached<ExtractionInfo>().ExtractionPossible;
        }

        /// <summary>
        /// References are grouped by name, and the first reference in each group resolves the
        /// declaration. Only variables declared inside the source routine become parameters. For
        /// example, a local read twice and written once yields a single OUT parameter.
        /// </summary>
        private static IEnumerable<ParameterExtractionInfo> ComputeParameters(ExtractionInfo info)
        {
            var referencesInExtractedCode =
                ModelWalker.GetIdReferences(info.StatementsToExtract.ToList()).OfType<IKrlIdentifierReference>();
            foreach (var identifierGroup in referencesInExtractedCode.GroupBy(x => x.Name))
            {
                var identifierSample = identifierGroup.First();
                var declaration = identifierSample.GetDeclaration() as IVariableDeclaration;
                if (declaration != null && declaration.GetParentNode<IKrlFunction>() == info.SourceFunction)
                {
                    yield return new ParameterExtractionInfo
                    {
                        Name = identifierSample.Name,
                        VariableDeclaration = declaration,
                        Modifier = ComputeModifier(identifierGroup.ToArray())
                    };
                }
            }
        }

        /// <summary>
        /// A parameter is IN while every reference only reads it, and OUT as soon as any reference
        /// writes it.
        /// </summary>
        private static EString ComputeModifier(IKrlIdentifierReference[] idReferences)
        {
            if (!idReferences.Any(x => x.AccessMode == AccessMode.Write))
            {
                return "IN";
            }

            return "OUT";
        }

        /// <summary>
        /// Builds the text that takes the selection's place. With parameters a and b and no return
        /// type this gives FUNCTION(a,b). With a BOOL return type the call is wrapped as IF
        /// FUNCTION(a,b) THEN, RETURN, ENDIF on separate lines, so the caller still returns when
        /// the extracted code did.
        /// </summary>
        private static EString CreateCall(ExtractionInfo info, ParameterExtractionInfo[] parameters)
        {
            var builder = new StringBuilder();
            if (info.HasReturnType)
            {
                builder.Append("IF ");
            }

            builder.Append(info.ExtractedFunctionName);
            builder.Append("(");
            foreach (var parameter in parameters)
            {
                builder.Append(parameter.Name + ",");
            }

            // Drops the comma after the last parameter. With no parameters the last character is
            // the opening parenthesis, which is kept.
            if (builder[builder.Length - 1] == ',')
            {
                builder.Length -= 1;
            }

            builder.Append(")");
            if (info.HasReturnType)
            {
                builder.AppendLine(" THEN");
                builder.AppendLine("   RETURN");
                builder.AppendLine("ENDIF");
            }

            return builder.ToString();
        }

        private static IEnumerable<Common.Refactoring.ChangeBase> CreateChanges(EditorContext context,
            ExtractionInfo info)
        {
            // Parameters are computed once, so the signature, the declarations and the call all
            // list the same names in the same order.
            var parameters = ComputeParameters(info).ToArray();

            var builder = new StringBuilder();
            builder.AppendLine(CreateSignature(info, parameters));

            foreach (var parameter in parameters)
            {
                // Each parameter gets a declaration line inside the new routine: a base type is
                // written without a prefix, other types after DECL.
                builder.AppendLine(DeclWhenRequired(parameter.VariableDeclaration.Type) +
                                   parameter.VariableDeclaration.Type.ToKrl() + " " + parameter.Name);
            }

            foreach (var statement in info.StatementsToExtract)
            {
                // A top-level RETURN becomes RETURN TRUE, which tells the call site to return as
                // well.
                if (statement is IKrlReturn)
                {
                    builder.AppendLine("RETURN TRUE");
                    continue;
                }

                if (statement is IStatementHolder holder)
                {
                    // Walks nested blocks and throws on any RETURN inside them; Initialize already
                    // rejects selections with such a nested RETURN.
                    AdjustChildren(holder.GetStatements());
                }

                builder.AppendLine(statement.ToKrl());
            }

            // Reaching the end of the extracted code returns FALSE, so the caller carries on after
            // the call.
            if (info.HasReturnType)
            {
                builder.AppendLine("RETURN FALSE");
            }

            // The closing keyword matches the DEF or DEFFCT header chosen in CreateSignature.
            builder.AppendLine(info.ReturnType == null ? "END" : "ENDFCT");

            // The new routine goes in on the line after the source routine's END. The second
            // change replaces the range from the first selected statement to the last line any of
            // them spans with the call.
            yield return new Common.Refactoring.InsertLineChange(context.Path, info.SourceFunction.End.Line + 1,
                builder.ToString(), true);
            yield return new Common.Refactoring.ReplaceLinesChange(context.Path, info.StatementsToExtract.First().Line,
                ComputeEndLine(info), CreateCall(info, parameters), true);
        }

        private static void AdjustChildren(IEnumerable<IKrlStatement> statements)
        {
            foreach (var statement in statements)
            {
                switch (statement)
                {
                    case IStatementHolder statementContainer:
                        AdjustChildren(statementContainer.GetStatements());
                        break;

                    case IKrlReturn _:
                        throw new NotSupportedException();
                }
            }
        }

        private static EString DeclWhenRequired(IKrlDataType dataType)
        {
            switch (dataType)
            {
                case BaseDataType _:
                    return string.Empty;
                default:
                    return "DECL ";
            }
        }

        /// <summary>
        /// Multi-line statements contribute their end line and others their start line. For a
        /// one-line statement at 12 and a loop spanning 13 to 17, the result is 17.
        /// </summary>
        private static Int32 ComputeEndLine(ExtractionInfo info)
        {
            var line = 0;
            foreach (var statement in info.StatementsToExtract)
            {
                if (statement is ISpanLines spanStatement)
                {
                    line = Math.Max(line, spanStatement.EndLine);
                }
                else
                {
                    line = Math.Max(line, statement.Line);
                }
            }

            return line;
        }

        /// <summary>
        /// Produces DEF FUNCTION(a:IN,b:OUT) for a procedure, or DEFFCT followed by the return
        /// type's text and the name when a return type is set. An empty parameter list gives
        /// FUNCTION().
        /// </summary>
        private static EString CreateSignature(ExtractionInfo info, IEnumerable<ParameterExtractionInfo> parameters)
        {
            var builder = new StringBuilder();

            if (info.ReturnType != null)
            {
                builder.Append("DEFFCT " + info.ReturnType.ToKrl() + " " + info.ExtractedFunctionName + "(");
            }
            else
            {
                builder.Append("DEF " + info.ExtractedFunctionName + "(");
            }

            foreach (var parameter in parameters)
            {
                builder.Append(parameter.Name + ":" + parameter.Modifier + ",");
            }

            if (builder[builder.Length - 1] == ',')
            {
                builder.Length -= 1;
            }

            builder.Append(")");
            return builder.ToString();
        }
    }
}
