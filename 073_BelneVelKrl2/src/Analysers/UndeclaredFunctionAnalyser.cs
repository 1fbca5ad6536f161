/*
 * Reports calls in source and sub files that resolve to no visible function or EXT declaration,
 * and calls whose returned value is discarded. TryMatchFunction resolves each call in each
 * function. It looks first among the functions visible to the call, then at EXT declarations from
 * the calling function's statements, the module's declaration list and the declaration lists of
 * system modules, in that order. Names are compared without regard to case. A resolved call goes
 * on to the return-value check, and an unresolved one becomes an UndeclaredFunction result.
 * Suppressing UndeclaredFunction for the analyser stops both checks, while a suppression comment
 * on a call skips just that call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>Analyser for an undeclared function and a function which returned value isn't used. </summary>
    public class UndeclaredFunctionAnalyser : BackgroundFileAnalyser
    {
        internal const string UndeclaredFunction = "UndeclaredFunction";
        internal const string ReturnValueNotEvaluated = "ReturnValueNotEvaluated";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>Initializes a new instance of the <see cref="UndeclaredFunctionAnalyser"/> class.</summary>
        public UndeclaredFunctionAnalyser()
        {
            // UndeclaredFunction combines the Error and Unknown flags as its default, while
            // ReturnValueNotEvaluated is a plain Error.
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { UndeclaredFunction, AnalyserResultType.Error | AnalyserResultType.Unknown },
                { ReturnValueNotEvaluated, AnalyserResultType.Error }
            };
        }

        /// <summary>Gets the default result types.</summary>
        /// <value>The default result types.</value>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => this.defaultIds;

        /// <summary>Analysis implementation for source files.</summary>
        /// <param name="sourceFile">The source file.</param>
        /// <exception cref="ArgumentNullException">sourceFile</exception>
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            // This one flag gates the whole analysis, including the ReturnValueNotEvaluated check.
            if (this.IsSuppressed(UndeclaredFunction))
            {
                return;
            }

            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            var calls = function.Statements.GetCalls();
            foreach (var call in calls)
            {
                // Interpreter token calls are never resolved or reported, and a suppression
                // comment on a call skips both of its checks.
                if (call.IsInterPreterTokenCall || this.IsSuppressed(this.GetComment(call), UndeclaredFunction))
                {
                    continue;
                }

                this.AnalyseCall(function, call);
            }
        }

        private void AnalyseCall(IKrlFunction function, IKrlCall call)
        {
            if (this.TryMatchFunction(call, out var matchingFunction))
            {
                this.AnalyseReturnValueEvaluation(call, matchingFunction);
                return;
            }

            if (matchingFunction != null && this.FunctionContainsExtFctFor(function, matchingFunction))
            {
                return;
            }

            var result = new AnalyserResult(this, UndeclaredFunction)
            {
                Line = call.Line,
                Column = call.Column,
                Length = call.FunctionName.Length,
                Message = string.Format(AnalyserResources.UndeclaredFunctionMessage, call.FunctionName),
                Path = call.GetPath(),
                Node = call
            };

            // Records the call as both call and root node, along with the line a suppression
            // comment would refer to.
            result.Userdata["SuppressCommentLine"] = call.Line;
            result.Userdata["messageId"] = UndeclaredFunction;
            result.Userdata["Call"] = call;
            result.Userdata["Root"] = call;

            if (matchingFunction != null)
            {
                result.Userdata["FunctionCandidate"] = matchingFunction;
            }

            this.AddResult(result);
        }

        /// <summary>
        /// Reports a call to a function with a return type only when the call's parent is a
        /// statement holder, meaning the call stands as a statement of its own. Under any other
        /// parent the value is taken as evaluated and nothing is reported.
        /// </summary>
        private void AnalyseReturnValueEvaluation(IKrlCall call, IKrlFunction calledFunction)
        {
            if (calledFunction.ReturnType == null)
            {
                return;
            }

            if (!(call.Parent is IStatementHolder))
            {
                return;
            }

            var result = new AnalyserResult(this, ReturnValueNotEvaluated)
            {
                Line = call.Line,
                Column = call.Column,
                Length = call.FunctionName.Length,
                Message = AnalyserResources.ReturnValueNotEvaluated,
                Path = call.GetPath(),
                Node = call
            };

            result.Userdata["SuppressCommentLine"] = call.Line;
            result.Userdata["messageId"] = UndeclaredFunction;
            result.Userdata["Call"] = call;
            result.Userdata["Root"] = call;
            result.Userdata["FunctionCandidate"] = calledFunction;
            // Marks the result as the return-value case, while the other keys mirror those of an
            // undeclared-function result.
            result.Userdata[ReturnValueNotEvaluated] = true;

            this.AddResult(result);
        }

        /// <summary>Gets the type of the analyser.</summary>
        /// <returns>The FileTypes enum value for this analyser.</returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        /// <summary>Returns a new instance of the IAnalyser implementation.</summary>
        /// <returns>The cloned analyser.</returns>
        public override object Clone()
        {
            return new UndeclaredFunctionAnalyser();
        }

        /// <summary>
        /// A function visible to the call wins over any EXT declaration. Among EXT declarations,
        /// the first one yielded by GetVisibleExtDeclarations is used. The out value is null
        /// whenever false is returned.
        /// </summary>
        private bool TryMatchFunction(IKrlCall call, out IKrlFunction matchingFunction)
        {
            matchingFunction = call.GetVisibleFunction(call.FunctionName);
            if (matchingFunction != null)
            {
                return true;
            }

            foreach (var extBase in this.GetVisibleExtDeclarations(call))
            {
                // An EXT entry matches only if it carries a function whose name equals the call's
                // name, ignoring case.
                if (extBase.Function != null && extBase.Function.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                {
                    matchingFunction = extBase.Function;
                    return true;
                }
            }

            matchingFunction = null;
            return false;
        }

        private bool FunctionContainsExtFctFor(IKrlFunction function, IKrlFunction targetFunction)
        {
            // True when the calling function declares the target's name as an EXT function.
            return function.GetDeclaration(targetFunction.Name) is ExtFct;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private IEnumerable<ExtBase> GetVisibleExtDeclarations(IKrlCall call)
        {
            // Function-level EXT statements are searched only when the call sits inside a Function
            // node. Module-level and system-module declarations are searched in every case.
            var function = call.GetParentNode<Function>();
            if (function != null)
            {
                var extBases = GetExtBases(function);
                foreach (var extBase in extBases)
                {
                    if (extBase.Function != null && extBase.Function.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        yield return extBase;
                    }
                }
            }

            var localDeclarations = call.Module.DeclarationList.OfType<ExtBase>();
            foreach (var extBase in localDeclarations)
            {
                if (extBase.Function != null && extBase.Function.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return extBase;
                }
            }

            var otherModules = call.Module.GetOtherModules();
            foreach (var module in otherModules)
            {
                // Only system modules are searched among the other modules, so an EXT declared in
                // another ordinary module does not make a call resolve.
                if (!module.IsSystemModule()) continue;
                var systemExtBases = module.DeclarationList.OfType<ExtBase>();
                foreach (var extBase in systemExtBases)
                {
                    if (extBase.Function != null && extBase.Function.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        yield return extBase;
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields the ExtBase statements found directly in the function's statement list,
        /// without descending into nested statement holders.
        /// </summary>
        private static IEnumerable<ExtBase> GetExtBases(Function function)
        {
            foreach (var statement in function.Statements)
            {
                if (statement is ExtBase extBase)
                {
                    yield return extBase;
                }
            }
        }
    }
}
