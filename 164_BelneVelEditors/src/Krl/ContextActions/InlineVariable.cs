/*
 * Replaces every read of a local variable with the expression from its single assignment, then
 * removes that assignment and the variable's declaration. IsAvailable limits this to local
 * variables that are neither constants nor routine parameters. ExecuteInternal walks the
 * variable's references in the order the symbol table lists them. It stops with a
 * RefactoringException on any case it cannot rewrite, and Execute shows that as an error message
 * in the text area.
 */
using System;
using System.Collections.Generic;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;
using Exception = System.Exception;
using List = System.Collections.Generic.List<BelneVel.Editors.Common.Refactoring.ChangeBase>;

namespace BelneVel.Editors.Krl.ContextActions
{
    using Resources = BelneVel.Editors.Properties.Resources;
    public class InlineVariable : ContextAction
    {
        public InlineVariable(IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager;
        }
        public override String Id => nameof(InlineVariable);

        public override String Title => Editors.Properties.Resources.InlineVariableUsages;

        private IRefactoringManager RefactoringManager { get; set; }

        public override void Execute(EditorContext context)
        {
            // Refactoring errors show their own text, and any other exception shows a generic
            // message, so no exception leaves Execute.
            try
            {
                ExecuteInternal(context);
            }
            catch (RefactoringException exc)
            {
                InsightMessage.ShowError(context.Editor.TextArea, exc.Message);
            }
            catch (Exception)
            {
                InsightMessage.ShowError(context.Editor.TextArea, Resources.UnknownErrorDuringRefactoring);
            }
        }

        public override Boolean IsAvailable(EditorContext context)
        {
            var info = context.GetCached<KrlInfo>();
            if (info.LocalVariable != null)
            {
                var decl = info.GetVariableDeclarationUnderCaret();
                if (decl != null && decl.Constant != null)
                {
                    return false;
                }
                
                // A local with a non-constant declaration is offered unless it is a routine
                // parameter.
                return !info.LocalVariableIsFunctionParameter;
            }
            return false;
        }

        /// <summary>
        /// For each declaring identifier, a declaration that names only this variable loses its
        /// whole line. One that lists several names has this identifier removed from the model node
        /// and its line rewritten from the rest; for example, INT a, b becomes INT b when a is
        /// inlined.
        /// </summary>
        private static IEnumerable<ChangeBase> ComputeChangesForDeclaration(ISymbolTableEntry symbol)
        {
            foreach (IKrlIdentifier declaration in symbol.Declarations)
            {
                var decl = declaration.Parent as IVariableDeclaration;
                if (decl == null)
                {
                    continue;
                }
                
                if (decl.IdentifierCount == 1)
                {
                    yield return new RemoveLinesChange(decl.GetPath(), decl.Line, decl.Line);
                        
                }
                else
                {
                    decl.Remove(declaration);
                    yield return new ReplaceLineChange(decl.GetPath(), decl.Line, decl.ToKrl(), true);
                }
            }
        }

        private void ExecuteInternal(EditorContext context)
        {
            var info = context.GetCached<KrlInfo>();
            if (info.LocalVariable == null)
            {
                return;
            }
                                  
            var changes = new List();

            // The symbol is looked up by the word under the caret in the current routine's symbol
            // table.
            if (info.CurrentFunction.SymbolTable.TryGetSymbol(context.Editor.CurrentWord,
                out ISymbolTableEntry symbol))
            {
                IKrlExpression initializer = null;
                
                foreach (var reference in GetReferences(symbol))
                {
                    // Only one write is allowed: a second one throws. The first, when it is an
                    // assignment, supplies the initializer, and its line is removed.
                    if (reference.AccessMode == AccessMode.Write)
                    {
                        if (initializer != null)
                        {
                            throw new RefactoringException(Resources.MultipleWriteAccessDetected);
                        }
                        
                        var assignment = reference.Parent as IKrlAssignment;
                        if (assignment != null)
                        {
                            initializer = assignment.Expression;
                            changes.Add(new RemoveLinesChange(assignment.GetPath(), assignment.Line, assignment.Line));
                        }
                    }
                    else if (reference.AccessMode == AccessMode.Read)
                    {
                        // A read met before the write throws, since no value is known yet. For x =
                        // a + b followed by y = x * 2, the result is y = (a + b) * 2.
                        if (initializer == null)
                        {
                            throw new RefactoringException("Reading access without initializing the value.");
                        }
                        // Only the identifier's characters are replaced, at its column and name
                        // length; the expression text is put in within parentheses.
                        changes.Add(new Common.Refactoring.ReplaceChange(reference.GetPath(), reference.Line, reference.Identifier.Column, reference.Identifier.Name.Length, "(" + initializer.ToKrl() + ")"));
                    }
                    else if (reference.AccessMode == AccessMode.Unknown)
                    {
                        throw new RefactoringException("Access mode of variable is unknown, inlining not possible");
                    }
                }
            }
            
            changes.AddRange(ComputeChangesForDeclaration(symbol));

            // Changes are submitted only after every reference has been checked, so nothing is
            // submitted when any check throws.
            RefactoringManager.MakeChanges(changes, false, true);
        }

        /// <summary>
        /// Lazily yields the reference node around each usage. An identifier used in any other role
        /// throws, which aborts the whole inline.
        /// </summary>
        private IEnumerable<IKrlIdentifierReference> GetReferences(ISymbolTableEntry symbol)
        {
            foreach (IKrlIdentifier reference in symbol.References)
            {
                if (reference.Parent is IKrlIdentifierReference actualReference)
                {
                    yield return actualReference;
                }
                else
                {
                    throw new RefactoringException("Unknown usage of identifier");
                }
            }
        }
    }
}
