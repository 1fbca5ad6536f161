using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Renames a point and its motion data.
    /// </summary>
    public interface IPointRenameRefactoring : IRefactoring<IKrlContext>
    {
    }
}
