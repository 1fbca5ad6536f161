using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Rewrites pasted motion statements and their point data for the target module.
    /// </summary>
    public interface IMotionPasteRefactoring : IRefactoring<IKrlContext>
    {
    }
}
