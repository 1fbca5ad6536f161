/*
 * Reports variables that a KRL function reads before anything writes them, and parameters it reads
 * although some caller may not pass them. For each function, AnalyseFunction builds a table of
 * parameter names and walks every declared identifier with its references.
 * ComputeRelevantReference picks the use that decides the case, and when that use is a read it
 * must pass the suppression, on_error_proceed and VARSTATE checks before an error or warning is
 * added. The file-wide suppression flags are read once per file and passed down, while comment
 * suppression is checked per reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class InitializationAnalyser : BackgroundFileAnalyser
    {
        internal const string AccessBeforeInitialization = "AccessBeforeInitialization";
        internal const string UncheckedParameterAccess = "UncheckedParameterAccess";

        /// <summary>
        /// Maps each message id to its default severity: reads before initialization are errors,
        /// and unchecked parameter reads are warnings.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> messageIds;

        public InitializationAnalyser()
        {
            this.messageIds = new Dictionary<string, AnalyserResultType>
            {
                { AccessBeforeInitialization, AnalyserResultType.Error },
                { UncheckedParameterAccess, AnalyserResultType.Warning }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get { return this.messageIds; }
        }

        /// <summary>
        /// The two file-wide suppression switches are read once here, so the loop over references
        /// does not query them again for each one.
        /// </summary>
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            var suppressUncheckedParameterAccess = this.IsSuppressed(UncheckedParameterAccess);
            var suppressAccessBeforeInitialization = this.IsSuppressed(AccessBeforeInitialization);

            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function, suppressUncheckedParameterAccess, suppressAccessBeforeInitialization);
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new InitializationAnalyser();
        }

        /// <summary>
        /// Builds a lower-cased parameter name table whose value is true when some call passes
        /// fewer arguments than the parameter's position needs. Example: parameters A, B, C and
        /// calls passing 3 and 2 arguments give a smallest count of 2, so A and B map to false and
        /// C to true. With no calls, every parameter maps to false. Names that differ only in case
        /// share one entry, and the later one wins.
        /// </summary>
        private static Dictionary<string, bool> ComputeParameterNames(IKrlFunction function)
        {
            var result = new Dictionary<string, bool>();
            var calls = function.GetCalls().ToList();

            // Search for call which passes fewest arguments.
            var maxArgumentCallSize = calls
                .OrderBy(c => c.Arguments.Count)
                .Select(c => c.Arguments.Count)
                .FirstOrDefault();

            // The sort above yields the smallest argument count over all calls, or 0 when there
            // are none; the Any test keeps that 0 from marking every parameter.
            for (var index = 0; index < function.ParameterDefinitions.Count; index++)
            {
                var parameter = function.ParameterDefinitions[index];

                if (calls.Any() && maxArgumentCallSize < index + 1)
                {
                    // At least one call exists that does not pass enough arguments: One argument is missed.
                    result[parameter.Id.Name.ToLowerInvariant()] = true;
                }
                else
                {
                    // Every call passes at least as much arguments as this parameter is defined.
                    result[parameter.Id.Name.ToLowerInvariant()] = false;
                }
            }

            return result;
        }

        private static IKrlIdentifierReference ComputeRelevantReference(VariableWithReferences idWithReference)
        {
            var relevantUsage = idWithReference.References.FirstOrDefault();

            if (relevantUsage == null)
            {
                return null;
            }

            if (idWithReference.References.Count <= 1)
            {
                return relevantUsage;
            }

            foreach (var reference in idWithReference.References.Skip(1))
            {
                if (relevantUsage.AccessMode == AccessMode.Write && relevantUsage.Line == reference.Line)
                {
                    // Two references to same variable in same line: One on the left side, one on the right side of an assignment.
                    relevantUsage = reference;
                }
                else
                {
                    return relevantUsage;
                }
            }

            return relevantUsage;
        }

        /// <summary>
        /// Precondition: the id must be a key of the table, which AnalyseFunction checks with
        /// ContainsKey first; otherwise the indexer throws.
        /// </summary>
        private static bool WasCalledWithAllParameters(Dictionary<string, bool> parameterNames, string loweredId)
        {
            return parameterNames[loweredId] == false;
        }

        /// <summary>
        /// Only a variable whose chosen reference is a read can be reported; unreferenced variables
        /// and variables first touched by a write are skipped.
        /// </summary>
        private void AnalyseFunction(IKrlFunction function, bool suppressUncheckedParameterAccess, bool suppressAccessBeforeInitialization)
        {
            var parameterNames = InitializationAnalyser.ComputeParameterNames(function);
            var variablesWithReferences = this.GetVariablesWithReferences(function);

            foreach (var idWithReference in variablesWithReferences)
            {
                var relevantUsage = InitializationAnalyser.ComputeRelevantReference(idWithReference);
                if (relevantUsage == null || relevantUsage.AccessMode != AccessMode.Read)
                {
                    continue;
                }

                var loweredId = relevantUsage.Name.ToLowerInvariant();
                AnalyserResult result;
                // A reference matches a parameter regardless of case. The read is excused when
                // every call passes that argument, when on_error_proceed is on the line above, or
                // when an earlier VARSTATE call checks it.
                if (parameterNames.ContainsKey(loweredId))
                {
                    // Variable shadows a parameter.
                    if (suppressUncheckedParameterAccess
                        || this.IsSuppressed(this.GetComment(relevantUsage), UncheckedParameterAccess)
                        || WasCalledWithAllParameters(parameterNames, loweredId)
                        || this.MarkedWithOnErrorProceed(relevantUsage)
                        || this.VarStateChecked(relevantUsage))
                    {
                        continue;
                    }

                    result = new AnalyserResult(this, UncheckedParameterAccess)
                    {
                        Line = relevantUsage.Line,
                        Column = relevantUsage.Identifier.Column,
                        Length = relevantUsage.Identifier.Name.Length,
                        Message = string.Format(AnalyserResources.ParameterAccessWithoutCheck, relevantUsage.Name),
                        Path = relevantUsage.GetPath(),
                        Node = relevantUsage
                    };
                    result.Userdata["messageId"] = UncheckedParameterAccess;
                }
                else
                {
                    // A local read before initialization is excused inside a STRLEN call, after
                    // on_error_proceed on the previous line, after an earlier VARSTATE check, or
                    // by file or comment suppression.
                    if (this.IsUsedInSpecialFunction(relevantUsage)
                        || this.MarkedWithOnErrorProceed(relevantUsage)
                        || this.VarStateChecked(relevantUsage)
                        || suppressAccessBeforeInitialization
                        || this.IsSuppressed(this.GetComment(relevantUsage), AccessBeforeInitialization))
                    {
                        continue;
                    }

                    result = new AnalyserResult(this, AccessBeforeInitialization)
                    {
                        Line = relevantUsage.Line,
                        Column = relevantUsage.Identifier.Column,
                        Length = relevantUsage.Identifier.Name.Length,
                        Message = string.Format(AnalyserResources.UsageBeforeInitialisation, relevantUsage.Identifier.Name),
                        Path = relevantUsage.GetPath(),
                        Node = relevantUsage
                    };
                    result.Userdata["messageId"] = AccessBeforeInitialization;
                }

                result.Userdata["Root"] = relevantUsage;
                result.Userdata["SuppressCommentLine"] = relevantUsage.Line;

                // The result is built for signal declarations too but is only added for other
                // declarations, so signals never produce a finding.
                if (!this.IsSignal(idWithReference))
                {
                    this.AddResult(result);
                }
            }
        }

        /// <summary>
        /// Any enclosing call counts, not only the direct parent, and the name is compared without
        /// regard to case.
        /// </summary>
        private bool IsUsedInSpecialFunction(IKrlIdentifierReference relevantUsage)
        {
            var functionCall = relevantUsage.GetParentNode<IKrlCall>();
            return functionCall != null && string.Equals(functionCall.FunctionName, "STRLEN", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// on_error_proceed does only affect the first line of an instruction flow or a movement (at the moment).
        /// So this method returns <c>true</c> when reference is encapsulated in instruction like this.
        /// </summary>
        private bool CannotHaveOnErrorProceed(IKrlIdentifierReference firstUsage)
        {
            // Climbs from the reference past enclosing additions, logical expressions and other
            // expressions. The first other ancestor decides the result, and reaching the root
            // gives false.
            var parent = firstUsage.Parent;
            while (parent != null)
            {
                if (parent is IKrlAddition)
                {
                    parent = parent.Parent;
                }
                else if (parent is IKrlLogicalExpression)
                {
                    parent = parent.Parent;
                }
                else if (parent is IKrlExpression)
                {
                    parent = parent.Parent;
                }
                else
                {
                    break;
                }
            }

            return parent is IKrlInstructionFlow || parent is MovementBase;
        }

        /// <summary>
        /// Lazily yields one entry for each identifier of each declaration, paired with all
        /// references to that name in the function. Declarations that expose no identifiers are
        /// skipped.
        /// </summary>
        private IEnumerable<VariableWithReferences> GetVariablesWithReferences(IKrlFunction function)
        {
            foreach (var declaration in function.GetDeclarations())
            {
                var identifiableDeclaration = declaration as IIdentifiable;
                if (identifiableDeclaration == null)
                {
                    continue;
                }

                foreach (var id in identifiableDeclaration.GetIds())
                {
                    var references = function.GetIdReferences(id.Name, true).ToList();
                    yield return new VariableWithReferences(references, declaration);
                }
            }
        }

        private bool IsSignal(VariableWithReferences variable)
        {
            return variable.Declaration is IKrlSignalDeclaration;
        }

        /// <summary>
        /// True only when the function has an on_error_proceed statement on the line directly above
        /// the reference. The reference must also not be inside an instruction flow or movement,
        /// not on the same line as an enclosing flow, and not a direct child of a movement.
        /// </summary>
        private bool MarkedWithOnErrorProceed(IKrlIdentifierReference firstUsage)
        {
            var usage = firstUsage;
            var detectedFunction = usage.GetParentNode<IKrlFunction>();

            if (detectedFunction == null)
            {
                // Cannot check whether there is on_error_proceed relevant.
                return false;
            }

            if (this.CannotHaveOnErrorProceed(usage))
            {
                return false;
            }

            var flow = usage.GetParentNode<IKrlInstructionFlow>();
            if (flow != null && flow.Line == usage.Line)
            {
                return false;
            }

            if (usage.Parent is MovementBase)
            {
                return false;
            }

            var statementInPrevLine = detectedFunction.GetStatement<IKrlOnErrorProceed>(usage.Line - 1);

            return statementInPrevLine != null;
        }

        /// <summary>
        /// Only the first VARSTATE call whose first argument is a constant string equal to the
        /// name, ignoring case, is used. The reference counts as checked when its line is after
        /// that call's line.
        /// </summary>
        private bool VarStateChecked(IKrlIdentifierReference firstUsage)
        {
            var detectedFunction = firstUsage.GetParentNode<IKrlFunction>();
            var varstateCalls = CallFinder.GetCalls("VARSTATE", detectedFunction.Statements);
            foreach (var varstateCall in varstateCalls)
            {
                var argument = varstateCall.Arguments.FirstOrDefault();
                if (argument != null && string.Equals(argument.GetConstantString(), firstUsage.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return firstUsage.Line > varstateCall.Line;
                }
            }

            return false;
        }

        /// <summary>
        /// Pairs a declaration with the references to one of its identifiers, as produced by
        /// GetVariablesWithReferences.
        /// </summary>
        private class VariableWithReferences
        {
            public VariableWithReferences(List<IKrlIdentifierReference> identifiers, IKrlDeclaration declaration)
            {
                this.References = identifiers;
                this.Declaration = declaration;
            }

            public IKrlDeclaration Declaration { get; }

            public List<IKrlIdentifierReference> References { get; }
        }
    }
}
