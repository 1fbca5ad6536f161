/*
 * Picks the first of three specialised finders that accepts the refactoring context: frames, then
 * functions, then variables. The order decides which finder wins when several would accept.
 * CanFindUsages and FindUsages each build fresh finders that share the injected file access.
 * FindUsages also requires an IKrlContext with a current module. Without one, or when no finder
 * accepts, it returns FindUsagesResult.Empty instead of null.
 */
using JetBrains.Annotations;

using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    public class KrlUsageFinder : IUsageFinder
    {
        private readonly IFileAccess fileAccess;

        public KrlUsageFinder(IFileAccess fileAccess)
        {
            this.fileAccess = fileAccess;
        }

        /// <summary>
        /// The module is not checked here. A true answer can therefore still lead FindUsages to
        /// return an empty result when the context has no current module.
        /// </summary>
        public bool CanFindUsages(IRefactoringContext context)
        {
            // Frame usages are tried first, so a context that several finders accept is handled as
            // a frame.
            var frameUsageFinder = new FrameUsageFinder(fileAccess);
            if (frameUsageFinder.CanFindUsages(context))
            {
                return true;
            }

            var functionUsageFinder = new FunctionUsageFinder(fileAccess);
            if (functionUsageFinder.CanFindUsages(context))
            {
                return true;
            }

            var variableUsageFinder = new VariableUsageFinder(fileAccess);
            if (variableUsageFinder.CanFindUsages(context))
            {
                return true;
            }

            return false;
        }

        [NotNull]
        public IFindUsagesResult FindUsages(IRefactoringContext context)
        {
            IKrlModule module;
            // The search only proceeds when the context is a KRL context with a current module.
            if (TryGetModule(context, out module))
            {
                var frameUsageFinder = new FrameUsageFinder(fileAccess);
                if (frameUsageFinder.CanFindUsages(context))
                {
                    return frameUsageFinder.FindUsages(context);
                }

                var functionUsageFinder = new FunctionUsageFinder(fileAccess);
                if (functionUsageFinder.CanFindUsages(context))
                {
                    return functionUsageFinder.FindUsages(context);
                }

                var variableUsageFinder = new VariableUsageFinder(fileAccess);
                if (variableUsageFinder.CanFindUsages(context))
                {
                    return variableUsageFinder.FindUsages(context);
                }
            }

            // The empty result keeps the method's non-null contract.
            return FindUsagesResult.Empty;
        }

        private bool TryGetModule(IRefactoringContext context, out IKrlModule module)
        {
            // Non-KRL contexts, and KRL contexts without a current module, both report false.
            var krlContext = context as IKrlContext;
            if (krlContext != null)
            {
                module = krlContext.CurrentModule;
                if (module != null)
                {
                    return true;
                }
            }

            module = null;
            return false;
        }
    }
}
