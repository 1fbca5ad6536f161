/*
 * Offers and applies quick fixes that delete surplus arguments from calls with too many arguments.
 * ProvideResolutions returns a parent fix for the flagged call and a child fix covering every
 * flagged call to the same function. Solve dispatches on the resolution id. ComputeChange derives
 * a text removal from the call's argument columns. RemoveForCall gathers other results sharing
 * this result's Id whose call names the same function, ignoring case, and submits all removals in
 * one MakeChanges batch. A failed refactoring result is raised as a RefactoringException rather
 * than returned as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("ParameterCountMissmatch")]
    internal class RemoveArgumentsQuickFixResolver : QuickFixResolverBase
    {
        public RemoveArgumentsQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }
        
        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var call = result.GetNode<IKrlCall>();
            int parameterCount;
            if (call != null && result.TryGet("ParameterCount", out parameterCount))
            {
                var resolution = new Resolution(this, "RemoveSurplusArguments", result, Resources.RemoveSurplusArguments);
                // The child's label is formatted with the call's function name so the user sees
                // which function's calls are affected.
                var allResolution = new Resolution(this, "RemoveArgumentsForAll", result, string.Format(Resources.RemoveSurplusArgumentsForCall, call.FunctionName));
                resolution.ChildResolutions.Add(allResolution);
                return new[] { resolution };
            }

            return new Resolution[0];
        }

        public override bool Solve(Resolution resolution)
        {
            if (resolution.Id == "RemoveSurplusArguments")
            {              
                return RemoveArguments(resolution.Result);
            }

            if (resolution.Id == "RemoveArgumentsForAll")
            {
                return RemoveForCall(resolution.Result);
            }

            return false;
        }

        /// <summary>
        /// Throws RefactoringException when the call node or ParameterCount is missing, so a
        /// malformed result fails loudly instead of making no change.
        /// </summary>
        private static ChangeBase ComputeChange(AnalyserResult result)
        {
            var call = result.GetNode<IKrlCall>();
            if (call == null)
            {
                throw new RefactoringException("The node was not set in the result, or was not of type IKrlCall");
            }

            int parameterCount;
            if (!result.TryGet("ParameterCount", out parameterCount))
            {
                throw new RefactoringException("ParameterCount was not passed to the result");
            }

            // Removal starts at the end of the last argument to keep, or at the first argument
            // when none are kept, and runs to the end of the last argument. Example:
            // ParameterCount 1 with arguments at columns 5–7 and 9–11 gives start 7 and length 4,
            // removing the separator and the second argument; ParameterCount 0 gives start 5 and
            // length 6, removing all arguments.
            var removeStart = parameterCount == 0 ? call.Arguments[0].Column : call.Arguments[parameterCount - 1].EndColumn;
            var removeEnd = call.Arguments.Last().EndColumn;

            // The change covers only call.Line, so all removed arguments must sit on the call's
            // line.
            return new ReplaceChange(call.GetPath(), call.Line, removeStart, removeEnd - removeStart, string.Empty);
        }

        private static IEnumerable<AnalyserResult> GetResultsForSameCall(AnalyserResult result)
        {
            // The null-conditional makes a result without a call node yield no matches instead of
            // throwing.
            var functionName = result.GetNode<IKrlCall>()?.FunctionName;
            if (string.IsNullOrWhiteSpace(functionName))
            {
                yield break;
            }

            foreach (var other in result.GetOtherResults(result.Id))
            {
                if (string.Equals(other.GetNode<IKrlCall>()?.FunctionName, functionName, 
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return other;
                }
            }
        }

        private bool RemoveArguments(AnalyserResult result)
        {
            var change = ComputeChange(result);
            var refactoringResult = RefactoringManager.MakeChange(change, false);
            if (!refactoringResult.Success)
            {
                throw new RefactoringException(refactoringResult.ErrorMessage);
            }
            return true;
        }

        private bool RemoveForCall(AnalyserResult result)
        {
            // The other matching results are computed first and the flagged result is appended
            // last, so all edits are submitted together in a single batch.
            var changes = GetResultsForSameCall(result).Select(ComputeChange).ToList();
            changes.Add(ComputeChange(result));
            var refactoringResult = RefactoringManager.MakeChanges(changes, false, true);
            if (!refactoringResult.Success)
            {
                throw new RefactoringException(refactoringResult.ErrorMessage);
            }
            return true;
        }
    }
}
