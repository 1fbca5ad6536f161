/*
 * Turns a variable used in a KRL function into a new parameter of that function, and edits every
 * call to that function to match. When an identifier can be resolved from the parameters or the
 * cursor, the data comes from that identifier and the function around it. Otherwise the data comes
 * entirely from the refactoring parameters. Either path yields a RefactoringData, which is read
 * through the context cache, so CanExecute and Execute look it up under the same key. Execute
 * checks the data again, builds the list of edits and passes it to the refactoring manager, with
 * "Silent" defaulting to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Common.Refactoring
{
    using Resources = BelneVel.Editors.Properties.Resources;
    internal partial class IntroduceParameterRefactoring : IIntroduceParameterRefactoring
    {
        public IntroduceParameterRefactoring([NotNull] IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
        }

        public bool CanExecute(IKrlContext context)
        {
            // Empty parameters mean the identifier and the function are resolved from the context
            // alone.
            return CanExecute(context, new RefactoringParameters());
        }

        public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
        {
            RefactoringData data = ComputeRefactoringData(context, parameters);

            // Null data counts as not executable, just like data whose own CanExecute check fails.
            return data?.CanExecute() == true;
        }

        public void Execute(IKrlContext context, IRefactoringParameters parameters)
        {
            RefactoringData data = ComputeRefactoringData(context, parameters);

            // Null data means no function could be found for the identifier, and the error has
            // already been shown.
            if (data == null || !data.CanExecute())
            {
                return;
            }

            // ComputeRequiredChanges is a lazy iterator, so ToList runs it once and creates every
            // change before any change is applied.
            List<ChangeBase> changes = ComputeRequiredChanges(data).ToList();

            bool silent = parameters.GetValue("Silent", false);
            RefactoringManager.MakeChanges(changes, silent, true);
        }

        public void Execute(IKrlContext context) => Execute(context, new RefactoringParameters());

        public void Execute() => Execute(RefactoringManager.CurrentContext<IKrlContext>());

        public void Execute(IRefactoringParameters parameters) => Execute(RefactoringManager.CurrentContext<IKrlContext>(), parameters);

        public IRefactoringManager RefactoringManager { get; }

        /// <summary>
        /// Returns the zero-based position of the first argument that is a bare reference to the
        /// identifier's name, compared without case, or -1 if there is none. Arguments that are not
        /// identifier references still count toward the position: in Foo(A, X+1, B), B gives 2.
        /// </summary>
        private static int GetArgumentIndex(IKrlIdentifier identifier, IKrlCall call)
        {
            int idx = 0;

            foreach (IKrlExpression node in call.Arguments)
            {
                if (node.TryGetIdentifierReference(out IKrlIdentifierReference idRef))
                {
                    if (string.Equals(idRef.Name, identifier.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return idx;
                    }
                }

                idx++;
            }

            return -1;
        }

        /// <summary>
        /// Returns null when the identifier is not inside a call or is not passed as a bare
        /// argument. It also returns null when no function matches the call by name, that function
        /// has too few parameters, or the parameter's declaration is not a variable declaration.
        /// </summary>
        private static string GuessDataTypeFromCall(IKrlIdentifier identifier)
        {
            IKrlCall call = identifier.GetParentNode<IKrlCall>();
            if (call != null)
            {
                int pos = GetArgumentIndex(identifier, call);
                if (pos < 0)
                {
                    return null;
                }

                IKrlFunction callCandidate = call.FindCandidate(MatchPrecision.Name);
                // A position of 2 needs at least three parameter definitions; with fewer, nothing
                // can be read.
                if (callCandidate == null
                    || callCandidate.ParameterDefinitions.Count <= pos)
                {
                    return null;
                }

                if (callCandidate.ParameterDefinitions[pos].Id.GetDeclaration() is IVariableDeclaration parameterDeclaration)
                {
                    return parameterDeclaration.Type.GetName();
                }
            }

            return null;
        }

        /// <summary>
        /// Works only when the identifier is the target of its enclosing assignment. The type of
        /// the assigned expression comes first; if that type is unknown and the value is an
        /// aggregate, the first visible struc declaration that accepts the aggregate is used.
        /// </summary>
        private static bool TryGuessFromAssignment(IKrlIdentifier identifier, out string guessedDataType)
        {
            IKrlAssignment assignment = identifier.GetParentNode<IKrlAssignment>();
            if (assignment != null && string.Equals(assignment.IdReference.Name, identifier.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                IKrlDataType expressionType = assignment.Expression.GetResultingType();
                if (!expressionType.IsUnknown())
                {
                    // We can deduce the variable's data type from the assigned expression
                    guessedDataType = expressionType.GetName();
                    return true;
                }

                if (assignment.Expression.TryGetAggregate(out IKrlAggregate aggregate))
                {
                    // If several struc types accept the aggregate, the first in visibility order
                    // wins.
                    IKrlStrucDeclaration strucType = aggregate.GetVisibleStrucDeclarations().FirstOrDefault(x => x.IsAssignableFrom(aggregate));
                    if (strucType != null)
                    {
                        // This identifier is assigned to an aggregate and we can guess the variable's type
                        guessedDataType = strucType.Name;
                        return true;
                    }
                }
            }

            guessedDataType = null;
            return false;
        }

        private RefactoringData ComputeFromContext(IKrlContext context, IRefactoringParameters parameters, IKrlIdentifier identifier)
        {
            IKrlFunction function = GetFunctionForParameter(context, parameters);
            if (function == null)
            {
                // The error is shown whenever the function cannot be resolved, and that includes
                // calls made only through CanExecute.
                RefactoringManager.ShowError(Resources.FunctionNotFound);

                return null;
            }

            return ComputeRefactoringData(identifier, function);
        }

        /// <summary>
        /// Used when no identifier exists, so no Initialization is set and nothing is removed. The
        /// function must be supplied, and every other value falls back to a default. Each value is
        /// read through the context cache under its property name.
        /// </summary>
        private RefactoringData ComputeFromParameters(IKrlContext context, IRefactoringParameters parameters)
        {
            IKrlFunction function = context.GetCached(nameof(RefactoringData.Function), () => GetFunction(parameters));
            if (function == null)
            {
                // A RefactoringData with no function is returned instead of null; its CanExecute
                // then returns false.
                return new RefactoringData(null);
            }

            // If no type is given, the text "Unknown" goes straight into the DECL line.
            string fallbackDataType = context.GetCached(nameof(RefactoringData.ParameterType), () => parameters.GetValue(nameof(RefactoringData.ParameterType), () => "Unknown"));

            return new RefactoringData(function)
            {
                ParameterType = fallbackDataType,
                ParameterName = context.GetCached(nameof(RefactoringData.ParameterName), () => GetParameterName(function, parameters)),
                Calls = context.GetCached(nameof(RefactoringData.Calls), () => parameters.GetValue(nameof(RefactoringData.Calls), (IEnumerable<IKrlCall>)Array.Empty<IKrlCall>())),
                CallAdjustmentValue = context.GetCached(nameof(RefactoringData.CallAdjustmentValue), () => parameters.GetValue(nameof(RefactoringData.CallAdjustmentValue), "TODO")),
            };
        }

        private RefactoringData ComputeRefactoringData(IKrlContext context, IRefactoringParameters parameters)
        {
            return context.GetCached(nameof(RefactoringData), () => ComputeRefactoringDataInternal(context, parameters));
        }

        private RefactoringData ComputeRefactoringData(IKrlIdentifier identifier, IKrlFunction function)
        {
            // The as cast yields null when the name is not declared as a variable.
            // FindInitialization then falls back to the assignment that encloses the identifier.
            IVariableDeclaration declaration = function.GetDeclaration(identifier.Name) as IVariableDeclaration;

            return new RefactoringData(function)
            {
                Identifier = identifier,
                ParameterType = GuessDataType(function, identifier),
                Initialization = FindInitialization(declaration, identifier),
                Calls = function.GetCalls().ToArray(),
            };
        }

        private RefactoringData ComputeRefactoringDataInternal(IKrlContext context, IRefactoringParameters parameters)
        {
            // Whether an identifier can be found decides the path: the identifier path, or the
            // path driven only by parameters.
            IKrlIdentifier identifier = context.GetCached(nameof(RefactoringData.Identifier), () => GetIdentifier(context, parameters));
            if (identifier == null)
            {
                return ComputeFromParameters(context, parameters);
            }
            else
            {
                return ComputeFromContext(context, parameters, identifier);
            }
        }

        /// <summary>
        /// Yields the edits in a fixed order: insert the parameter, add the DECL line if needed,
        /// remove the initializing line, then add an argument to each call. Nothing runs until the
        /// sequence is enumerated.
        /// </summary>
        private IEnumerable<ChangeBase> ComputeRequiredChanges(RefactoringData refactoringData)
        {
            IKrlFunction function = refactoringData.Function;
            yield return function.InsertParameter(refactoringData.ParameterName);

            // When a variable with this name is already declared in the function, as when a local
            // variable is being turned into a parameter, that existing declaration is kept and no
            // DECL line is added.
            if (!function.SymbolTable.ContainsDeclaration(refactoringData.ParameterName))
            { // only declare this variable, when there is no variable with this name - so check this

                int line = GetInsertionLine(function);
                yield return new InsertLineChange(function.GetPath(), line, $"DECL {refactoringData.ParameterType} {refactoringData.ParameterName}", true);
            }

            if (refactoringData.Initialization != null)
            {
                int line = refactoringData.Initialization.Line;
                // Only the single line of the assignment is removed, from its start line to the
                // same line.
                yield return new RemoveLinesChange(function.GetPath(), line, line);
            }

            foreach (IKrlCall call in refactoringData.Calls)
            {
                int want = refactoringData.Function.ParameterDefinitions.Count;

                // Each call receives the function's current parameter count as the number of
                // arguments it should end up with.
                yield return call.AddCallArgument(refactoringData.CallAdjustmentValue, want);
            }
        }

        [CanBeNull]
        private IKrlAssignment FindInitialization(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier)
        {
            if (variableDeclaration != null)
            {
                IKrlFunction declarationFunction = variableDeclaration.GetParentNode<IKrlFunction>();
                IKrlFunction identifierFunction = identifier.GetParentNode<IKrlFunction>();
                if (!Equals(declarationFunction, identifierFunction))
                {
                    return null;
                }

                IKrlStatement statement = variableDeclaration.Next ?? identifier.GetParentNode<IKrlStatement>();

                while (ShouldContinue(statement))
                {
                    if (statement is IKrlAssignment assignment)
                    {
                        if (string.Equals(assignment.IdReference.Name, identifier.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return assignment;
                        }
                    }

                    statement = statement.Next;
                }

                return null;
            }

            // Without a declaration, the enclosing assignment is returned even when the identifier
            // is on its right-hand side.
            return identifier.GetParentNode<IKrlAssignment>();
        }

        /// <summary>
        /// Returns a function only when one is supplied explicitly in the parameters; nothing is
        /// inferred from the context.
        /// </summary>
        private IKrlFunction GetFunction(IRefactoringParameters parameters)
        {
            if (parameters.Contain<IKrlFunction>(nameof(RefactoringData.Function)))
            {
                return parameters.GetValue<IKrlFunction>(nameof(RefactoringData.Function));
            }

            return null;
        }

        [CanBeNull]
        private IKrlFunction GetFunctionForParameter([NotNull] IKrlContext context, [NotNull] IRefactoringParameters parameters)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (parameters.Contain<IKrlFunction>(nameof(RefactoringData.Function)))
            {
                return parameters.GetValue<IKrlFunction>(nameof(RefactoringData.Function));
            }

            IKrlIdentifier identifier = context.GetCached(nameof(RefactoringData.Identifier), () => GetIdentifier(context, parameters));
            if (identifier == null)
            {
                return null;
            }

            return GetFunctionOfIdentifier(context, identifier);
        }

        /// <summary>
        /// The function whose body holds the identifier: the parameter is introduced there.
        /// </summary>
        [CanBeNull]
        private static IKrlFunction GetFunctionOfIdentifier(IKrlContext context, [NotNull] IKrlIdentifier identifier)
        {
            // Falls back to the function around the cursor element when the identifier has no
            // function ancestor.
            return identifier.GetParentNode<IKrlFunction>() ?? context.CurrentElement?.GetParentNode<IKrlFunction>();
        }

        [CanBeNull]
        private IKrlIdentifier GetIdentifier(IKrlContext context, IRefactoringParameters parameters)
        {
            return parameters.GetValue(() => GetIdentifierFromContext(context));
        }

        [CanBeNull]
        private IKrlIdentifier GetIdentifierFromContext(IKrlContext context)
        {
            IKrlNode element = context.CurrentElement;
            if (element == null)
            {
                return null;
            }

            if (element is IKrlIdentifier identifier)
            {
                return identifier;
            }

            if (element is IKrlIdentifierReference idRef)
            {
                return idRef.Identifier;
            }

            if (element is IVariableDeclaration varDecl && varDecl.IdentifierCount == 1)
            {
                return varDecl.Id;
            }

            return null;
        }

        private int GetInsertionLine(IKrlFunction function)
        {
            IKrlDeclaration lastDecl = null;

            foreach (IKrlStatement node in function.Statements)
            {
                if (node is IKrlDeclaration decl)
                {
                    lastDecl = decl;
                }
                else if (node is IKrlEmptyLine)
                {
                }
                else
                {
                    break;
                }
            }

            if (lastDecl == null)
            {
                return function.Line;
            }

            return lastDecl.Line;
        }

        private string GetParameterName(IKrlFunction function, IRefactoringParameters parameters)
        {
            // A ParameterName given in the parameters wins. Otherwise the template (default VALUE)
            // gets numeric suffixes until no existing parameter matches it without regard to case:
            // with VALUE and value1 present, the result is VALUE2.
            return parameters.GetValue(nameof(RefactoringData.ParameterName), () =>
            {
                HashSet<string> exists = new HashSet<string>(function.ParameterDefinitions.Select(x => x.Id.Name), StringComparer.OrdinalIgnoreCase);
                string paramName = parameters.GetValue("ParameterNameTemplate", "VALUE");

                string candidate = paramName;
                int counter = 1;
                while (exists.Contains(candidate))
                {
                    candidate = paramName + counter++;
                }

                return candidate;
            });
        }

        private string GuessDataType(IKrlFunction function, IKrlIdentifier identifier)
        {
            // The identifier's own assignment or call context comes first.
            string guessed = GuessDataType(identifier);
            if (guessed != null)
            { // The data type was guessed from the call or an assignment - so, this is the best result
                return guessed;
            }

            // Then each reference to the same name in the function is tried in order, and the
            // first guess is used; "INT" is the last resort.
            foreach (IKrlIdentifierReference reference in function.GetIdReferences(identifier.Name))
            {
                guessed = GuessDataType(reference.Identifier);
                if (guessed != null)
                {
                    return guessed;
                }
            }

            return "INT";
        }

        private string GuessDataType(IKrlIdentifier identifier)
        {
            // An assignment is tried before a call, so a type taken from the assigned value
            // overrides the type of a call parameter.
            if (TryGuessFromAssignment(identifier, out string guessedDataType))
            {
                return guessedDataType;
            }

            return GuessDataTypeFromCall(identifier);
        }

        /// <summary>
        /// True only for declarations, empty lines and assignments, the statements
        /// FindInitialization may pass while searching for the initializer.
        /// </summary>
        private bool ShouldContinue(IKrlStatement statement)
        {
            if (statement is IKrlDeclaration)
            {
                return true;
            }

            if (statement is IKrlEmptyLine)
            {
                return true;
            }

            if (statement is IKrlAssignment)
            {
                return true;
            }

            return false;
        }

        private class RefactoringData
        {
            private IEnumerable<IKrlCall> calls;

            private IKrlAssignment initialization;

            private string parameterName;

            public RefactoringData(IKrlFunction function)
            {
                Function = function;
            }

            /// <summary>
            /// The placeholder text that goes into calls when no initial value is known.
            /// </summary>
            public string CallAdjustmentValue { get; set; } = "TODO";

            public IEnumerable<IKrlCall> Calls
            {
                // Never null, so ComputeRequiredChanges can enumerate it without a check.
                get => calls ?? Enumerable.Empty<IKrlCall>();
                set => calls = value;
            }

            public IKrlFunction Function { get; }

            public IKrlIdentifier Identifier { get; set; }

            public IKrlAssignment Initialization
            {
                get => initialization;
                set
                {
                    initialization = value;
                    CallAdjustmentValue = initialization?.Expression?.ToKrl() ?? "TODO";
                }
            }

            public string ParameterName
            {
                // A name set explicitly wins; otherwise the identifier's own name becomes the
                // parameter name.
                get => parameterName ?? Identifier?.Name;
                set => parameterName = value;
            }

            public string ParameterType { get; set; }

            /// <summary>
            /// Requires a function and a non-blank name. It rejects a name that matches an existing
            /// parameter without regard to case, and an identifier declared inside an
            /// IDeclarationList. A null Identifier passes that last test.
            /// </summary>
            public bool CanExecute()
            {
                if (Function == null)
                {
                    return false;
                }

                if (string.IsNullOrWhiteSpace(ParameterName))
                {
                    return false;
                }

                if (FunctionContainsParameter(Function, ParameterName)
                    || DatFileVariable(Identifier))
                {
                    return false;
                }

                return true;
            }

            private bool DatFileVariable(IKrlIdentifier identifier)
            {
                // True when the identifier's declaration sits inside an IDeclarationList node;
                // false when the identifier or its declaration is null.
                return identifier?.GetDeclaration()?.GetParentNode<IDeclarationList>() != null;
            }

            private bool FunctionContainsParameter(IKrlFunction function, string parameter)
            {
                return function.ParameterDefinitions.Any(pd => string.Equals(pd.Id.Name, parameter, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
