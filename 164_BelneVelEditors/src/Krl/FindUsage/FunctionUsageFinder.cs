/*
 * Finds the calls to a KRL function when the cursor is on an identifier whose parent is a call,
 * the function definition itself, or an IKrlExternalBase. CanFindUsages checks only the
 * identifier's parent kind. FindUsages then resolves the function, asks it for its calls in all
 * scopes, and turns each call into a Usage whose text is the call's source line read through
 * IFileAccess. An identifier whose function cannot be resolved yields the empty result rather than
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class FunctionUsageFinder : IUsageFinder
    {
        [NotNull]
        private readonly IFileAccess fileAccess;

        public FunctionUsageFinder([NotNull] IFileAccess fileAccess)
        {
            if (fileAccess == null)
            {
                throw new ArgumentNullException(nameof(fileAccess));
            }

            this.fileAccess = fileAccess;
        }

        public bool CanFindUsages(IRefactoringContext context)
        {
            IKrlIdentifier identifier;
            return CanFindUsages(context, out identifier);
        }

        public IFindUsagesResult FindUsages(IRefactoringContext context)
        {
            IKrlIdentifier identifier;
            if (!CanFindUsages(context, out identifier))
            {
                throw new ArgumentException("The given context does not provide the required data. Call CanFindUsages to ensure no invalid calls.");
            }

            var function = GetFunction(identifier);
            if (function == null)
            {
                return FindUsagesResult.Empty;
            }

            // The function's name becomes the result title, and ToArray reads all source lines
            // during this call.
            return new FunctionUsageResult(this.FindUsages(function).ToArray(), function.Name);
        }

        /// <summary>
        /// Accepts only an IKrlContext whose current element is an IKrlIdentifier directly under an
        /// IKrlCall, IKrlFunction or IKrlExternalBase. The out value is set whenever the element is
        /// an identifier, even when the result is false.
        /// </summary>
        private static bool CanFindUsages(IRefactoringContext context, out IKrlIdentifier identifier)
        {
            identifier = null;

            // check the krl specific things
            if (!(context is IKrlContext krlContext))
            {
                return false;
            }

            var node = krlContext.CurrentElement;
            if (node == null)
            {
                return false;
            }

            identifier = node as IKrlIdentifier;
            if (identifier != null)
            {
                if (identifier.Parent is IKrlCall)
                {
                    return true;
                }

                if (identifier.Parent is IKrlFunction)
                {
                    return true;
                }

                if (identifier.Parent is IKrlExternalBase)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries the parent as a function definition first, then the function the call resolves to,
        /// then the function held by an IKrlExternalBase; null from all three leads FindUsages to
        /// return the empty result.
        /// </summary>
        private static IKrlFunction GetFunction(IKrlIdentifier identifier)
        {
            var krlFunction = identifier.Parent as IKrlFunction;

            if (krlFunction == null)
            {
                var call = identifier.Parent as IKrlCall;
                if (call != null)
                {
                    krlFunction = call.GetCalledFunction();
                }
            }

            if (krlFunction == null)
            {
                var externalBase = identifier.Parent as IKrlExternalBase;
                if (externalBase != null)
                {
                    krlFunction = externalBase.Function;
                }
            }

            return krlFunction;
        }

        private Usage CreateUsage(IKrlCall call)
        {
            var path = call.Module.SourcePath;
            var line = call.Line;
            var column = call.Column;
            var resultString = this.fileAccess.GetText(path, line);

            // The highlight starts at the call's column and spans the length of the called
            // function name.
            return new Usage(path, line, column, resultString, call.FunctionName.Length);
        }

        /// <summary>
        /// Lazy sequence, so each call's line is read only when the sequence is enumerated.
        /// </summary>
        private IEnumerable<IUsage> FindUsages(IKrlFunction function)
        {
            var calls = function.GetCalls(SearchScope.All);
            foreach (var call in calls)
            {
                yield return this.CreateUsage(call);
            }
        }
    }
}
