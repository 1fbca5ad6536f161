/*
 * For "ReturnValueNotAllowed" results, offers two fixes: strip the value from the RETURN
 * statement, or turn the enclosing routine into a function through the
 * IConvertToFunctionRefactoring. Both read the IKrlReturn stored under "ReturnStatement". Remove
 * edits the text directly. ConvertToFunction passes the enclosing function and, when it is known,
 * the returned expression's type as refactoring parameters.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("ReturnValueNotAllowed")]
    internal class RemoveReturnValue : QuickFixResolverBase
    {
        public RemoveReturnValue(Common.Contracts.IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            return new List<Resolution>()
            {
                new Resolution(this, "Remove", result, Resources.RemoveReturnValue),
                new Resolution(this, "ConvertToFunction", result, Resources.ConvertToFunction),
            };
        }

        public override bool Solve(Resolution resolution)
        {
            switch (resolution.Id)
            {
                case "Remove":
                    return Remove(resolution);

                case "ConvertToFunction":
                    return ConvertToFunction(resolution.Result);

                default:
                    return false;
            }
        }

        private bool ConvertToFunction(AnalyserResult result)
        {
            // A missing or wrongly typed entry returns false before any refactoring is created.
            if (!result.TryGet("ReturnStatement", out IKrlReturn returnStatement))
            {
                return false;
            }

            var function = returnStatement.GetParentNode<IKrlFunction>();
            if (function is null)
            {
                return false;
            }

            var convertRefactoring = RefactoringManager.CreateRefactoring<IConvertToFunctionRefactoring, IKrlContext>();
            var parameters = new RefactoringParameters().AddParameter(function);
            // The type is added only when it is present and not unknown; otherwise the parameters
            // hold just the function.
            var returnType = returnStatement.Expression.GetResultingType();
            if (returnType != null && !returnType.IsUnknown())
            {
                parameters.AddParameter(returnType);
            }

            convertRefactoring.Execute(parameters);

            return true;
        }

        private bool Remove(Resolution resolution)
        {
            if (!resolution.Result.Userdata.ContainsKey("ReturnStatement"))
            {
                return false;
            }

            var returnStatement = resolution.Result.Userdata["ReturnStatement"] as IKrlReturn;
            if (returnStatement == null)
            {
                return false;
            }

            // The cut starts right after the 6-character RETURN keyword and runs to the end of the
            // expression. For example, with "RETURN x" at column 4, the cut starts at 10; if x
            // ends at 12, the length is 2 and " x" is removed.
            var removeStart = returnStatement.Column + "RETURN".Length;
            var removeLength = returnStatement.Expression.EndColumn - removeStart;

            var change = new ReplaceChange(resolution.Result.Path, returnStatement.Line, removeStart, removeLength, "");
            RefactoringManager.MakeChange(change);

            return true;
        }
    }
}
