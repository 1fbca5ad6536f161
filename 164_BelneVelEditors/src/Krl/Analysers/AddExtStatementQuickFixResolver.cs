/*
 * Offers a single quick fix for "MissingFunctionDeclaration" results: it inserts an EXTFCTP
 * declaration for a called function into the function that makes the call. ProvideResolutions
 * always returns the one "AddExtStatement" resolution. Solve reads the call and the called
 * function from the result's Userdata, finds the function that encloses the call, and hands an
 * InsertLineChange to the refactoring manager at the line that GetInsertionLine picks.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Editors.Krl.Analysers
{
    [AnalyserId("MissingFunctionDeclaration")]
    internal class AddExtStatementQuickFixResolver : QuickFixResolverBase
    {
        public AddExtStatementQuickFixResolver(IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            return new List<Resolution>()
            {
                new Resolution(
                    this,
                    "AddExtStatement",
                    result,
                    "Add EXT statement")
            };
        }

        public override bool Solve(Resolution resolution)
        {
            // Only the "Call" key is checked before indexing; Solve returns false without making
            // any change when the entry is missing or is not an IKrlCall.
            if (!resolution.Result.Userdata.ContainsKey("Call"))
            {
                return false;
            }

            var call = resolution.Result.Userdata["Call"] as IKrlCall;
            if (call is null)
            {
                return false;
            }

            // The EXT line goes into the caller's enclosing function, so a call outside any
            // function cannot be fixed.
            var parentFunction = call.GetParentNode<IKrlFunction>();
            if (parentFunction is null)
            {
                return false;
            }

            // The called function supplies only its return type; the name in the statement comes
            // from the call.
            var calledFunction = resolution.Result.Userdata["Function"] as IKrlFunction;
            if (calledFunction is null)
            {
                return false;
            }

            var line = GetInsertionLine(parentFunction);
            var returnType = calledFunction.ReturnType.GetName();
            // The parameter list is always written empty. For example, a call to FOO whose return
            // type name is INT yields "EXTFCTP INT FOO()".
            var newStatement = $"EXTFCTP {returnType} {call.FunctionName}()";

            var change = new InsertLineChange(resolution.Result.Path, line, newStatement, true);
            RefactoringManager.MakeChange(change);

            return true;
        }

        /// <summary>
        /// Scans every statement and keeps the last IKrlDeclaration, so the new line lands next to
        /// the final declaration. When the function has no declarations, it falls back to the
        /// function's own line.
        /// </summary>
        private int GetInsertionLine(IKrlFunction function)
        {
            IKrlDeclaration last = null;
            foreach (var statement in function.Statements)
            {
                if (statement is IKrlDeclaration declaration)
                {
                    last = declaration;
                }
            }

            if (last is null)
            {
                return function.Line;
            }

            return last.Line;
        }
    }
}
