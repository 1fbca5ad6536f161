using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("ParameterCountMissmatch")]
    internal class IntroduceParameterQuickFixResolver : QuickFixResolverBase
    {
        public IntroduceParameterQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }
        
        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var call = result.GetNode<IKrlCall>();
            int parameterCount;
            if (call != null && result.TryGet("ParameterCount", out parameterCount))
            {
                var resolution = new Resolution(this, "IntroduceParameter", result, Resources.IntroduceParameter);
                resolution.ChildResolutions.Add(new Resolution(this, "IntroduceWithValue", result, Resources.IntroduceParameterWithValue));
                resolution.ChildResolutions.Add(new Resolution(this, "IntroduceWithTodo", result, Resources.IntroduceParameterWithTodo));
                return new[] { resolution };
            }
            
            return new Resolution[0];
        }

        public override bool Solve(Resolution resolution)
        {
            var refactoringParameters = CreateRefactoringParameters(resolution);

            var context = RefactoringManager.CurrentContext<IKrlContext>();
            var refactoring = RefactoringManager.CreateRefactoring<IIntroduceParameterRefactoring, IKrlContext>();
            // If the refactoring cannot run with these parameters in the current context, nothing
            // is changed and false reports that the fix was not applied.
            if (!refactoring.CanExecute(context, refactoringParameters))
                return false;
            refactoring.Execute(refactoringParameters);
            return true;
        }

        /// <summary>
        /// Parameters are added step by step; when "Function" or the call node is missing, the
        /// partial set built so far is returned early.
        /// </summary>
        private static RefactoringParameters CreateRefactoringParameters(Resolution resolution)
        {
            var result = resolution.Result;
            var parameters = new RefactoringParameters();

            IKrlFunction function;
            if (!result.TryGet("Function", out function))
            {
                return parameters;
            }

            parameters.AddParameter("Function", function);

            var call = result.GetNode<IKrlCall>();
            if (call == null)
            {
                return parameters;
            }

            parameters.AddParameter("Call", call);

            // The argument at index ParameterDefinitions.Count is the first one past the declared
            // parameters: a function with 2 parameters called with 3 arguments selects the third
            // argument. This needs the call to have more arguments than the function has
            // parameters.
            var parameterArgument = call.Arguments[function.ParameterDefinitions.Count];
            var datatype = parameterArgument.GetResultingType();
            // ParameterType is added only when the argument's type is known; otherwise the entry
            // is left out.
            if (!datatype.IsUnknown())
            {
                parameters.AddParameter("ParameterType", datatype.GetName());
            }            

            // Only the two child ids add an adjustment value; the parent id "IntroduceParameter"
            // gets neither CallAdjustmentValue nor Calls.
            if (resolution.Id == "IntroduceWithValue")
            {
                parameters.AddParameter("CallAdjustmentValue", parameterArgument.ToKrl());
                // All other calls of the function are collected, excluding the flagged call by
                // Equals; Calls is added only when at least one exists, so a function called once
                // gets no Calls entry.
                var matchingCalls = function.GetCalls().Where(x => !Equals(call, x)).ToArray();
                if (matchingCalls.Length != 0)
                {
                    parameters.AddParameter("Calls", matchingCalls);
                }
            }

            if (resolution.Id == "IntroduceWithTodo")
            {
                parameters.AddParameter("CallAdjustmentValue", "TODO");
                var matchingCalls = function.GetCalls().Where(x => !Equals(call, x)).ToArray();
                if (matchingCalls.Length != 0)
                {
                    parameters.AddParameter("Calls", matchingCalls);
                }
            }

            return parameters;
        }
    }
}
