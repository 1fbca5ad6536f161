/*
 * Refactoring context specialised for KRL, exposing the current KRL node, module, model and
 * function alongside the base context data.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    public interface IKrlContext : IRefactoringContext
    {
        IKrlNode CurrentElement { get; }

        IKrlModule CurrentModule { get; }

        IKrlModel CurrentModel { get; }

        IKrlFunction CurrentFunction { get; }
    }
}
